// Stand-in for the Unity engine: box colliders in the x-y plane, Physics.Raycast, trigger contacts, layers, Rigidbody2D.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	// A box on its object, turned with it about z and scaled by its lossyScale.
	public class Collider : Component
	{
		public Vector3 size = Vector3.one;
		public Vector3 center;
		public bool isTrigger;
		public bool enabled = true;

		internal override void Attach(GameObject owner)
		{
			base.Attach(owner);
			Physics.sm_Colliders.Add(this);
		}

		// Centre and the two half-edge vectors of the box in world x-y.
		internal void Box(out Vector2 c, out Vector2 ax, out Vector2 ay)
		{
			Transform t = transform;
			Vector3 wc = t.TransformPoint(center);
			c = wc;
			ax = (Vector2)(t.TransformPoint(center + new Vector3(size.x * 0.5f, 0f, 0f)) - wc);
			ay = (Vector2)(t.TransformPoint(center + new Vector3(0f, size.y * 0.5f, 0f)) - wc);
		}
	}

	public class Rigidbody2D : Component
	{
		/// <summary>
		/// Velocity is only stored in this stub; nothing moves the body, unlike Unity, which moves
		/// a Rigidbody2D by its velocity each physics step.
		/// </summary>
		public Vector2 velocity;
	}

	public struct RaycastHit
	{
		public Transform transform { get; internal set; }
		public Collider collider { get; internal set; }
		public Vector3 point { get; internal set; }
		public float distance { get; internal set; }
	}

	public struct RaycastHit2D
	{
		public Vector2 point;
	}

	public struct Ray
	{
		public Vector3 origin;
		public Vector3 direction;
	}

	public struct LayerMask
	{
		static readonly Dictionary<string, int> sm_Layers = new Dictionary<string, int>();
		static int sm_Next;

		static LayerMask()
		{
			Reset();
		}

		// Each name gets its own number, stable within a run; "Default" is 0.
		public static int NameToLayer(string layerName)
		{
			int layer;
			// An undefined name gets the next free number in this stub, unlike Unity, where
			// NameToLayer returns -1 for a name that is not defined.
			if (!sm_Layers.TryGetValue(layerName, out layer))
			{
				layer = sm_Next++;
				sm_Layers[layerName] = layer;
			}
			return layer;
		}

		internal static void Reset()
		{
			sm_Layers.Clear();
			sm_Layers["Default"] = 0;
			sm_Layers["TransparentFX"] = 1;
			sm_Layers["Ignore Raycast"] = 2;
			sm_Layers["Water"] = 4;
			sm_Layers["UI"] = 5;
			sm_Next = 8;
		}
	}

	public static class Physics
	{
		internal static readonly List<Collider> sm_Colliders = new List<Collider>();
		static HashSet<long> sm_Contacts = new HashSet<long>();

		internal static void Reset()
		{
			sm_Colliders.Clear();
			sm_Contacts.Clear();
		}

		static List<Collider> Live()
		{
			sm_Colliders.RemoveAll(c => c.mB_Destroyed);
			return sm_Colliders.FindAll(c => c.enabled && c.gameObject.activeInHierarchy);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			Vector3 d = direction.normalized;
			if (d == Vector3.zero)
			{
				return false;
			}
			float best = float.PositiveInfinity;
			foreach (Collider col in Live())
			{
				// Triggers are never hit in this stub, unlike Unity, where a raycast hits triggers
				// by default.
				if (col.isTrigger)
				{
					continue;
				}
				float along;
				if (RayBox(col, origin, d, out along) && along <= maxDistance && along < best)
				{
					best = along;
					hitInfo.collider = col;
					hitInfo.transform = col.transform;
					hitInfo.point = origin + d * along;
					hitInfo.distance = along;
				}
			}
			return hitInfo.collider != null;
		}

		// The ray is written in the box's own coordinates (s, t from -1 to 1) and cut by both slabs.
		// A box that holds the origin is not hit.
		static bool RayBox(Collider col, Vector3 origin, Vector3 d, out float along)
		{
			along = 0f;
			Vector2 c, ax, ay;
			col.Box(out c, out ax, out ay);
			double det = (double)ax.x * ay.y - (double)ax.y * ay.x;
			if (Math.Abs(det) < 1e-12)
			{
				return false;
			}
			double px = origin.x - c.x, py = origin.y - c.y;
			double s0 = (px * ay.y - py * ay.x) / det;
			double t0 = (ax.x * py - ax.y * px) / det;
			double ds = (d.x * ay.y - d.y * ay.x) / det;
			double dt = (ax.x * d.y - ax.y * d.x) / det;
			if (Math.Abs(s0) <= 1.0 && Math.Abs(t0) <= 1.0)
			{
				return false;
			}
			double enter = double.NegativeInfinity, exit = double.PositiveInfinity;
			if (!Slab(s0, ds, ref enter, ref exit) || !Slab(t0, dt, ref enter, ref exit))
			{
				return false;
			}
			if (enter > exit || enter < 0.0)
			{
				return false;
			}
			along = (float)enter;
			return true;
		}

		static bool Slab(double start, double step, ref double enter, ref double exit)
		{
			if (Math.Abs(step) < 1e-12)
			{
				return Math.Abs(start) <= 1.0;
			}
			double a = (-1.0 - start) / step;
			double b = (1.0 - start) / step;
			enter = Math.Max(enter, Math.Min(a, b));
			exit = Math.Min(exit, Math.Max(a, b));
			return true;
		}

		// Separating axis test of two turned boxes in x-y (the world axes are tried too).
		static bool Overlap(Vector2 ca, Vector2 xa, Vector2 ya, Vector2 cb, Vector2 xb, Vector2 yb)
		{
			Vector2[] axes = { Perp(xa), Perp(ya), Perp(xb), Perp(yb), Vector2.right, Vector2.up };
			Vector2 between = cb - ca;
			foreach (Vector2 n in axes)
			{
				if (n.sqrMagnitude < 1e-12f)
				{
					continue;
				}
				float ra = Math.Abs(Dot(xa, n)) + Math.Abs(Dot(ya, n));
				float rb = Math.Abs(Dot(xb, n)) + Math.Abs(Dot(yb, n));
				if (Math.Abs(Dot(between, n)) > ra + rb)
				{
					return false;
				}
			}
			return true;
		}

		static Vector2 Perp(Vector2 v) { return new Vector2(-v.y, v.x); }
		static float Dot(Vector2 a, Vector2 b) { return a.x * b.x + a.y * b.y; }

		// Once a frame: OnTriggerEnter on both objects when two boxes, one a trigger, come to
		// overlap; again only after they have separated.
		internal static void ProcessTriggers()
		{
			List<Collider> live = Live();
			int n = live.Count;
			Vector2[] c = new Vector2[n], ax = new Vector2[n], ay = new Vector2[n];
			for (int i = 0; i < n; i++)
			{
				live[i].Box(out c[i], out ax[i], out ay[i]);
			}
			HashSet<long> now = new HashSet<long>();
			List<Collider> entered = new List<Collider>();
			for (int i = 0; i < n; i++)
			{
				for (int j = i + 1; j < n; j++)
				{
					Collider a = live[i], b = live[j];
					// No Rigidbody is needed here for a trigger contact, unlike Unity, which sends
					// trigger messages only when at least one of the two objects has a Rigidbody.
					if ((!a.isTrigger && !b.isTrigger) || ReferenceEquals(a.gameObject, b.gameObject))
					{
						continue;
					}
					if (!Overlap(c[i], ax[i], ay[i], c[j], ax[j], ay[j]))
					{
						continue;
					}
					long key = a.mI_Id < b.mI_Id ? ((long)a.mI_Id << 32) | (uint)b.mI_Id : ((long)b.mI_Id << 32) | (uint)a.mI_Id;
					now.Add(key);
					if (!sm_Contacts.Contains(key))
					{
						entered.Add(a);
						entered.Add(b);
					}
				}
			}
			sm_Contacts = now;
			for (int i = 0; i < entered.Count; i += 2)
			{
				Collider a = entered[i], b = entered[i + 1];
				if (a.mB_Destroyed || b.mB_Destroyed || !a.gameObject.activeInHierarchy || !b.gameObject.activeInHierarchy)
				{
					continue;
				}
				EngineLoop.SendTrigger(a.gameObject, b);
				EngineLoop.SendTrigger(b.gameObject, a);
			}
		}
	}
}
