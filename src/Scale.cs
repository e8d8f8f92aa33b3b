/*
 * Shows a dinosaur's score on a dial at tea time. It converts the dinosaur's crystals into random
 * points one at a time, removing each from the dinosaur. Each crystal appears as a cookie with a
 * +points label, fading in while sliding from above, while the dial turns toward the new score.
 * The next crystal waits for the slide to finish.
 */
using System;
using UnityEngine;
using System.Collections;
using TMPro;

public class Scale : MonoBehaviour
{
	/// <summary>
	/// Dial angles for zero score and for maxScore; the negative maximum turns the dial the other
	/// way.
	/// </summary>
	public float minRotation = 60f;
	public float maxRotation = -60f;
	public Vector2 smallCookieRange = new Vector2(1f, 3f);
	public Vector2 mediumCookieRange = new Vector2(3f, 5f);
	public Vector2 bigCookieRange = new Vector2(5f, 7f);

	private int maxScore;
	private Transform dial;
	private SpriteRenderer cookie;
	private MeteorController meteorController;
	private TextMeshPro cookieLabel;
	private Vector3 cookiePosition;

	// Awake is called when the script instance is being loaded.
	private void Awake()
	{
		dial = transform.Find("Dial");

		// Find and set up the cookie
		cookie = transform.Find("Cookie").GetComponent<SpriteRenderer>();
		cookie.color = new Color(1f, 1f, 1f, 0f);
		cookiePosition = cookie.transform.localPosition;

		meteorController = GameObject.FindWithTag("MeteorController").GetComponent<MeteorController>();

		cookieLabel = cookie.gameObject.GetComponentInChildren<TextMeshPro>();
		cookieLabel.faceColor = cookie.color;

		// The score if every starting meteor gave a big crystal at the top of its range, e.g. 10
		// meteors give 10 * 7 = 70.
		maxScore = meteorController.meteorObjects.Length * (int)bigCookieRange.y;
	}

	private void OnDisable()
	{
		if (cookie != null)
		{
			cookie.color = new Color(1f, 1f, 1f, 0f);
			cookieLabel.faceColor = cookie.color;
		}
	}

	public IEnumerator WeighDinosaur(Dinosaur dinosaur)
	{
		// Start at rest
		dial.localRotation = Quaternion.Euler(0f, 0f, Mathf.LerpAngle(minRotation, maxRotation, (float)dinosaur.Score / maxScore));

		// Get points from the dinosaur's crystals
		while (dinosaur.Crystals.Count > 0)
		{
			// Remove the crystal
			var crystal = dinosaur.Crystals[0];
			dinosaur.Crystals.RemoveAt(0);

			// Hidden again before each crystal so it can fade back in.
			cookie.color = new Color(1f, 1f, 1f, 0f);
			cookieLabel.faceColor = cookie.color;
			cookie.sprite = crystal.sprite;

			// Add to the dino's score
			int points = 0;
			switch (crystal.size)
			{
				case CrystalSize.Big:
					// The int Random.Range excludes its upper bound, so adding 1 makes it
					// inclusive; big gives 5 to 7.
					points = UnityEngine.Random.Range((int)bigCookieRange.x, (int)bigCookieRange.y + 1);
					break;
				case CrystalSize.Medium:
					points = UnityEngine.Random.Range((int)mediumCookieRange.x, (int)mediumCookieRange.y + 1);
					break;
				case CrystalSize.Small:
					points = UnityEngine.Random.Range((int)smallCookieRange.x, (int)smallCookieRange.y + 1);
					break;
			}

			dinosaur.Score += points;

			// Update the cookie text
			cookieLabel.text = "+" + points;

			float duration = 0.75f;

			StartCoroutine(Auto.RotateTo(dial, Quaternion.Euler(0f, 0f, Mathf.LerpAngle(minRotation, maxRotation, (float)dinosaur.Score / maxScore)), duration, EaseType.SineOut));
			StartCoroutine(Auto.AlphaTo(cookie, 1f, duration));
			StartCoroutine(Auto.AlphaTo(cookieLabel, 1f, duration));
			yield return StartCoroutine(Auto.MoveFrom(cookie.transform, new Vector3(0f, 3f, 0f), duration, EaseType.SineOut));
		}
	}
}
