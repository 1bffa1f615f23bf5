// Stand-in for the in-game log viewer: there is no screen to draw on, so OnGUIDraw only counts the
// frames it was asked to draw.
using UnityEngine;

public class Reporter : MonoBehaviour
{
	public int drawnFrames;

	public void OnGUIDraw()
	{
		drawnFrames++;
	}
}
