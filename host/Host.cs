// The host's part of the engine: runs frames at a fixed step as the commands ask, passes on a
// player's taps, drags and tilt, and prints what the screen shows.
using System;
using System.Globalization;
using System.Reflection;
using System.Text;
using UnityEngine;

public static class Host
{
	/// <summary>
	/// A drag takes 13 frames: one Began, ten Moved, one Ended, and one with no touches.
	/// </summary>
	const int DRAG_FRAMES = 10;

	public static void Main(string[] args)
	{
		// "strips" may appear anywhere among the arguments.
		GameScene.Build(Array.IndexOf(args, "strips") >= 0);
		// Runs one frame before the first screen is printed, so the start-up has run.
		EngineLoop.RunFrames(1);
		Console.Write(Screen());
		string line;
		while((line = Console.ReadLine()) != null)
		{
			Console.WriteLine("> " + line);
			string error = Execute(line);
			if(error != null)
			{
				Console.WriteLine(error);
			}
			Console.Write(Screen());
		}
	}

	/// <summary>
	/// Carries out one command; gives null when done, or why it could not be done.
	/// </summary>
	public static string Execute(string line)
	{
		// Repeated spaces give no empty words, so "  wait  2" reads as wait and 2.
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if(words.Length == 0)
		{
			return null;
		}
		try
		{
			switch(words[0])
			{
				case "tap":
					return Tap(words);
				case "drag":
					Drag(new Vector2(Number(words[1]), Number(words[2])), new Vector2(Number(words[3]), Number(words[4])));
					return null;
				case "tilt":
					// Only x is set. The value stays for every later frame until the next tilt.
					Input.acceleration = new Vector3(Number(words[1]), 0f, 0f);
					EngineLoop.RunFrames(1);
					return null;
				case "wait":
					EngineLoop.RunSeconds(Number(words[1]));
					return null;
			}
		}
		catch(Exception e) when (e is FormatException || e is IndexOutOfRangeException)
		{
			return "usage: tap OBJECT METHOD [ARG] | drag X0 Y0 X1 Y1 | tilt X | wait SECONDS";
		}
		return "unknown command " + words[0] + "; the commands are tap, drag, tilt and wait";
	}

