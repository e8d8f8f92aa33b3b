using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class MeteorController : MonoBehaviour
{
	public GameObject[] meteorObjects;

	/// <summary>
	/// The starting layout by slot index, captured once in Awake.
	/// </summary>
	private Vector3[] positions;
	private Vector3[] rotations;
	private Vector3[] scales;

	public List<Meteor> Meteors { get; private set; }

	// Awake is called when the script instance is being loaded.
	private void Awake()
	{
		Meteors = new List<Meteor>();
		positions = new Vector3[meteorObjects.Length];
		rotations = new Vector3[meteorObjects.Length];
		scales = new Vector3[meteorObjects.Length];

		for (int i = 0; i < meteorObjects.Length; i++)
		{
			// Add meteors to the list
			Meteors.Add(meteorObjects[i].GetComponent<Meteor>());

			// Store positions and rotations
			positions[i] = meteorObjects[i].transform.localPosition;
			rotations[i] = meteorObjects[i].transform.localRotation.eulerAngles;
			scales[i] = meteorObjects[i].transform.localScale;
		}
	}

	public IEnumerator ClearEmptyMeteors()
	{
		// Animate and destroy meteors with no crystals
		int killedMeteors = 0;
		// Walks backwards so RemoveAt does not shift entries not yet visited.
		for (int i = Meteors.Count - 1; i >= 0; i--)
		{
			if (Meteors[i].crystal == null)
			{
				Meteor meteor = Meteors[i];
				Meteors.RemoveAt(i);
				killedMeteors++;
				yield return StartCoroutine(meteor.Die());
				Destroy(meteor.gameObject);
			}
			else
			{
				// Survivors are freed for the next round.
				Meteors[i].occupied = false;
			}
		}

		// Animate new meteors
		float initialDelay = 0.15f;
		// Survivors slide into the first layout slots. For example, with 5 meteors and 2 removed,
		// the 3 left take slots 0 to 2.
		for (int i = 0; i < Meteors.Count; i++)
		{
			// Animate rotation and position
			StartCoroutine(Auto.RotateTo(Meteors[i].transform, Quaternion.Euler(rotations[i]), 0.6f, EaseType.BackIn));
			StartCoroutine(Auto.ScaleTo(Meteors[i].transform, scales[i], 0.6f, EaseType.BackIn));
			StartCoroutine(Auto.MoveTo(Meteors[i].transform, positions[i], 0.6f, EaseType.BackIn));

			// Wait a little after the first animation
			if (i + 1 < Meteors.Count)
			{
				yield return StartCoroutine(Auto.Wait(initialDelay));
				// The gap between starts shrinks as i moves through the list.
				initialDelay -= initialDelay * Ease.ExpoIn(i / (float)Meteors.Count);
			}
		}

		// The extra 0.6 s matches the move duration, but is only added when something was removed.
		if (killedMeteors > 0)
		{
			yield return StartCoroutine(Auto.Wait(0.6f));
		}
		yield return null;
	}
}
