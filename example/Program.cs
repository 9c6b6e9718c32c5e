// The host: plays Unity's part for the game. It registers the two scenes, loads the main menu and
// runs the commands typed on standard input, one a line.
using System;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using Invector.CharacterController;
using UnityEngine;
using UnityEngine.UI;

[assembly: InternalsVisibleTo("Tests")]

public static class Host
{
	static void Main()
	{
		Start();
		string line;
		while ((line = Console.ReadLine()) != null)
			Run(line);
	}

	public static void Start()
	{
		// Reset comes before the scenes are added, so a second call to Start also drops the
		// objects, keys, prefs and time scale left by the run before.
		Engine.Reset();
		Engine.AddScene(1, "MainMenu", Scenes.MainMenu);
		Engine.AddScene(2, "Level1", Scenes.Level1);
		// Loading builds MainMenu and runs Awake and OnEnable on its active objects. Start and
		// Update wait for the first frame, and only the key and wait commands run frames.
		Engine.LoadScene(1);
	}

	/// <summary>
	/// send OBJECT METHOD [VALUE], key KEYCODE, wait SECONDS, move OBJECT X Y Z, set OBJECT VALUE,
	/// show [OBJECT]; # starts a comment.
	/// </summary>
	public static void Run(string line)
	{
		// Text after # is dropped and the rest is split on whitespace: "wait 0.5 # pause" gives
		// ["wait", "0.5"]. A blank or comment-only line gives no words.
		string[] words = line.Split('#')[0].Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
			return;
		try
		{
			switch (words[0])
			{
			case "send":
				Find(words[1]).SendMessage(words[2], words.Length > 3 ? words[3] : null);
				break;
			case "key":
				// One frame follows the press so scripts can see it through Input.GetKeyDown.
				// Frame clears the keys at its end, so the press lasts that frame only.
				Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1]));
				Engine.Frame();
				break;
			case "wait":
				// Engine.Run rounds seconds over the 1/30 s frame: "wait 1" runs 30 frames, and
				// "wait 0.01" runs none.
				Engine.Run(Number(words[1]));
				break;
			case "move":
				Find(words[1]).transform.position = new Vector3(Number(words[2]), Number(words[3]), Number(words[4]));
				break;
			case "set":
				Find(words[1]).GetComponent<Slider>().value = Number(words[2]);
				break;
			case "show":
				foreach (GameObject go in words.Length > 1 ? new[] { Find(words[1]) } : Engine.objects.Where(o => o.transform.parent == null).ToArray())
					Show(go, 0);
				Console.WriteLine(FormattableString.Invariant($"timeScale {Time.timeScale}, fog {RenderSettings.fog}, quality {QualitySettings.GetQualityLevel()}, vSync {QualitySettings.vSyncCount}, antiAliasing {QualitySettings.antiAliasing}"));
				Console.WriteLine("prefs: " + string.Join(", ", PlayerPrefs.values.Select(p => p.Key + "=" + p.Value)));
				break;
			default:
				Console.WriteLine("commands: send OBJECT METHOD [VALUE], key KEYCODE, wait SECONDS, move OBJECT X Y Z, set OBJECT VALUE, show [OBJECT]");
				break;
			}
		}
		catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException || e is InvalidCastException)
		{
			Console.WriteLine("cannot run \"" + line.Trim() + "\": " + e.Message);
		}
	}

	static float Number(string text)
	{
		// Invariant culture, so "0.5" parses the same in every locale.
		return float.Parse(text, CultureInfo.InvariantCulture);
	}

	static GameObject Find(string name)
	{
		GameObject go = GameObject.Find(name);
		if (go == null)
			throw new ArgumentException("no active object named " + name);
		return go;
	}

	static void Show(GameObject go, int depth)
	{
		// An inactive object is skipped together with its whole subtree.
		if (!go.activeSelf)
			return;
		string line = new string(' ', 2 * depth) + go.name + (go.CompareTag("Untagged") ? "" : " [" + go.tag + "]");
		// Each component adds at most one piece, from the first test it matches. The two Invector
		// types are tested before the Behaviour test, and that test leaves scripts out.
		foreach (Component c in go.components)
			line += c is Text text ? " \"" + text.text + "\""
				: c is Image image ? " sprite " + image.sprite?.name
				: c is Button button ? (button.interactable ? " interactable" : " not interactable")
				: c is Slider slider ? " value " + slider.value.ToString(CultureInfo.InvariantCulture)
				: c is AudioSource audio ? " " + audio.clip?.name + " volume " + audio.volume.ToString(CultureInfo.InvariantCulture) + (audio.isPlaying ? " playing" : "")
				: c is v_AIController enemy ? " health " + enemy.currentHealth
				: c is vThirdPersonController controller ? " maxHealth " + controller.maxHealth
				: c is Behaviour behaviour && !(c is MonoBehaviour) ? " " + c.GetType().Name + (behaviour.enabled ? " on" : " off")
				: c is Collider ? " at " + go.transform.position : "";
		Console.WriteLine(line);
		foreach (Transform child in go.transform.children)
			Show(child.gameObject, depth + 1);
	}
}
