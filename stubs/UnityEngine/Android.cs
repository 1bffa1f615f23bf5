// Stand-in for the Unity engine: AndroidJavaObject and AndroidJavaClass, answering the few Java calls a share makes.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	// An intent keeps its action, type and extras; a file or uri keeps its path.
	public class AndroidJavaObject
	{
		readonly string mS_ClassName;
		readonly object[] mA_Args;
		readonly Dictionary<string, object> mD_Extras = new Dictionary<string, object>();
		string mS_Action;
		string mS_Type;
		string mS_Path;

		public AndroidJavaObject(string className, params object[] args)
		{
			mS_ClassName = className;
			mA_Args = args ?? new object[0];
			mS_Path = className == "java.io.File" && mA_Args.Length > 0 ? mA_Args[0] as string : null;
		}

		public void Call(string methodName, params object[] args)
		{
			Call<object>(methodName, args);
		}

		public T Call<T>(string methodName, params object[] args)
		{
			int count = args == null ? 0 : args.Length;
			switch (mS_ClassName + "." + methodName + "/" + count)
			{
				case "android.content.Intent.setAction/1":
					mS_Action = args[0] as string;
					return As<T>(this);
				case "android.content.Intent.setType/1":
					mS_Type = args[0] as string;
					return As<T>(this);
				case "android.content.Intent.putExtra/2":
					mD_Extras[args[0] as string ?? ""] = args[1];
					return As<T>(this);
				case "java.io.File.exists/0":
					return As<T>(File.Exists(mS_Path) || Directory.Exists(mS_Path));
				// startActivity only writes the intent to the log in this stub and opens nothing,
				// whereas in Unity the intent goes to Android, which starts the chosen activity.
				case "android.app.Activity.startActivity/1":
					Debug.Log("startActivity: " + args[0]);
					return default(T);
			}
			// An unknown method here, like an unknown static method or field below, only logs a
			// line and gives default(T), whereas Unity throws an AndroidJavaException.
			Debug.Log("AndroidJavaObject: " + mS_ClassName + "." + methodName + " is not known");
			return default(T);
		}

		public T CallStatic<T>(string methodName, params object[] args)
		{
			if (mS_ClassName == "android.net.Uri" && methodName == "fromFile" && args.Length == 1 && args[0] is AndroidJavaObject)
			{
				AndroidJavaObject uri = new AndroidJavaObject("android.net.Uri");
				uri.mS_Path = "file://" + ((AndroidJavaObject)args[0]).mS_Path;
				return As<T>(uri);
			}
			Debug.Log("AndroidJavaObject: static " + mS_ClassName + "." + methodName + " is not known");
			return default(T);
		}

		public T GetStatic<T>(string fieldName)
		{
			switch (mS_ClassName + "." + fieldName)
			{
				case "android.content.Intent.ACTION_SEND": return As<T>("android.intent.action.SEND");
				case "android.content.Intent.EXTRA_STREAM": return As<T>("android.intent.extra.STREAM");
				case "android.content.Intent.EXTRA_TEXT": return As<T>("android.intent.extra.TEXT");
				case "com.unity3d.player.UnityPlayer.currentActivity": return As<T>(new AndroidJavaObject("android.app.Activity"));
			}
			Debug.Log("AndroidJavaObject: static field " + mS_ClassName + "." + fieldName + " is not known");
			return default(T);
		}

		static T As<T>(object value)
		{
			return value is T ? (T)value : default(T);
		}

		// An intent reads as its action, type and extras on one line.
		public override string ToString()
		{
			if (mS_ClassName != "android.content.Intent")
			{
				return mS_Path ?? mS_ClassName;
			}
			List<string> extras = new List<string>();
			foreach (KeyValuePair<string, object> extra in mD_Extras)
			{
				extras.Add(extra.Key + "=" + extra.Value);
			}
			string text = "Intent action=" + mS_Action + " type=" + mS_Type + " extras={" + string.Join(", ", extras) + "}";
			return text.Replace("\r", "\\r").Replace("\n", "\\n");
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className)
		{
		}
	}
}
