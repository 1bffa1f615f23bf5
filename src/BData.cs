/*
 * Wraps one private integer that has no accessors, so outside code cannot reach it.
 */
using UnityEngine;

public class BData {
	
		int data;
	
}
