/*
 * Turns controller presses into player slots on the selection screen and starts the game. Every
 * frame each slot is checked in order. A claimed slot can start loading with its device's menu
 * button, or hand the slot back to a bot with Action2. A free slot takes the first device pressing
 * Action1 that no slot already owns. The bubbles and dinosaurs arrays are indexed by slot, so each
 * must be at least as long as GameGlobals.players.
 */
using UnityEngine;
using System.Collections;

public class CharacterSelectController : MonoBehaviour
{
	public GameObject pressStartToBegin;
	public Transform[] bubbles;
	public SpriteAnimator[] dinosaurs;

	public AudioClip onRegisterClip;
	public AudioClip onUnregisterClip;
	public AudioClip onStartGameClip;

	/// <summary>
	/// Set as the start clip begins, so Update ignores all further input while waiting to load.
	/// </summary>
	private bool isLoading;

	void Awake()
	{
		if (!GameGlobals.initialized) GameGlobals.Initialize();

		pressStartToBegin.SetActive(false);

		for (int i = 0; i < bubbles.Length; i++)
		{
			bubbles[i].gameObject.SetActive(false);
		}
	}

	void Update()
	{
		if (isLoading) return;

		for (int i = 0; i < GameGlobals.players.Length; i++)
		{
			GameGlobals.Player player = GameGlobals.players[i];
			if (player.registeredDevice)
			{
				if (InControl.InputManager.Devices[player.deviceIndex].MenuWasPressed)
				{
					StartCoroutine(LoadGame());
					// Returning here skips the rest of the frame, including the prompt update
					// below.
					return;
				}
				else if (InControl.InputManager.Devices[player.deviceIndex].Action2.WasPressed)
				{
					player.registeredDevice = false;
					player.playerType = PlayerType.Bot;
					bubbles[i].gameObject.SetActive(false);
					dinosaurs[i].Play("sleep", true);
					GetComponent<AudioSource>().PlayOneShot(onUnregisterClip);
				}
			}
			else if (!player.registeredDevice)
			{
				// Same-frame presses go to slots in order: with slots 0 and 1 free and devices 0
				// and 2 pressing, slot 0 takes device 0, then slot 1 finds it owned and takes
				// device 2.
				for (int j = 0; j < InControl.InputManager.Devices.Count; j++)
				{
					if (InControl.InputManager.Devices[j].Action1.WasPressed)
					{
						bool alreadyRegistered = false;
						for (int k = 0; k < GameGlobals.players.Length; k++)
						{
							if (GameGlobals.players[k].registeredDevice && GameGlobals.players[k].deviceIndex == j)
							{
								alreadyRegistered = true; break;
							}
						}

						if (!alreadyRegistered)
						{
							player.playerType = PlayerType.Human;
							player.registeredDevice = true;
							player.deviceIndex = j;
							bubbles[i].gameObject.SetActive(true);
							bubbles[i].position = dinosaurs[i].transform.position;
							dinosaurs[i].Play("chooseMe");
							GetComponent<AudioSource>().PlayOneShot(onRegisterClip);
							break;
						}
					}
				}
			}
		}

		bool canStart = false;
		for (int i = 0; i < GameGlobals.players.Length; i++)
		{
			if (GameGlobals.players[i].registeredDevice)
			{
				canStart = true;
				break;
			}
		}
		pressStartToBegin.SetActive(canStart);
	}

	IEnumerator LoadGame()
	{
		isLoading = true;
		GetComponent<AudioSource>().clip = onStartGameClip;
		GetComponent<AudioSource>().Play();

		yield return StartCoroutine(Auto.WaitUntil(delegate () { return !GetComponent<AudioSource>().isPlaying; }));
		Application.LoadLevel("Game");
	}
}
