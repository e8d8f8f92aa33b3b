/*
 * Swaps music by polling each frame for the objects named Game Scene and Tea Time Scene. The game
 * clip starts once the game scene is active without tea time, and the tea clip once tea time
 * becomes active. playingGameClip makes each swap happen once instead of restarting every frame.
 */
using UnityEngine;

public class MusicController : MonoBehaviour
{
	public AudioClip gameClip;
	public AudioClip teaClip;

	private AudioSource audioSource;
	private bool playingGameClip;

	void Awake()
	{
		audioSource = GetComponent<AudioSource>();
	}

	void Update()
	{
		GameObject gameScene = GameObject.Find("Game Scene");
		GameObject teaTimeScene = GameObject.Find("Tea Time Scene");
		if (!playingGameClip && gameScene != null && gameScene.activeSelf)
		{
			if (teaTimeScene == null || !teaTimeScene.activeSelf)
			{
				print("!playingGameClip? " + !playingGameClip + " game scene: " + gameScene + " Active? " + gameScene.activeSelf);
				playingGameClip = true;
				audioSource.clip = gameClip;
				audioSource.Play();
			}
		}
		else if (playingGameClip && teaTimeScene != null && teaTimeScene.activeSelf)
		{
			playingGameClip = false;
			audioSource.clip = teaClip;
			audioSource.Play();
		}
	}
}
