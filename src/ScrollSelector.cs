/*
 * Declares a component whose single public method has an empty body.
 */
using UnityEngine;

public class ScrollSelector : MonoBehaviour {

	public void Stuff()
	{
		
	}

	
}
