/*
 * Acts as the round timer. BeginRound counts roundTime seconds down by frame time, updating
 * PercentComplete and finally setting TimeUp. The pot shows the cool, warm or hot state by thirds
 * of elapsed time.
 */
using UnityEngine;
using System.Collections;

public class TeaPot : MonoBehaviour
{
	public GameObject coolState;
	public GameObject warmState;
	public GameObject hotState;
	public int roundTime = 150;

	public float PercentComplete { get; private set; }

	public bool TimeUp { get; private set; }

	public IEnumerator BeginRound()
	{
		TimeUp = false;
		PercentComplete = 0f;
		UpdateState();

		// Float seconds; the loop ends on the first frame the remaining time reaches 0 or below.
		float duration = roundTime;
		while (duration > 0f)
		{
			duration -= Time.deltaTime;
			// E.g. 150 seconds with 60 left gives 1 - 60/150 = 0.6, the warm state.
			PercentComplete = Mathf.Clamp01(1.0f - (duration / roundTime));
			UpdateState();
			yield return null;
		}

		TimeUp = true;
		PercentComplete = 1f;
	}

	private void UpdateState()
	{
		GameObject state = null;

		// Cool state (green)
		if (PercentComplete <= 1.0f / 3.0f)
		{
			coolState.SetActive(true);
			warmState.SetActive(false);
			hotState.SetActive(false);
			state = coolState;
		}
		// Warm state (yellow)
		else if (PercentComplete <= 2.0f / 3.0f)
		{
			coolState.SetActive(false);
			warmState.SetActive(true);
			hotState.SetActive(false);
			state = warmState;
		}
		// Hot state (red)
		else
		{
			coolState.SetActive(false);
			warmState.SetActive(false);
			hotState.SetActive(true);
			state = hotState;
		}

		// Reset all sprite animators
		SpriteAnimator[] animators = state.GetComponentsInChildren<SpriteAnimator>();
		for (int i = 0; i < animators.Length; i++)
		{
			animators[i].Play(animators[i].playOnAwake, true, 0);
		}
	}
}
