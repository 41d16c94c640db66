using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine stand-in keeps its state in statics, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from fresh statics and the example's scenes.</summary>
public abstract class GameTest
{
	static Dictionary<FieldInfo, object> initialStatics;

	protected GameTest()
	{
		// The game's statics as they were before any test ran; arrays are copied each time.
		initialStatics = initialStatics ?? typeof(GlobalVars).Assembly.GetTypes().Where(t => !t.IsGenericTypeDefinition)
			.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
			.Where(f => !f.IsLiteral && !f.IsInitOnly).ToDictionary(f => f, f => Copy(f.GetValue(null)));
		foreach (KeyValuePair<FieldInfo, object> field in initialStatics)
			field.Key.SetValue(null, Copy(field.Value));
		EngineHost.Reset();
		Scenes.Register();
	}

	static object Copy(object value)
	{
		return value is Array array ? array.Clone() : value;
	}

	protected static void Wait(float seconds)
	{
		for (int i = 0; i < Math.Round(seconds / 0.02f); i++)
			EngineHost.Frame(0.02f);
	}

	protected static void Load(string scene, float seconds = 0.1f)
	{
		Application.LoadLevel(scene);
		Wait(0.02f + seconds);
	}

	/// <summary>From the main menu, as the game is played, into a level.</summary>
	protected static void Level(int level, float seconds = 0.1f)
	{
		Load("MainMenu", 0);
		GlobalVars.iCurrentLevel = level - 1;
		Load("Level_" + level, seconds);
	}

	protected static void Key(KeyCode key)
	{
		EngineHost.ReleaseKey(key);
		EngineHost.Frame(0.02f);
	}

	protected static GameObject Find(string path)
	{
		GameObject go = GameObject.Find(path);
		return go ? go : null;
	}

	protected static T Controller<T>()
	{
		return GameObject.FindGameObjectWithTag("GameController").GetComponent<T>();
	}

	protected static SoundEffects Sound { get { return GameObject.FindGameObjectWithTag("Sound").GetComponent<SoundEffects>(); } }

	protected static PlayerPrefsData Prefs { get { return GameObject.FindGameObjectWithTag("Cake").GetComponent<PlayerPrefsData>(); } }

	protected static AchievementsManager Achievements { get { return GameObject.FindGameObjectWithTag("Cake").GetComponent<AchievementsManager>(); } }

	protected static string Text(string path)
	{
		return Find(path).GetComponent<UILabel>().text;
	}
}
