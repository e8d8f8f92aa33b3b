using UnityEngine;
using InControl;

/// <summary>
/// Static state shared across scene loads. players always has three slots.
/// </summary>
public class GameGlobals
{
	public static bool initialized = false;
	public static Player[] players = new Player[3];

	public static void Initialize()
	{
		if (initialized)
		{
			return;
		}

		// Set the target frame rate
		Application.targetFrameRate = 60;

		// Set the screen resolution
		if (Screen.resolutions.Length > 0)
		{
			// Takes the last entry in Screen.resolutions.
			Resolution resolution = Screen.resolutions[Screen.resolutions.Length - 1];
			Screen.SetResolution(resolution.width, resolution.height, true, 60);
			Debug.Log("Using resolution " + resolution.width + "x" + resolution.height);
		}
		else
		{
			Debug.Log("No resolutions found.");
			Screen.fullScreen = true;
		}

		// Fills the slots, which start null, before slot 0 is written below.
		Reset();

		// Load InControl
		GameObject inControl = new GameObject("InControl");
		InControlManager controlManager = inControl.AddComponent<InControlManager>();
		controlManager.dontDestroyOnLoad = true;
		controlManager.customProfiles.Add("KeyboardProfile");
		// Toggling re-runs OnEnable so the manager starts with the custom profile added.
		controlManager.enabled = false;
		controlManager.enabled = true;

		// Load background scene
		Application.LoadLevelAdditive("Background");

		// When starting straight in the game scene, let a human play the first dinosaur
		if (Application.loadedLevelName == "Game")
		{
			// Hard-wires slot 0 to device 0 as a human.
			players[0].playerType = PlayerType.Human;
			players[0].registeredDevice = true; // Bad practice, but let's just assign their device manually
			players[0].deviceIndex = 0; // Make human player on keyboard
		}

		initialized = true;
	}

	public static void Reset()
	{
		for (int i = 0; i < players.Length; i++)
		{
			players[i] = new Player();
		}
	}

	public class Player
	{
		public bool registeredDevice;
		public PlayerType playerType = PlayerType.Bot;
		public int deviceIndex = -1;
	}
}
