// Stand-in for the Unity engine: Object, GameObject, Component, Behaviour and Transform, the scene's object list and Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int sm_NextId;

		internal int mI_Id;
		internal bool mB_Destroyed;
		string mS_Name = "";

		public Object()
		{
			mI_Id = ++sm_NextId;
		}

		internal void EnsureId()
		{
			if (mI_Id == 0)
			{
				mI_Id = ++sm_NextId;
			}
		}

		public virtual string name { get { return mS_Name; } set { mS_Name = value; } }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		// A destroyed object compares equal to null, as in Unity.
		static bool IsDead(Object o)
		{
			return ReferenceEquals(o, null) || o.mB_Destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			bool deadA = IsDead(a), deadB = IsDead(b);
			return deadA || deadB ? deadA && deadB : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsDead(o); }
		public override bool Equals(object other) { return ReferenceEquals(this, other); }
		public override int GetHashCode() { return base.GetHashCode(); }

		/// <summary>
		/// An empty body: nothing is marked, unlike Unity, which keeps the object through the next
		/// scene load.
		/// </summary>
		public static void DontDestroyOnLoad(Object target)
		{
		}

		public static void Destroy(Object obj)
		{
			if (IsDead(obj))
			{
				return;
			}
			// A component leaves its object's list, and any other non-GameObject is flagged,
			// before Destroy returns. Either one then compares equal to null, and GetComponent
			// stops finding the component, at once. Unity holds the actual destruction until after
			// the current frame's update.
			Component c = obj as Component;
			if (obj is GameObject)
			{
				EngineLoop.DestroyGameObject((GameObject)obj);
			}
			else if (c is Transform)
			{
				Debug.LogError("Can't destroy Transform component of '" + c.name + "'.");
			}
			else if (c != null)
			{
				EngineLoop.DestroyComponent(c);
				c.gameObject.mL_Components.Remove(c);
			}
			else
			{
				obj.mB_Destroyed = true;
			}
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return (T)FindObjectOfType(typeof(T));
		}

		// Objects active in the hierarchy only, their components enabled or not.
		public static Object FindObjectOfType(Type type)
		{
			List<Object> found = Find(type, true);
			return found.Count > 0 ? found[0] : null;
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return Find(typeof(T), false).ConvertAll(o => (T)o).ToArray();
		}

		static List<Object> Find(Type type, bool first)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in GameObject.sm_All)
			{
				if (!go.activeInHierarchy)
				{
					continue;
				}
				if (type.IsInstanceOfType(go))
				{
					found.Add(go);
				}
				foreach (Component c in go.mL_Components)
				{
					if (!c.mB_Destroyed && type.IsInstanceOfType(c))
					{
						found.Add(c);
					}
				}
				if (first && found.Count > 0)
				{
					break;
				}
			}
			return found;
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Instantiate((Object)original);
		}

		public static Object Instantiate(Object original)
		{
			if (IsDead(original))
			{
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			GameObject go = original as GameObject;
			Component c = original as Component;
			if (go == null && c == null)
			{
				// A shallow copy: a cloned Mesh shares its vertex, triangle and normal arrays with
				// the original, whereas a mesh from Unity's Instantiate has its own data.
				Object clone = (Object)original.MemberwiseClone();
				clone.mI_Id = ++sm_NextId;
				clone.name = original.name + "(Clone)";
				return clone;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<Component> pairs = new List<Component>();
			GameObject root = CloneTree(go ?? c.gameObject, map, pairs);
			for (int i = 0; i < pairs.Count; i += 2)
			{
				CopyFields(pairs[i], pairs[i + 1], map);
			}
			root.name = (go ?? c.gameObject).name + "(Clone)";
			if (root.mB_ActiveSelf)
			{
				EngineLoop.Activate(root);
			}
			return go != null ? root : map[c];
		}

		// The copy sits at the scene root with the original's activeSelf and local values; its
		// components are new ones, made non-publicly.
		static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map, List<Component> pairs)
		{
			GameObject dst = new GameObject(src.name);
			dst.mB_ActiveSelf = src.mB_ActiveSelf;
			dst.layer = src.layer;
			dst.tag = src.tag;
			map[src] = dst;
			map[src.transform] = dst.transform;
			dst.transform.CopyLocal(src.transform);
			foreach (Component c in src.mL_Components)
			{
				if (!(c is Transform) && !c.mB_Destroyed)
				{
					Component copy = EngineLoop.NewComponent(c.GetType(), dst);
					map[c] = copy;
					pairs.Add(c);
					pairs.Add(copy);
				}
			}
			foreach (Transform child in src.transform.mL_Children)
			{
				Transform childCopy = CloneTree(child.gameObject, map, pairs).transform;
				childCopy.mT_Parent = dst.transform;
				dst.transform.mL_Children.Add(childCopy);
			}
			return dst;
		}

		// Every field through the class hierarchy but [NonSerialized] ones; references into the
		// copied tree point at the copy; arrays and lists are copied.
		static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
		{
			if (src is Behaviour)
			{
				((Behaviour)dst).mB_Disabled = ((Behaviour)src).mB_Disabled;
			}
			for (Type t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				// Private fields without [SerializeField] are copied too. Fields holding
				// dictionaries or any other reference type besides arrays, List<> and engine
				// objects end up shared with the original. Unity's serialization-based Instantiate
				// leaves unserialized fields at what the new instance's initializers give.
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!f.IsDefined(typeof(NonSerializedAttribute), false))
					{
						f.SetValue(dst, Remap(f.GetValue(src), map));
					}
				}
			}
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			Object o = value as Object;
			Array array = value as Array;
			Object mapped;
			if (!ReferenceEquals(o, null))
			{
				return map.TryGetValue(o, out mapped) ? mapped : o;
			}
			if (array != null)
			{
				Array copy = (Array)array.Clone();
				if (array.Rank == 1 && !array.GetType().GetElementType().IsValueType)
				{
					for (int i = 0; i < copy.Length; i++)
					{
						copy.SetValue(Remap(array.GetValue(i), map), i);
					}
				}
				return copy;
			}
			if (value != null && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in (IList)value)
				{
					list.Add(Remap(item, map));
				}
				return list;
			}
			return value;
		}
	}

	public sealed class GameObject : Object
	{
		internal static readonly List<GameObject> sm_All = new List<GameObject>();

		internal readonly List<Component> mL_Components = new List<Component>();
		internal bool mB_ActiveSelf = true;
		readonly Transform mC_Transform;

		/// <summary>
		/// Any int and any string are accepted here, while Unity logs an error for a layer outside
		/// 0 to 31 and throws for a tag not defined in its tag list.
		/// </summary>
		public int layer { get; set; }
		public string tag { get; set; }

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			this.name = name;
			tag = "Untagged";
			mC_Transform = new Transform();
			mC_Transform.Attach(this);
			mL_Components.Add(mC_Transform);
			sm_All.Add(this);
		}

		public Transform transform { get { return mC_Transform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return mB_ActiveSelf; } }

		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = mC_Transform; t != null; t = t.mT_Parent)
				{
					if (!t.gameObject.mB_ActiveSelf)
					{
						return false;
					}
				}
				return !mB_Destroyed;
			}
		}

		public void SetActive(bool value)
		{
			if (mB_ActiveSelf != value && !mB_Destroyed)
			{
				bool was = activeInHierarchy;
				mB_ActiveSelf = value;
				EngineLoop.ActivationChanged(this, was);
			}
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		// Awake (and OnEnable) at once when the object is active.
		public Component AddComponent(Type type)
		{
			if (type == typeof(Transform))
			{
				return mC_Transform;
			}
			Component c = EngineLoop.NewComponent(type, this);
			if (c is MonoBehaviour && activeInHierarchy)
			{
				EngineLoop.Wake((MonoBehaviour)c);
			}
			return c;
		}

		public T GetComponent<T>()
		{
			return (T)(object)GetComponent(typeof(T));
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in mL_Components)
			{
				if (!c.mB_Destroyed && type.IsInstanceOfType(c))
				{
					return c;
				}
			}
			return null;
		}

		public T[] GetComponents<T>()
		{
			List<T> found = new List<T>();
			foreach (Component c in mL_Components)
			{
				if (!c.mB_Destroyed && c is T)
				{
					found.Add((T)(object)c);
				}
			}
			return found.ToArray();
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			List<T> found = new List<T>();
			Collect(this, includeInactive, found);
			return found.ToArray();
		}

		static void Collect<T>(GameObject go, bool includeInactive, List<T> found)
		{
			if (includeInactive || go.activeInHierarchy)
			{
				found.AddRange(go.GetComponents<T>());
				foreach (Transform child in go.mC_Transform.mL_Children)
				{
					Collect(child.gameObject, includeInactive, found);
				}
			}
		}
	}

	public class Component : Object
	{
		GameObject mGO_Owner;

		internal virtual void Attach(GameObject owner)
		{
			mGO_Owner = owner;
			EnsureId();
		}

		public GameObject gameObject { get { return mGO_Owner; } }
		public Transform transform { get { return mGO_Owner.transform; } }
		public override string name { get { return mGO_Owner.name; } set { mGO_Owner.name = value; } }
		public string tag { get { return mGO_Owner.tag; } set { mGO_Owner.tag = value; } }

		public T GetComponent<T>() { return mGO_Owner.GetComponent<T>(); }
		public Component GetComponent(Type type) { return mGO_Owner.GetComponent(type); }
		public T[] GetComponents<T>() { return mGO_Owner.GetComponents<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return mGO_Owner.GetComponentsInChildren<T>(includeInactive); }
	}

	public class Behaviour : Component
	{
		// Kept as "disabled" so a behaviour starts enabled however it was made.
		internal bool mB_Disabled;

		public bool enabled
		{
			get { return !mB_Disabled; }
			set
			{
				if (value == mB_Disabled)
				{
					mB_Disabled = !value;
					if (this is MonoBehaviour)
					{
						EngineLoop.EnabledChanged((MonoBehaviour)this);
					}
				}
			}
		}
	}

	public class Transform : Component
	{
		Vector3 mV_LocalPosition;
		Quaternion mQ_LocalRotation = Quaternion.identity;
		Vector3 mV_LocalScale = Vector3.one;
		internal Transform mT_Parent;
		internal readonly List<Transform> mL_Children = new List<Transform>();

		internal Transform()
		{
		}

		internal void CopyLocal(Transform other)
		{
			mV_LocalPosition = other.mV_LocalPosition;
			mQ_LocalRotation = other.mQ_LocalRotation;
			mV_LocalScale = other.mV_LocalScale;
		}

		public Vector3 localPosition { get { return mV_LocalPosition; } set { mV_LocalPosition = value; } }
		public Vector3 localScale { get { return mV_LocalScale; } set { mV_LocalScale = value; } }
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 localEulerAngles { get { return mQ_LocalRotation.eulerAngles; } set { mQ_LocalRotation = Quaternion.Euler(value); } }
		public int childCount { get { return mL_Children.Count; } }

		public Vector3 position
		{
			get { return mT_Parent == null ? mV_LocalPosition : mT_Parent.TransformPoint(mV_LocalPosition); }
			set { mV_LocalPosition = mT_Parent == null ? value : mT_Parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return mT_Parent == null ? mQ_LocalRotation : mT_Parent.rotation * mQ_LocalRotation; }
			set { mQ_LocalRotation = mT_Parent == null ? value : Quaternion.Inverse(mT_Parent.rotation) * value; }
		}

		public Vector3 lossyScale
		{
			// Scales are multiplied axis by axis, leaving out the parents' rotations, which
			// Unity's lossyScale takes into account when a rotated parent has non-uniform scale.
			get { return mT_Parent == null ? mV_LocalScale : Vector3.Scale(mT_Parent.lossyScale, mV_LocalScale); }
		}

		public Vector3 TransformPoint(Vector3 point)
		{
			Vector3 p = mV_LocalPosition + mQ_LocalRotation * Vector3.Scale(mV_LocalScale, point);
			return mT_Parent == null ? p : mT_Parent.TransformPoint(p);
		}

		// A zero scale (a flattened background) maps to 0 on that axis.
		public Vector3 InverseTransformPoint(Vector3 point)
		{
			Vector3 p = mT_Parent == null ? point : mT_Parent.InverseTransformPoint(point);
			return Divide(Quaternion.Inverse(mQ_LocalRotation) * (p - mV_LocalPosition), mV_LocalScale);
		}

		static Vector3 Divide(Vector3 a, Vector3 b)
		{
			return new Vector3(b.x == 0f ? 0f : a.x / b.x, b.y == 0f ? 0f : a.y / b.y, b.z == 0f ? 0f : a.z / b.z);
		}

		// In local space: Rotate(0, 0, 10) adds 10 degrees about the object's own z.
		public void Rotate(Vector3 eulers)
		{
			mQ_LocalRotation = mQ_LocalRotation * Quaternion.Euler(eulers);
		}

		// Setting parent keeps the local values; SetParent(p) keeps the world ones.
		public Transform parent { get { return mT_Parent; } set { SetParent(value, true); } }

		public void SetParent(Transform p)
		{
			SetParent(p, true);
		}

		public void SetParent(Transform p, bool worldPositionStays)
		{
			for (Transform t = p; t != null; t = t.mT_Parent)
			{
				if (ReferenceEquals(t, this))
				{
					Debug.LogError("Can't make '" + name + "' a child of itself or of its children.");
					return;
				}
			}
			bool was = gameObject.activeInHierarchy;
			Vector3 pos = position;
			Quaternion rot = rotation;
			Vector3 scale = lossyScale;
			if (mT_Parent != null)
			{
				mT_Parent.mL_Children.Remove(this);
			}
			mT_Parent = p;
			if (p != null)
			{
				p.mL_Children.Add(this);
			}
			if (worldPositionStays)
			{
				rotation = rot;
				mV_LocalScale = Divide(scale, p == null ? Vector3.one : p.lossyScale);
				position = pos;
			}
			EngineLoop.ActivationChanged(gameObject, was);
		}

		public Transform GetChild(int index)
		{
			// An index out of range throws the list's ArgumentOutOfRangeException here, while
			// Unity throws a UnityException saying the child is out of bounds.
			return mL_Children[index];
		}
	}
}
