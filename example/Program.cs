// The example host: does the Unity player's part. It lays out the gameplay scene, passes button presses in and prints what is shown.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Program
{
	public static void Main(string[] args)
	{
		if (args.Length > 0)
			PlayerPrefs.SetInt ("C_Level", int.Parse (args [0]));
		GamePlayScript game = LoadGamePlay ();
		Show ("start");
		string line;
		while ((line = Console.ReadLine ()) != null) {
			string[] words = line.Split (' ');
			string[] names = words [0].Split ('.');
			MonoBehaviour target = names [0] == "GameCompleteScript" ? game.CompleteDialog.GetComponent<GameCompleteScript> () : game;
			// Only public instance methods declared on the target's own class count as buttons;
			// any other name gives null.
			MethodInfo button = target.GetType ().GetMethod (names.Last (), BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly);
			if (words [0] == "wait") {
				Wait (float.Parse (words [1]));
			} else if (button == null) {
				Console.WriteLine ("no such button: " + line);
				continue;
			} else {
				// Each word after the name becomes a bool argument, so any other word throws.
				button.Invoke (target, words.Skip (1).Select (word => (object)bool.Parse (word)).ToArray ());
				// Leaving the gameplay scene ends the run, since the host lays out no other scene.
				if (Application.loadedLevelName != "GamePlay") {
					Console.WriteLine (line + " | " + Application.loadedLevelName);
					return;
				}
				// A GamePlay scene with no script left, as after a restart empties it, is laid out
				// again; otherwise one 0.1-second frame lets the press take effect.
				if (Object.FindObjectOfType<GamePlayScript> () == null)
					game = LoadGamePlay ();
				else
					MonoBehaviour.RunFrame (0.1f);
			}
			Show (line);
		}
	}

	// The command, the loaded scene, and each object shown: a Text with its text, the car with its position.
	static void Show(string command)
	{
		Console.WriteLine (command + " | " + Application.loadedLevelName + " | " + string.Join (", ", Object.FindObjectsOfType<GameObject> ().Select (shown =>
			shown.name + (shown.GetComponent<Text> () is Text text ? " \"" + text.text + "\""
			: shown.GetComponent<Rigidbody> () != null ? " " + shown.transform.position : ""))));
	}

	public static void Wait(float seconds)
	{
		// Frames are 0.1 s and the count is rounded half to even: Wait(0.8) runs 8 frames, and
		// Wait(0.25) gives 2.5 and runs 2.
		for (int frame = 0; frame < Math.Round (seconds * 10); frame++)
			MonoBehaviour.RunFrame (0.1f);
	}

	static GameObject Make(string name, bool shown = true, GameObject parent = null)
	{
		GameObject made = new GameObject (name);
		made.SetActive (shown);
		made.transform.SetParent (parent?.transform);
		return made;
	}

	// Loads the gameplay scene as its scene file would, and runs its first frame.
	public static GamePlayScript LoadGamePlay()
	{
		Application.LoadLevel ("GamePlay");
		GamePlayScript game = Make ("GamePlay").AddComponent<GamePlayScript> ();
		// Each public GameObject field gets its own object named after it, hidden except NosPanel
		// and Env, and each public Text field an active object carrying a Text.
		foreach (FieldInfo field in typeof (GamePlayScript).GetFields ()) {
			if (field.FieldType == typeof (GameObject))
				field.SetValue (game, Make (field.Name, field.Name == "NosPanel" || field.Name == "Env"));
			else if (field.FieldType == typeof (Text))
				field.SetValue (game, Make (field.Name).AddComponent<Text> ());
		}
		// The tests read these children by index: 0 Buttons, 1 Steer, 2 Tilt.
		foreach (string control in new[] { "Buttons", "Steer", "Tilt" })
			Make (control, true, game.Controls);
		game.RewardCash.transform.SetParent (game.CompleteDialog.transform);
		game.CompleteDialog.AddComponent<GameCompleteScript> ();
		game.NosButton = Make ("NosButton").AddComponent<Button> ();
		game.nosSound = Make ("nosSound").AddComponent<AudioSource> ();
		// Entry i serves level i + 1: level 3 gets 60 + 10·2 = 80 seconds, and level 20 pays 500 +
		// 100·19 = 2400.
		game.LevelTime = Enumerable.Range (0, 20).Select (level => 60f + 10 * level).ToArray ();
		game.Levelscash = Enumerable.Range (0, 20).Select (level => 500 + 100 * level).ToArray ();
		Make ("BackLights");
		PoliceLights police = Make ("PoliceLights").AddComponent<PoliceLights> ();
		police.lights = Make ("Lights", true, police.gameObject);
		GameObject car = Make ("Car");
		car.AddComponent<Rigidbody> ();
		car.AddComponent<VehicleManagerScript> ();
		LevelsHandlerScript levelsHandler = Make ("LevelsHandler").AddComponent<LevelsHandlerScript> ();
		levelsHandler.startPoint = Make ("StartPoint").transform;
		levelsHandler.startPoint.position = new Vector3 (10, 0, 50);
		levelsHandler.startPoint.rotation = Quaternion.Euler (0, 90, 0);
		pointScript point = Make ("CrashTime").AddComponent<pointScript> ();
		point.CrashDialouge = Make ("CrashDialouge", false);
		point.crashTimeFill = Make ("CrashTimeFill", true, point.CrashDialouge).AddComponent<Image> ();
		Make ("ISMediationManager").AddComponent<ISMediationManager> ();
		// This first frame runs Awake, Start and Update on the active behaviours, which sets the
		// static car and checkpoint before any button press.
		MonoBehaviour.RunFrame (0.1f);
		return game;
	}
}
