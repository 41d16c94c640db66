// The start: the engine's host part. It registers and builds the game's scenes, starts in the main
// menu and runs commands from standard input, one a line (see README.md).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Drives the game from text commands. Commands that need time to pass run whole frames of fFrame
/// seconds through EngineHost, and each command returns one result string for Main to print.
/// </summary>
public static class Program
{
	/// <summary>
	/// Length of every simulated frame in seconds; "wait 1" runs 1 / 0.02 = 50 frames.
	/// </summary>
	const float fFrame = 0.02f;

	/// <summary>
	/// Scenes must be registered before the first Load, because Load refuses names missing from
	/// SceneNames. Blank lines and lines whose first word starts with # are skipped without an
	/// echo. Other lines are echoed with "&gt; " before their result.
	/// </summary>
	public static void Main()
	{
		Scenes.Register();
		Load("MainMenu");
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0 || words[0].StartsWith("#"))
				continue;
			Console.WriteLine("> " + line.Trim());
			if (words[0] == "quit")
				break;
			Console.WriteLine(Run(words));
			if (Application.bQuit)
			{
				Console.WriteLine("The game has quit.");
				break;
			}
		}
	}

	public static string Run(string[] words)
	{
		try
		{
			return Command(words);
		}
		catch (TargetInvocationException e)
		{
			// Reflective Invoke wraps whatever the called method throws, so the inner message is
			// shown; words[1] is the Type.Method target given to click.
			return words[1] + " failed: " + e.InnerException.Message;
		}
		catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException || e is OverflowException)
		{
			// Missing words, unparsable numbers and unknown enum names end up here, so the loop
			// keeps reading; exceptions of other kinds are not caught.
			return "Bad arguments for '" + words[0] + "': " + e.Message;
		}
	}

	/// <summary>
	/// Dispatches on the first word; words past those a case reads are ignored.
	/// </summary>
	static string Command(string[] words)
	{
		switch (words[0])
		{
			case "load":
				return Load(words[1]);
			case "level":
				if (!EngineHost.SceneNames.Contains("Level_" + words[1]))
					return "No scene Level_" + words[1] + ".";
				// "level 3" checks for Level_3 and stores 2, the zero-based index, before the
				// scene loads.
				GlobalVars.iCurrentLevel = int.Parse(words[1]) - 1;
				return Load("Level_" + words[1]);
			case "click":
				return Click(words[1], words.Length > 2 ? words[2] : null);
			case "key":
				// Enum.TryParse takes the KeyCode member name; the release is followed by one
				// frame so scripts can see it.
				if (!Enum.TryParse(words[1], out KeyCode key))
					return "No key " + words[1] + ".";
				EngineHost.ReleaseKey(key);
				EngineHost.Frame(fFrame);
				return "Released " + key + ".";
			case "wait":
				float fSeconds = float.Parse(words[1], CultureInfo.InvariantCulture);
				// Rounds to whole frames, so 0.1 s is 5 frames; zero or negative seconds run none.
				for (int i = 0; i < Math.Round(fSeconds / fFrame); i++)
					EngineHost.Frame(fFrame);
				return "Waited " + words[1] + " s.";
			case "slide":
				// Find returns a real null, so ?. stops on a missing object.
				UISlider slider = Find(words[1])?.GetComponent<UISlider>();
				if (slider == null)
					return "No slider at " + words[1] + ".";
				slider.value = float.Parse(words[2], CultureInfo.InvariantCulture);
				// Calls onChange as a finger drag would; no frame runs.
				slider.onChange?.Invoke();
				return words[1] + " = " + Format(slider.value);
			case "move":
			case "spin":
				GameObject go = Find(words[1]);
				if (go == null)
					return "No object at " + words[1] + ".";
				// The three coordinates are joined as "x,y,z" for Parse; move sets the world
				// position, and spin needs a Rigidbody.
				Vector3 value = (Vector3)Parse(words[2] + "," + words[3] + "," + words[4], typeof(Vector3));
				if (words[0] == "move")
					go.transform.position = value;
				else if (go.GetComponent<Rigidbody>() != null)
					go.GetComponent<Rigidbody>().angularVelocity = value;
				else
					return "No Rigidbody at " + words[1] + ".";
				return words[1] + " " + words[0] + " " + value;
			case "touch":
			case "leave":
				GameObject target = Find(words[1]), other = Find(words[2]);
				if (target == null || other == null || other.GetComponent<Collider>() == null)
					return "No object at " + (target == null ? words[1] : words[2]) + " with a collider.";
				// SendMessage reaches every script on target that has a method of that name,
				// passing the other object's collider.
				target.SendMessage(words[0] == "touch" ? "OnTriggerEnter" : "OnTriggerExit", other.GetComponent<Collider>());
				return words[1] + (words[0] == "touch" ? " touched by " : " left by ") + words[2] + ".";
			case "show":
				return words.Length > 1 ? ShowType(words[1]) : Show();
			default:
				return "Unknown command '" + words[0] + "'.";
		}
	}

	static string Load(string name)
	{
		if (!EngineHost.SceneNames.Contains(name))
			return "No scene " + name + ".";
		Application.LoadLevel(name);
		EngineHost.Frame(fFrame);
		// The new scene's first frame, as in the engine before any input reaches it.
		EngineHost.Frame(fFrame);
		return "Loaded " + name + ".";
	}

	/// <summary>
	/// A destroyed Unity object still compares equal to null through its bool operator, but ?. does
	/// not see that; returning plain null keeps ?. and == null checks in Command correct.
	/// </summary>
	static GameObject Find(string path)
	{
		GameObject go = GameObject.Find(path);
		return go ? go : null;
	}

	#region Components
	/// <summary>
	/// Searches every type in the assemblies that hold these three types, by simple name; the first
	/// match wins and null means none.
	/// </summary>
	static Type FindType(string name)
	{
		return new[] { typeof(GlobalVars), typeof(GameObject), typeof(UILabel) }
			.SelectMany(t => t.Assembly.GetTypes()).FirstOrDefault(t => t.Name == name);
	}

	/// <summary>The first component of that type on an object active in the hierarchy.</summary>
	static Component ActiveComponent(Type type)
	{
		// The type is only known at run time, so GetComponent<T> is built by reflection; objects
		// are tried in ActiveObjects order.
		MethodInfo get = typeof(GameObject).GetMethod("GetComponent").MakeGenericMethod(type);
		return EngineHost.ActiveObjects().Select(o => (Component)get.Invoke(o, null)).FirstOrDefault(c => c != null);
	}

	/// <summary>
	/// The target is "Type.Method" with an optional argument. A target without a dot, or one
	/// starting with it, gives "No type". The method is the first public instance method with that
	/// name and 0 or 1 parameters to match.
	/// </summary>
	static string Click(string target, string argument)
	{
		int iDot = target.IndexOf('.');
		Type type = iDot > 0 ? FindType(target.Substring(0, iDot)) : null;
		if (type == null)
			return "No type " + (iDot > 0 ? target.Substring(0, iDot) : target) + ".";
		Component component = ActiveComponent(type);
		if (component == null)
			return "No active " + type.Name + " in this scene.";
		MethodInfo method = type.GetMethods(BindingFlags.Instance | BindingFlags.Public)
			.FirstOrDefault(m => m.Name == target.Substring(iDot + 1) && m.GetParameters().Length == (argument == null ? 0 : 1));
		if (method == null)
			return "No method " + target + (argument == null ? "()" : "(argument)") + ".";
		// The argument is converted to the parameter's type, so "3" becomes an int or a float as
		// the method needs.
		object[] args = argument == null ? null : new[] { Parse(argument, method.GetParameters()[0].ParameterType) };
		object result = method.Invoke(component, args);
		return target + (method.ReturnType == typeof(void) ? " done." : " = " + Format(result));
	}

	/// <summary>
	/// Enums parse by name, Vector3 parses from "x,y,z" with fewer than three parts throwing
	/// IndexOutOfRangeException, and everything else goes through Convert.ChangeType with the
	/// invariant culture.
	/// </summary>
	static object Parse(string text, Type type)
	{
		if (type.IsEnum)
			return Enum.Parse(type, text);
		if (type == typeof(Vector3))
		{
			float[] xyz = text.Split(',').Select(part => float.Parse(part, CultureInfo.InvariantCulture)).ToArray();
			return new Vector3(xyz[0], xyz[1], xyz[2]);
		}
		return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
	}
	#endregion

	#region Show
	/// <summary>
	/// Order matters: Unity objects come first so destroyed ones print "null", and strings come
	/// before IEnumerable, since a string is also a sequence of chars. Floats print up to three
	/// decimals, so 1f prints "1" and 0.12345f prints "0.123".
	/// </summary>
	static string Format(object value)
	{
		if (value is UnityEngine.Object obj)
			return obj ? obj.name : "null";
		if (value is string text)
			return "\"" + text + "\"";
		if (value is IEnumerable list)
			return "[" + string.Join(", ", list.Cast<object>().Select(Format)) + "]";
		if (value is float number)
			return number.ToString("0.###", CultureInfo.InvariantCulture);
		return value == null ? "null" : Convert.ToString(value, CultureInfo.InvariantCulture);
	}

	/// <summary>The scene, the time scale, then each active object under its parent.</summary>
	static string Show()
	{
		// Only roots that are active themselves are listed, each followed by its subtree.
		List<string> lines = new List<string> { "Scene " + Application.loadedLevelName + ", timeScale " + Format(Time.timeScale) };
		foreach (GameObject root in EngineHost.Roots.Where(o => o.activeSelf))
			ShowObject(root, "", lines);
		return string.Join(Environment.NewLine, lines);
	}

	static void ShowObject(GameObject go, string indent, List<string> lines)
	{
		string line = indent + go.name + " " + go.transform.position;
		// Compares the printed forms, so a rotation or scale too small to show in print is left
		// out.
		if (go.transform.eulerAngles.ToString() != Vector3.zero.ToString())
			line += " rotation " + go.transform.eulerAngles;
		if (go.transform.localScale.ToString() != new Vector3(1, 1, 1).ToString())
			line += " scale " + go.transform.localScale;
		// Each disabled Behaviour is listed as its type name followed by "off".
		foreach (Behaviour behaviour in go.GetComponents<Behaviour>().Where(b => !b.enabled))
			line += " " + behaviour.GetType().Name + " off";
		if (go.GetComponent<UILabel>() != null)
			line += " " + Format(go.GetComponent<UILabel>().text);
		if (go.GetComponent<UISlider>() != null)
			line += " slider " + Format(go.GetComponent<UISlider>().value);
		AudioSource source = go.GetComponent<AudioSource>();
		if (source != null && source.isPlaying)
			line += " playing, volume " + Format(source.volume);
		if (source != null && source.lastOneShot != null)
			line += " one-shot " + source.lastOneShot.name;
		lines.Add(line);
		// An inactive child is skipped along with its whole subtree.
		for (int i = 0; i < go.transform.childCount; i++)
		{
			GameObject child = go.transform.GetChild(i).gameObject;
			if (child.activeSelf)
				ShowObject(child, indent + "  ", lines);
		}
	}

	/// <summary>The public fields of that type's active component, then the type's public statics.</summary>
	static string ShowType(string name)
	{
		// Instance fields are listed only for a Component type with an active instance. Public
		// static fields are listed whenever they are not const.
		Type type = FindType(name);
		if (type == null)
			return "No type " + name + ".";
		List<string> lines = new List<string>();
		Component component = typeof(Component).IsAssignableFrom(type) ? ActiveComponent(type) : null;
		if (component != null)
			lines.AddRange(type.GetFields(BindingFlags.Instance | BindingFlags.Public).Select(f => f.Name + " = " + Format(f.GetValue(component))));
		lines.AddRange(type.GetFields(BindingFlags.Static | BindingFlags.Public).Where(f => !f.IsLiteral).Select(f => "static " + f.Name + " = " + Format(f.GetValue(null))));
		return lines.Count == 0 ? "No active " + name + " and no statics." : string.Join(Environment.NewLine, lines);
	}
	#endregion
}
