using UnityEngine;
using System.Collections;
using InControl;

/// <summary>
/// Runs the title screen. After making sure the globals are initialized, it polls every input
/// device each frame until any button is pressed. It then squashes and restores the logo while a
/// sound plays, waits for the sound to end, and loads character select asynchronously.
/// </summary>
public class TitleSceneController : MonoBehaviour
{
	public Transform logo;

	private IEnumerator Start()
	{
		// Load game data if it's not found
		if (!GameGlobals.initialized)
		{
			GameGlobals.Initialize();
		}

		// Wait for the user to hit any button
		bool gotInput = false;
		while (!gotInput)
		{
			for (int i = 0; i < InputManager.Devices.Count; i++)
			{
				if (InputManager.Devices[i].AnyButton.WasPressed)
				{
					gotInput = true;
					break;
				}
			}
			if (gotInput)
			{
				break;
			}
			yield return null;
		}

		// Animate on the logo
		GetComponent<AudioSource>().Play();
		yield return StartCoroutine(Auto.ScaleTo(logo, new Vector3(0.8f, 1f, 1f), 0.25f, EaseType.SineInOut));
		yield return StartCoroutine(Auto.ScaleTo(logo, Vector3.one, 0.25f, EaseType.SineInOut));
		yield return StartCoroutine(Auto.WaitUntil(delegate
		{
			return !GetComponent<AudioSource>().isPlaying;
		}));

		AsyncOperation async = Application.LoadLevelAsync("Character Select");
		yield return async;
	}
}