	/// <summary>
	/// Does what NGUI does for a tap on a widget: calls that public method of a component on the
	/// named active object.
	/// </summary>
	static string Tap(string[] words)
	{
		GameObject target = FindActive(words[1]);
		if(target == null)
		{
			return "no active object named " + words[1];
		}
		// For "tap Money SetText 5", count is 1. The method name and argument count must both
		// match.
		int count = words.Length - 3;
		// Components are searched in order, and methods in the order GetMethods returns them. The
		// first with the right name and count is the only one tried, even when another overload
		// would also fit.
		foreach(MonoBehaviour behaviour in target.GetComponents<MonoBehaviour>())
		{
			foreach(MethodInfo method in behaviour.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance))
			{
				ParameterInfo[] parameters = method.GetParameters();
				if(method.Name != words[2] || parameters.Length != count)
				{
					continue;
				}
				object[] arguments = new object[count];
				if(count == 1)
				{
					arguments[0] = Argument(parameters[0].ParameterType, words[3]);
					if(arguments[0] == null)
					{
						return "cannot read " + words[3] + " as " + parameters[0].ParameterType.Name;
					}
				}
				try
				{
					method.Invoke(behaviour, arguments);
				}
				catch(TargetInvocationException e)
				{
					Debug.LogError(e.InnerException.ToString());
					return words[1] + "." + words[2] + " failed: " + e.InnerException.Message;
				}
				EngineLoop.RunFrames(1);
				return null;
			}
		}
		return words[1] + " has no public method " + words[2] + " taking " + count + " argument(s)";
	}

	/// <summary>
	/// Returns null when the word cannot be read. Enum names are matched as written, and a
	/// component is found on the first active object of that name. Any other word goes through a
	/// float, so "2.5" for an int rounds to even and gives 2.
	/// </summary>
	static object Argument(Type type, string word)
	{
		if(type.IsEnum)
		{
			object value;
			return Enum.TryParse(type, word, out value) ? value : null;
		}
		if(type == typeof(string))
		{
			return word;
		}
		if(typeof(Component).IsAssignableFrom(type))
		{
			GameObject go = FindActive(word);
			return go == null ? null : go.GetComponent(type);
		}
		return Convert.ChangeType(Number(word), type, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// A finger moving across the screen, in pixels, over a few frames: began, moved, ended.
	/// </summary>
	public static void Drag(Vector2 from, Vector2 to)
	{
		Touch(from, TouchPhase.Began);
		for(int i = 1; i <= DRAG_FRAMES; i++)
		{
			// From (0, 0) to (100, 0), the moves land on 10, 20 and so on up to 100.
			Touch(from + (to - from) * ((float)i / DRAG_FRAMES), TouchPhase.Moved);
		}
		Touch(to, TouchPhase.Ended);
		// Later frames see no finger.
		Input.touches = new Touch[0];
		EngineLoop.RunFrames(1);
	}

	static void Touch(Vector2 position, TouchPhase phase)
	{
		Touch touch = new Touch();
		touch.position = position;
		touch.phase = phase;
		Input.touches = new Touch[] { touch };
		EngineLoop.RunFrames(1);
	}

	static float Number(string word)
	{
		return float.Parse(word, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Only active objects are searched, and the first match wins. Names such as Score and Money
	/// appear in several windows, so which one is found depends on which windows are active.
	/// </summary>
	public static GameObject FindActive(string name)
	{
		foreach(Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
		{
			if(t.name == name)
			{
				return t.gameObject;
			}
		}
		return null;
	}

	/// <summary>
	/// The active windows with their labels' text and their sprites, and during a round the ball,
	/// the ramp's angle, the fruit, animals and popups with their positions.
	/// </summary>
	public static string Screen()
	{
		StringBuilder screen = new StringBuilder();
		screen.AppendFormat(CultureInfo.InvariantCulture, "--- {0:0.00} s\n", Time.time);
		foreach(WindowBase window in WindowManager.GetInstance().mA_Windows)
		{
			if(!window.gameObject.activeSelf)
			{
				continue;
			}
			screen.Append(window.myWindowType);
			// The false skips inactive children. The window's own components are included.
			foreach(Component part in window.GetComponentsInChildren<Component>(false))
			{
				UILabel label = part as UILabel;
				UI2DSprite sprite = part as UI2DSprite;
				Level level = part as Level;
				if(label != null)
				{
					screen.Append("  " + label.name + " \"" + label.text + "\"");
				}
				else if(sprite != null)
				{
					screen.Append("  " + sprite.name + " [" + (sprite.sprite2D == null ? "" : sprite.sprite2D.name));
					screen.Append((sprite.color == Color.gray ? " gray" : "") + (sprite.transform.localScale != Vector3.one ? string.Format(CultureInfo.InvariantCulture, " x{0:0.00}", sprite.transform.localScale.x) : "") + "]");
				}
				if(part is TweenPosition)
				{
					screen.Append("  " + part.name + string.Format(CultureInfo.InvariantCulture, " at ({0:0}, {1:0})", part.transform.localPosition.x, part.transform.localPosition.y));
				}
				if(level != null)
				{
					// Child 1 is the Open object that LevelList adds after the number label.
					screen.Append(level.transform.GetChild(1).gameObject.activeSelf ? " open" : " locked");
				}
			}
			screen.Append("\n");
		}
		IngameManager ingame = IngameManager.GetInstance();
		if(ingame.player.gameObject.activeInHierarchy)
		{
			float angle = ingame.enemy.transform.localEulerAngles.z;
			// Angles over 180 print as negative, so 350 shows as -10.
			screen.Append("ball " + Place(ingame.player.transform) + string.Format(CultureInfo.InvariantCulture, "  ramp {0:0.0} deg\n", angle > 180f ? angle - 360f : angle));
		}
		foreach(Fruits fruit in UnityEngine.Object.FindObjectsOfType<Fruits>())
		{
			screen.Append("fruit " + fruit.mS_EntityKey + " " + Place(fruit.transform) + "\n");
		}
		foreach(Animal animal in UnityEngine.Object.FindObjectsOfType<Animal>())
		{
			screen.Append("animal " + animal.name + " " + Place(animal.transform) + "\n");
		}
		foreach(CoinPopup popup in UnityEngine.Object.FindObjectsOfType<CoinPopup>())
		{
			screen.Append("popup \"" + popup.mL_Amount.text + "\" " + Place(popup.transform) + "\n");
		}
		return screen.ToString();
	}

	static string Place(Transform t)
	{
		return string.Format(CultureInfo.InvariantCulture, "({0:0.00}, {1:0.00})", t.position.x, t.position.y);
	}
}
