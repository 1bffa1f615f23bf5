// Stand-in for the Unity engine: MonoBehaviour, Time, Invoke, coroutines and the frame loop (EngineLoop, for the host).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool mB_Awoken;
		internal bool mB_Started;
		internal bool mB_EnableSent;

		internal override void Attach(GameObject owner)
		{
			base.Attach(owner);
			EngineLoop.sm_Behaviours.Add(this);
		}

		public void Invoke(string methodName, float time) { EngineLoop.AddInvoke(this, methodName, time, 0f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { EngineLoop.AddInvoke(this, methodName, time, repeatRate); }
		public void CancelInvoke() { EngineLoop.CancelInvokes(this, null); }
		public void CancelInvoke(string methodName) { EngineLoop.CancelInvokes(this, methodName); }
		public bool IsInvoking(string methodName) { return EngineLoop.sm_Invokes.Exists(e => !e.cancelled && ReferenceEquals(e.owner, this) && e.name == methodName); }
		public Coroutine StartCoroutine(IEnumerator routine) { return EngineLoop.StartCoroutine(this, routine); }
		public static void print(object message) { Debug.Log(message); }

		public Coroutine StartCoroutine(string methodName)
		{
			MethodInfo m = EngineLoop.FindMethod(GetType(), methodName, Type.EmptyTypes);
			IEnumerator routine = m == null ? null : EngineLoop.Call(this, m, null) as IEnumerator;
			if (routine == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			return EngineLoop.StartCoroutine(this, routine);
		}
	}

	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float mF_Seconds;

		public WaitForSeconds(float seconds)
		{
			mF_Seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour mC_Owner;
		internal IEnumerator mE_Routine;
		internal bool mB_Done;
		internal object mO_Wait;		// what it yielded: null, WaitForSeconds, WaitForEndOfFrame or a Coroutine
		internal int mI_Frame;
		internal double mD_Until;

		internal Coroutine()
		{
		}
	}

	public static class Time
	{
		public static float time { get { return (float)EngineLoop.sm_Time; } }
		/// <summary>
		/// deltaTime is the fixed 0.02 s step in every frame in this stub, whereas in Unity it is
		/// the real time the last frame took.
		/// </summary>
		public static float deltaTime { get { return EngineLoop.Step; } }
		public static float fixedDeltaTime { get { return EngineLoop.Step; } }
	}

	// Host-facing (not Unity API): runs frames at the fixed step and resets the whole engine.
	public static class EngineLoop
	{
		public const float Step = 0.02f;

		// False keeps log messages off standard error; they still reach logMessageReceived.
		public static bool EchoLog = true;

		internal class InvokeEntry
		{
			public MonoBehaviour owner;
			public string name;
			public double due;
			public float rate;
			public bool cancelled;
		}

		internal static readonly List<MonoBehaviour> sm_Behaviours = new List<MonoBehaviour>();
		internal static readonly List<InvokeEntry> sm_Invokes = new List<InvokeEntry>();
		static readonly List<Coroutine> sm_Coroutines = new List<Coroutine>();
		static readonly Dictionary<(Type, string, Type), MethodInfo> sm_Methods = new Dictionary<(Type, string, Type), MethodInfo>();
		internal static double sm_Time;
		static int sm_Frame;


		public static void RunFrames(int count)
		{
			for (int i = 0; i < count; i++)
			{
				RunFrame();
			}
		}

		public static void RunSeconds(float seconds)
		{
			RunFrames((int)Math.Ceiling(seconds / Step - 1e-4));
		}

		// Destroys every object, without callbacks, and puts the engine back as at start.
		public static void Reset()
		{
			foreach (GameObject go in GameObject.sm_All)
			{
				go.mB_Destroyed = true;
				go.mL_Components.ForEach(c => c.mB_Destroyed = true);
			}
			GameObject.sm_All.Clear();
			sm_Behaviours.Clear();
			sm_Invokes.Clear();
			sm_Coroutines.Clear();
			Physics.Reset();
			sm_Frame = 0;
			sm_Time = 0.0;
			Input.Reset();
			Screen.Reset();
			Social.Active = null;
			LayerMask.Reset();
			PlayerPrefs.Unload();
			Resources.ClearCache();
			Application.platform = RuntimePlatform.Android;
		}

		// Only enabled behaviours on active objects run, each over a snapshot.
		static void RunFrame()
		{
			sm_Frame++;
			sm_Time = sm_Frame * (double)Step;
			foreach (MonoBehaviour mb in sm_Behaviours.ToArray())
			{
				if (Runs(mb) && !mb.mB_Started)
				{
					mb.mB_Started = true;
					IEnumerator routine = Call(mb, "Start") as IEnumerator;
					StartCoroutine(mb, routine);
				}
			}
			// FixedUpdate runs exactly once each frame in this stub, whereas Unity runs it as many
			// times as fixed steps fit the elapsed time, which may be none.
			CallAll("FixedUpdate");
			Physics.ProcessTriggers();
			CallAll("Update");
			RunInvokes();
			RunCoroutines(false);
			CallAll("LateUpdate");
			// OnGUI is called once per frame in this stub, whereas Unity calls it once for each
			// GUI event, so usually more than once a frame.
			CallAll("OnGUI");
			RunCoroutines(true);
			Input.EndFrame();
		}

		static bool Runs(MonoBehaviour mb)
		{
			return !mb.mB_Destroyed && mb.mB_Awoken && mb.enabled && mb.gameObject.activeInHierarchy;
		}

		static void CallAll(string method)
		{
			foreach (MonoBehaviour mb in sm_Behaviours.ToArray())
			{
				if (mb.mB_Started && Runs(mb))
				{
					Call(mb, method);
				}
			}
		}

		// A script's method by name, whatever its access, looked for up the base classes.
		internal static MethodInfo FindMethod(Type type, string name, Type[] args)
		{
			var key = (type, name, args.Length == 0 ? null : args[0]);
			MethodInfo found;
			if (!sm_Methods.TryGetValue(key, out found))
			{
				for (Type t = type; found == null && t != typeof(MonoBehaviour); t = t.BaseType)
				{
					found = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, args, null);
				}
				sm_Methods[key] = found;
			}
			return found;
		}

		internal static object Call(MonoBehaviour mb, string name)
		{
			MethodInfo m = FindMethod(mb.GetType(), name, Type.EmptyTypes);
			return m == null ? null : Call(mb, m, null);
		}

		// A script's exception is logged as an error and the frame goes on.
		internal static object Call(MonoBehaviour mb, MethodInfo m, object[] args)
		{
			try
			{
				return m.Invoke(mb, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
			}
			return null;
		}

		// Trigger messages reach the object's behaviours enabled or not, as in Unity.
		internal static void SendTrigger(GameObject go, Collider other)
		{
			foreach (Component c in go.mL_Components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				MethodInfo m = mb == null ? null : FindMethod(mb.GetType(), "OnTriggerEnter", new Type[] { typeof(Collider) });
				if (m != null && !mb.mB_Destroyed && mb.mB_Awoken && go.activeInHierarchy)
				{
					Call(mb, m, new object[] { other });
				}
			}
		}

		internal static Component NewComponent(Type type, GameObject owner)
		{
			Component c;
			try
			{
				c = (Component)Activator.CreateInstance(type, true);
			}
			catch (MissingMethodException)
			{
				// A script whose only constructor takes arguments (Line) is made without one.
				c = (Component)RuntimeHelpers.GetUninitializedObject(type);
			}
			c.Attach(owner);
			owner.mL_Components.Add(c);
			return c;
		}

		internal static void Wake(MonoBehaviour mb)
		{
			if (!mb.mB_Awoken)
			{
				mb.mB_Awoken = true;
				Call(mb, "Awake");
			}
			if (!mb.mB_Destroyed && mb.enabled && !mb.mB_EnableSent && mb.gameObject.activeInHierarchy)
			{
				mb.mB_EnableSent = true;
				Call(mb, "OnEnable");
			}
		}

		internal static void ActivationChanged(GameObject go, bool was)
		{
			bool now = go.activeInHierarchy;
			if (now && !was)
			{
				Activate(go);
			}
			else if (was && !now)
			{
				Deactivate(go);
			}
		}

		// Re-checked object by object, since an Awake may deactivate others.
		internal static void Activate(GameObject go)
		{
			foreach (Component c in go.mL_Components.ToArray())
			{
				if (!go.activeInHierarchy)
				{
					return;
				}
				if (c is MonoBehaviour && !c.mB_Destroyed)
				{
					Wake((MonoBehaviour)c);
				}
			}
			foreach (Transform child in go.transform.mL_Children.ToArray())
			{
				if (child.gameObject.activeInHierarchy)
				{
					Activate(child.gameObject);
				}
			}
		}

		static void Deactivate(GameObject go)
		{
			foreach (Component c in go.mL_Components.ToArray())
			{
				if (c is MonoBehaviour)
				{
					Sleep((MonoBehaviour)c);
				}
			}
			foreach (Transform child in go.transform.mL_Children.ToArray())
			{
				if (child.gameObject.mB_ActiveSelf)
				{
					Deactivate(child.gameObject);
				}
			}
		}

		// A deactivated (or destroyed) object's invokes and coroutines stop.
		static void Sleep(MonoBehaviour mb)
		{
			CancelInvokes(mb, null);
			StopCoroutines(mb);
			if (mb.mB_EnableSent)
			{
				mb.mB_EnableSent = false;
				Call(mb, "OnDisable");
			}
		}

		internal static void EnabledChanged(MonoBehaviour mb)
		{
			if (!mb.mB_Awoken || mb.mB_Destroyed || !mb.gameObject.activeInHierarchy || mb.enabled == mb.mB_EnableSent)
			{
				return;
			}
			mb.mB_EnableSent = mb.enabled;
			Call(mb, mb.enabled ? "OnEnable" : "OnDisable");
		}

		internal static void DestroyGameObject(GameObject go)
		{
			Transform parent = go.transform.mT_Parent;
			DestroyTree(go);
			if (parent != null)
			{
				parent.mL_Children.Remove(go.transform);
				go.transform.mT_Parent = null;
			}
		}

		static void DestroyTree(GameObject go)
		{
			foreach (Transform child in go.transform.mL_Children.ToArray())
			{
				DestroyTree(child.gameObject);
			}
			foreach (Component c in go.mL_Components.ToArray())
			{
				DestroyComponent(c);
			}
			go.mB_Destroyed = true;
			GameObject.sm_All.Remove(go);
		}

		internal static void DestroyComponent(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && !mb.mB_Destroyed)
			{
				Sleep(mb);
				if (mb.mB_Awoken)
				{
					Call(mb, "OnDestroy");
				}
				CancelInvokes(mb, null);
				StopCoroutines(mb);
				sm_Behaviours.Remove(mb);
			}
			c.mB_Destroyed = true;
		}

		// An invoke whose object is inactive or destroyed when it falls due is dropped.
		internal static void AddInvoke(MonoBehaviour mb, string name, float time, float rate)
		{
			InvokeEntry e = new InvokeEntry();
			e.owner = mb;
			e.name = name;
			e.due = sm_Time + time;
			e.rate = rate;
			sm_Invokes.Add(e);
		}

		internal static void CancelInvokes(MonoBehaviour mb, string name)
		{
			foreach (InvokeEntry e in sm_Invokes)
			{
				if (ReferenceEquals(e.owner, mb) && (name == null || e.name == name))
				{
					e.cancelled = true;
				}
			}
		}

		// Due ones in time order; equal times in the order they were asked for.
		static void RunInvokes()
		{
			List<InvokeEntry> due = sm_Invokes.Where(e => !e.cancelled && e.due <= sm_Time + 1e-6).OrderBy(e => e.due).ToList();
			foreach (InvokeEntry e in due)
			{
				if (e.cancelled)
				{
					continue;
				}
				if (e.owner.mB_Destroyed || !e.owner.gameObject.activeInHierarchy)
				{
					e.cancelled = true;
					continue;
				}
				if (e.rate > 0f)
				{
					e.due += e.rate;
				}
				else
				{
					e.cancelled = true;
				}
				MethodInfo m = FindMethod(e.owner.GetType(), e.name, Type.EmptyTypes);
				if (m == null)
				{
					Debug.LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.name + " couldn't be called.");
					continue;
				}
				Call(e.owner, m, null);
			}
			sm_Invokes.RemoveAll(e => e.cancelled);
		}

		// Runs at once to the first yield, as in Unity.
		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
		{
			if (routine == null)
			{
				return null;
			}
			if (mb.mB_Destroyed || !mb.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + mb.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine();
			co.mC_Owner = mb;
			co.mE_Routine = routine;
			sm_Coroutines.Add(co);
			Advance(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour mb)
		{
			foreach (Coroutine co in sm_Coroutines)
			{
				if (ReferenceEquals(co.mC_Owner, mb))
				{
					co.mB_Done = true;
				}
			}
		}

		static void Advance(Coroutine co)
		{
			try
			{
				if (!co.mE_Routine.MoveNext())
				{
					co.mB_Done = true;
					return;
				}
				co.mO_Wait = co.mE_Routine.Current;
			}
			catch (Exception e)
			{
				co.mB_Done = true;
				Debug.LogException(e);
				return;
			}
			co.mI_Frame = sm_Frame;
			if (co.mO_Wait is WaitForSeconds)
			{
				co.mD_Until = sm_Time + ((WaitForSeconds)co.mO_Wait).mF_Seconds;
			}
			else if (co.mO_Wait is IEnumerator)
			{
				co.mO_Wait = StartCoroutine(co.mC_Owner, (IEnumerator)co.mO_Wait);
			}
		}

		// Null waits a frame, WaitForSeconds for Time.time, a coroutine for its end; WaitForEndOfFrame
		// runs in the last pass.
		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in sm_Coroutines.ToArray())
			{
				if (!co.mB_Done && (co.mC_Owner.mB_Destroyed || !co.mC_Owner.gameObject.activeInHierarchy))
				{
					co.mB_Done = true;
				}
				if (co.mB_Done || endOfFrame != (co.mO_Wait is WaitForEndOfFrame))
				{
					continue;
				}
				Coroutine inner = co.mO_Wait as Coroutine;
				bool ready = co.mO_Wait is WaitForEndOfFrame
					|| (inner != null ? inner.mB_Done : co.mI_Frame < sm_Frame && (!(co.mO_Wait is WaitForSeconds) || sm_Time + 1e-6 >= co.mD_Until));
				if (ready)
				{
					Advance(co);
				}
			}
			sm_Coroutines.RemoveAll(co => co.mB_Done);
		}
	}
}
