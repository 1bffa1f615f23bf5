// Stand-in for the Unity engine: Input (touches, mouse and tilt, set by the host), Screen and the orthographic Camera.
using System;

namespace UnityEngine
{
	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public Vector2 deltaPosition;
		public TouchPhase phase;
	}

	public class Gyroscope
	{
		public bool enabled { get; set; }
	}

	public static class Input
	{
		static Touch[] sm_Touches = new Touch[0];
		static readonly bool[] sm_Held = new bool[3];
		static readonly bool[] sm_WasHeld = new bool[3];
		static Gyroscope sm_Gyro = new Gyroscope();

		public static Vector3 mousePosition { get; set; }
		public static Vector3 acceleration { get; set; }
		public static Gyroscope gyro { get { return sm_Gyro; } }

		// The host sets a frame's touches before running it. After the frame a finger stays down:
		// Began and Moved become Stationary with no delta, Ended and Canceled are lifted.
		public static Touch[] touches
		{
			get { return (Touch[])sm_Touches.Clone(); }
			set { sm_Touches = value == null ? new Touch[0] : (Touch[])value.Clone(); }
		}

		// Host-facing: holds or lets go of a mouse button from the next frame on.
		public static void SetMouseButton(int button, bool held) { sm_Held[button] = held; }

		public static bool GetMouseButton(int button) { return sm_Held[button]; }
		public static bool GetMouseButtonDown(int button) { return sm_Held[button] && !sm_WasHeld[button]; }
		public static bool GetMouseButtonUp(int button) { return !sm_Held[button] && sm_WasHeld[button]; }
		public static bool GetButtonDown(string buttonName) { return buttonName == "Fire1" && GetMouseButtonDown(0); }

		internal static void EndFrame()
		{
			sm_Held.CopyTo(sm_WasHeld, 0);
			sm_Touches = Array.FindAll(sm_Touches, t => t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled);
			for (int i = 0; i < sm_Touches.Length; i++)
			{
				sm_Touches[i].phase = TouchPhase.Stationary;
				sm_Touches[i].deltaPosition = Vector2.zero;
			}
		}

		internal static void Reset()
		{
			sm_Touches = new Touch[0];
			Array.Clear(sm_Held, 0, 3);
			Array.Clear(sm_WasHeld, 0, 3);
			mousePosition = Vector3.zero;
			acceleration = Vector3.zero;
			sm_Gyro = new Gyroscope();
		}
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	// A phone held upright unless the host sets another size.
	public static class Screen
	{
		static int sm_Width = 1080;
		static int sm_Height = 1920;

		public static int width { get { return sm_Width; } }
		public static int height { get { return sm_Height; } }
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			sm_Width = width;
			sm_Height = height;
		}

		internal static void Reset()
		{
			SetResolution(1080, 1920, true);
			sleepTimeout = SleepTimeout.SystemSetting;
		}
	}

	public class Camera : Behaviour
	{
		public bool orthographic = true;
		public float orthographicSize = 5f;

		public float aspect { get { return (float)Screen.width / Screen.height; } }

		// The enabled camera on an active object tagged "MainCamera".
		public static Camera main
		{
			get
			{
				foreach (GameObject go in GameObject.sm_All)
				{
					Camera cam = go.tag == "MainCamera" && go.activeInHierarchy ? go.GetComponent<Camera>() : null;
					if (cam != null && cam.enabled)
					{
						return cam;
					}
				}
				return null;
			}
		}

		// x and y from 0 to 1 across the orthographic view around the camera; z is added to its z.
		public Vector3 ViewportToWorldPoint(Vector3 viewport)
		{
			Vector3 c = transform.position;
			float halfHeight = orthographicSize;
			float halfWidth = orthographicSize * aspect;
			return new Vector3(c.x + (viewport.x - 0.5f) * 2f * halfWidth, c.y + (viewport.y - 0.5f) * 2f * halfHeight, c.z + viewport.z);
		}

		public Vector3 ViewportToScreenPoint(Vector3 viewport)
		{
			return new Vector3(viewport.x * Screen.width, viewport.y * Screen.height, viewport.z);
		}
	}
}
