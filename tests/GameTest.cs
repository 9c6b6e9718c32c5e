using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine is static: tests run one at a time, each from a fresh engine.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the example does and runs the example's commands; a script exception fails
/// the test.
/// </summary>
public abstract class GameTest : IDisposable
{
	readonly TextWriter console = Console.Out;
	readonly StringWriter output = new StringWriter();

	protected GameTest()
	{
		Console.SetOut(output);
		PELDERIXInAppPurchases.acceptPayment = false;
		PELDERIXInAppPurchases.bought.Clear();
		Host.Start();
	}

	public void Dispose()
	{
		Console.SetOut(console);
		Assert.Empty(Engine.errors);
	}

	protected string Log { get { return output.ToString(); } }

	/// <summary>
	/// Runs the commands and returns what the game printed meanwhile.
	/// </summary>
	protected string Run(params string[] commands)
	{
		int start = output.GetStringBuilder().Length;
		foreach (string command in commands)
			Host.Run(command);
		return output.ToString().Substring(start);
	}

	/// <summary>
	/// Opens the level from the menu, waits out the loading screen and dismisses the objective.
	/// </summary>
	protected void Play(int level)
	{
		Run("send Menu PlayLevel " + level, "wait 4.2", "send Gameplay Ok_dailoug_pressed", "wait 2.1");
	}

	protected static GameObject Find(string name)
	{
		return GameObject.Find(name);
	}

	protected static T Get<T>(string name) where T : Component
	{
		return Find(name).GetComponent<T>();
	}

	protected static string TextOf(string name)
	{
		return Get<Text>(name).text;
	}

	protected static int Pref(string key)
	{
		return PlayerPrefs.GetInt(key);
	}

	protected static Gameplay_Script_Handler Gameplay { get { return Gameplay_Script_Handler.gsh; } }
}
