/*
 * Keeps the milk counter, which GameController checks to end a round. DrinkMilk costs one milk per
 * crystal the dinosaur carries, clamped at zero. It turns the bottle toward the dinosaur, bubbles,
 * and curves a bubble over to it. NextRound refills the counter and turns the bottle back.
 */
using UnityEngine;
using System;
using System.Collections;
using TMPro;

public class MilkBottle : MonoBehaviour
{
	[Serializable]
	public class MilkEvent : UnityEngine.Events.UnityEvent<int> {}

	public int startingMilk = 20;
	public GameObject closedState;
	public GameObject bubblingState;
	public GameObject bubble;
	public GameObject label;
	public Transform curveControlPoint;

	private Quaternion originalRotation;

	public int Milk { get; private set; }

	// Awake is called when the script instance is being loaded.
	private void Awake()
	{
		Milk = startingMilk;

		bubble.SetActive(false);
		bubblingState.SetActive(false);

		label.GetComponent<TextMeshPro>().text = "" + Milk;

		// Saved so NextRound can undo the rotation DrinkMilk applies.
		originalRotation = transform.GetChild(0).localRotation;
	}

	public IEnumerator DrinkMilk(Dinosaur dinosaur)
	{
		// Return early if the dinosaur doesn't have any crystals
		if (dinosaur.Crystals.Count == 0)
		{
			// No crystals means no cost and no animation.
			yield break;
		}

		// Turn toward the dinosaur
		Vector3 diff = Camera.main.WorldToScreenPoint(dinosaur.transform.position) - Camera.main.WorldToScreenPoint(transform.GetChild(0).position);
		diff.Normalize();
		// Screen-space angle to the dinosaur, offset by -90 degrees. A dinosaur straight above
		// gives 90, so the z rotation is 0; one straight to the right gives -90.
		float rotation = Mathf.Atan2(diff.y, diff.x) * Mathf.Rad2Deg;
		yield return StartCoroutine(Auto.RotateTo(transform.GetChild(0), Quaternion.Euler(0f, 0f, rotation - 90f), 0.3f, EaseType.SineInOut));

		// Drink
		closedState.SetActive(false);
		bubblingState.SetActive(true);
		yield return StartCoroutine(Auto.Wait(0.35f));
		bubblingState.SetActive(false);
		closedState.SetActive(true);

		// Decrease available milk
		Milk -= dinosaur.Crystals.Count;
		// E.g. 2 milk and 3 crystals gives -1, clamped to 0, which ends the round in
		// GameController.
		if (Milk < 0)
		{
			Milk = 0;
		}
		label.GetComponent<TextMeshPro>().text = "" + Milk;

		// Animate the bubble
		Transform bubbleOrigin = bubble.transform.parent;
		// Unparented so the curve moves it in world space; the saved parent is restored at the
		// end.
		bubble.transform.parent = null;
		bubble.SetActive(true);
		bubble.GetComponent<SpriteAnimator>().Play("idle", true, 0);

		// Face the target
		int startingDirection = dinosaur.animator.GetFacing();
		float direction = bubble.transform.position.x - dinosaur.transform.position.x;
		dinosaur.animator.FlipTo(direction);

		// Move to the target
		yield return StartCoroutine(Auto.CurveTo(
			bubble.transform, curveControlPoint.transform.position, dinosaur.bubbleTarget.position,
			0.45f, EaseType.Linear));

		// Tell the dinosaur that it drank
		yield return StartCoroutine(dinosaur.DrinkMilk(bubble));

		// Turn back
		dinosaur.animator.FlipTo(startingDirection);

		// Return the bubble
		bubble.SetActive(false);
		bubble.transform.parent = bubbleOrigin;
		bubble.transform.localPosition = Vector3.zero;
	}

	public void NextRound()
	{
		Milk = startingMilk;
		label.GetComponent<TextMeshPro>().text = "" + Milk;

		StartCoroutine(Auto.RotateTo(transform.GetChild(0), originalRotation, 0.3f, EaseType.SineInOut));
	}
}
