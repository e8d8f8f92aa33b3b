/*
 * Runs one dinosaur's part of each turn as coroutines. WaitForAction collects an action from the
 * player's device, or from DinosaurBrain for bots, and hands it to OnInput; the receiver then runs
 * a matching coroutine such as MoveToMeteor, Eat, Puke, Attack or TurnAround. CurrentMeteor
 * indexes the MeteorController's Meteors, with -1 meaning home. Crystals acts as a stack that Eat
 * pushes and Puke pops.
 */
using UnityEngine;
using UnityEngine.Events;

using System;
using System.Collections;
using System.Collections.Generic;

using InControl;

public class Dinosaur : MonoBehaviour
{
	public Transform home;
	public Transform bubbleTarget;

	[Serializable]
	public class CrystalEvent : UnityEvent<int> {}
	public CrystalEvent crystalEvent;

	public List<Crystal> Crystals { get; private set; }
	public bool ReturningHome { get; private set; }

	/// <summary>
	/// MoveToMeteor lands at home for -1, so the caller sets this before moving.
	/// </summary>
	public int CurrentMeteor { get; set; }

	public bool Attacked { get; private set; }
	public bool AttackedThisTurn { get; private set; }

	public int Score { get; set; }

	public Action<Dinosaur, DinoAction> OnInput;

	public GameGlobals.Player player;

	[HideInInspector]
	public SpriteAnimator animator;

	private SpriteRenderer questionMark;
	private SpriteRenderer projectile;
	private SpriteRenderer pukeSplatter;

	private MeteorController meteorController;
	private DinosaurBrain brain;

	void Awake()
	{
		brain = GetComponent<DinosaurBrain>();
		animator = GetComponentInChildren<SpriteAnimator>();

		// Child objects named Question Mark, Projectile and Puke Splatter and an object tagged
		// MeteorController must exist, or these lookups throw.
		questionMark = transform.Find("Question Mark").GetComponent<SpriteRenderer>();
		projectile = transform.Find("Projectile").GetComponent<SpriteRenderer>();
		pukeSplatter = transform.Find("Puke Splatter").GetComponent<SpriteRenderer>();
		meteorController = GameObject.FindWithTag("MeteorController").GetComponent<MeteorController>();

		Crystals = new List<Crystal>();

		pukeSplatter.enabled = false;
		projectile.gameObject.SetActive(false);
	}

	/// <summary>
	/// Needs Awake to have run first, since Crystals is created there; it faces 1, the direction
	/// TurnAround reverses with -1.
	/// </summary>
	public void Reset()
	{
		Crystals.Clear();
		ReturningHome = false;

		CurrentMeteor = -1;
		animator.FlipTo(1);
	}

	public IEnumerator WaitForAction()
	{
		DinoAction action = DinoAction.Wait;

		AttackedThisTurn = false;
		questionMark.enabled = true;

		IEnumerator questionMarkTween = AnimateQuestionMark();
		StartCoroutine(questionMarkTween);

		// A hit lasts two turns: the first WaitForAction after ReceiveAttack clears the splatter,
		// plays shower and returns Wait through the Attacked branch; the next one finds shower
		// playing with Attacked cleared and goes back to idle.
		if (pukeSplatter.enabled)
		{
			pukeSplatter.enabled = false;
			animator.Play("shower", true);
		}

		if (!Attacked && animator.CurrentAnimation.name == "shower")
		{
			animator.Play("idle", true);
		}

		if (ReturningHome && CurrentMeteor < 0)
		{
			action = DinoAction.Wait;
		}
		else if (Attacked)
		{
			Attacked = false;
			action = DinoAction.Wait;
		}
		else if (player.playerType == PlayerType.Human)
		{
			// Polls once per frame until a recognised button is pressed; Action2 with neither a
			// crystal here nor one carried still ends the loop, leaving the action as Wait.
			while (true)
			{
				bool receivedInput = true;

				if (InputManager.Devices[player.deviceIndex].Action1.WasPressed)
				{
					action = DinoAction.Move;
				}
				else if (CurrentMeteor >= 0 && InputManager.Devices[player.deviceIndex].Action2.WasPressed)
				{
					if (meteorController.Meteors[CurrentMeteor].crystal != null)
					{
						action = DinoAction.Eat;
					}
					else if (meteorController.Meteors[CurrentMeteor].crystal == null && Crystals.Count > 0)
					{
						action = DinoAction.Puke;
					}
				}
				else if (CurrentMeteor >= 0 && InputManager.Devices[player.deviceIndex].Action3.WasPressed)
				{
					action = DinoAction.Attack;
				}
				else if (CurrentMeteor >= 0 && !ReturningHome && InputManager.Devices[player.deviceIndex].Action4.WasPressed)
				{
					action = DinoAction.TurnAround;
				}
				else
				{
					receivedInput = false;
				}

				if (receivedInput)
				{
					break;
				}

				yield return null;
			}
		}
		else
		{
			// The action is chosen at once; the random 0.75 to 2 second wait only delays reporting
			// it.
			action = brain.GetAction();

			yield return StartCoroutine(Auto.Wait(UnityEngine.Random.Range(0.75f, 2f)));
			UnityEngine.Debug.Log(name + " selected action " + action);
		}

		StopCoroutine(questionMarkTween);
		questionMark.enabled = false;

		if (OnInput != null)
		{
			OnInput(this, action);
		}
	}

	private IEnumerator AnimateQuestionMark()
	{
		Vector3 maxScale = new Vector3();
		maxScale.x = 3.2f;
		maxScale.y = maxScale.x;
		maxScale.z = maxScale.x;

		Vector3 originalScale = new Vector3();
		originalScale.x = 3f;
		originalScale.y = originalScale.x;
		originalScale.z = originalScale.x;

		questionMark.transform.localScale = originalScale;

		while (true)
		{
			questionMark.transform.localScale = Auto.Wave(0.4f, originalScale, maxScale);

			// Keeps the mark unmirrored under a flipped parent: with parent scale x of -1 and
			// local x 3.1, lossy x is -3.1, so local x becomes -3.1 and the mark shows at 3.1.
			if (questionMark.transform.lossyScale.x < 0)
			{
				Vector3 flippedScale = questionMark.transform.localScale;
				flippedScale.x *= -1;
				questionMark.transform.localScale = flippedScale;
			}

			yield return null;
		}
	}

	public IEnumerator DrinkMilk(GameObject bubble)
	{
		animator.Play("drink");

		// Frame 31 of the drink animation is where the bubble's own drink animation starts.
		yield return StartCoroutine(Auto.WaitUntil(delegate ()
		{
			return animator.CurrentFrame >= 31;
		}));

		bubble.GetComponent<SpriteAnimator>().Play("drink");

		yield return StartCoroutine(Auto.WaitUntil(delegate ()
		{
			return !animator.Playing;
		}));

		animator.Play("idle", true);
	}

	public IEnumerator TurnAround()
	{
		animator.FlipTo(-1);
		ReturningHome = true;

		yield return null;
	}

	public IEnumerator MoveToMeteor()
	{
		Transform landing = null;
		if (CurrentMeteor == -1)
		{
			landing = home;
		}
		else
		{
			landing = meteorController.Meteors[CurrentMeteor].landing;
		}

		animator.FlipTo(landing.position.x - transform.position.x);
		animator.Play("move");

		yield return StartCoroutine(Auto.WaitUntil(delegate ()
		{
			return animator.CurrentFrame >= 19;
		}));

		// Reparenting at frame 19 ties the dinosaur to the landing before the 0.25 s SineIn move
		// to Vector3.zero.
		transform.parent = landing;
		yield return StartCoroutine(Auto.MoveTo(transform, Vector3.zero, 0.25f, EaseType.SineIn));
		animator.Play("idle", true);
	}

	public IEnumerator Eat()
	{
		animator.Play("eat");

		yield return StartCoroutine(Auto.WaitUntil(delegate ()
		{
			return !animator.Playing;
		}));

		animator.Play("idle", true);

		// The crystal is read from the meteor and stored before the meteor's own Eat coroutine
		// runs.
		Crystal crystal = meteorController.Meteors[CurrentMeteor].crystal;

		Crystals.Add(crystal);

		yield return StartCoroutine(meteorController.Meteors[CurrentMeteor].Eat());

		yield return null;
	}

	public IEnumerator Puke()
	{
		animator.Play("puke");

		yield return StartCoroutine(Auto.WaitUntil(delegate ()
		{
			return !animator.Playing;
		}));

		animator.Play("idle", true);

		// Pops the most recently eaten crystal; an empty list throws here, which the human input
		// avoids by requiring one crystal and DinosaurBrain by requiring two.
		Crystal crystal = Crystals[Crystals.Count - 1];
		Crystals.RemoveAt(Crystals.Count - 1);

		yield return StartCoroutine(meteorController.Meteors[CurrentMeteor].PukeOn(crystal));
		yield return null;
	}

	public IEnumerator Attack(Dinosaur dinosaur)
	{
		int facing = animator.GetFacing();
		int victimFacing = dinosaur.animator.GetFacing();

		bool flipped = false;
		// Mathf.Sign returns 1 for zero, so equal x counts as lying to the right; either side
		// turned here waits 0.4 s and is turned back at the end.
		if (Mathf.Sign(dinosaur.transform.position.x - transform.position.x) != facing)
		{
			flipped = true;
			animator.FlipTo(-facing);
			yield return StartCoroutine(Auto.Wait(0.4f));
		}

		bool flippedVictim = false;
		if (Mathf.Sign(transform.position.x - dinosaur.transform.position.x) != victimFacing)
		{
			flippedVictim = true;
			dinosaur.animator.FlipTo(-victimFacing);
			yield return StartCoroutine(Auto.Wait(0.4f));
		}

		Vector3 originalPosition = projectile.transform.localPosition;

		animator.Play("attack");

		yield return StartCoroutine(Auto.WaitUntil(delegate ()
		{
			return animator.CurrentFrame >= 11;
		}));

		dinosaur.animator.Play("attacked");

		yield return StartCoroutine(Auto.WaitUntil(delegate ()
		{
			return animator.CurrentFrame >= 40;
		}));

		// Started without waiting, so the attacker returns to idle while the projectile flies.
		StartCoroutine(ReturnToIdle());

		projectile.gameObject.SetActive(true);
		// Detached so the 0.4 s flight to the victim's position does not follow this dinosaur,
		// then reattached at its stored local position.
		projectile.transform.parent = null;

		projectile.gameObject.GetComponent<SpriteAnimator>().Play("puke");

		yield return StartCoroutine(Auto.MoveTo(projectile.transform, dinosaur.transform.position, 0.4f));

		projectile.gameObject.SetActive(false);

		projectile.transform.parent = transform;
		projectile.transform.localPosition = originalPosition;

		yield return StartCoroutine(dinosaur.ReceiveAttack());

		if (flipped)
		{
			animator.FlipTo(facing);
		}

		if (flippedVictim)
		{
			dinosaur.animator.FlipTo(victimFacing);
		}
	}

	private IEnumerator ReturnToIdle()
	{
		yield return StartCoroutine(Auto.WaitUntil(delegate ()
		{
			return !animator.Playing;
		}));

		animator.Play("idle", true);
	}

	public IEnumerator ReceiveAttack()
	{
		// Attacked lasts into the victim's next WaitForAction, while AttackedThisTurn is cleared
		// at the start of every WaitForAction.
		Attacked = true;
		AttackedThisTurn = true;
		pukeSplatter.enabled = true;

		yield return null;
	}

	public IEnumerator Sleep()
	{
		yield return null;
	}

	public IEnumerator LoseRound()
	{
		// What it carries is lost with the round, so tea time weighs nothing for it.
		Crystals.Clear();
		// Places the dinosaur at home directly, without the move animation.
		CurrentMeteor = -1;
		transform.parent = home;
		transform.position = home.position;

		yield return null;
	}

	public IEnumerator TallyPoints()
	{
		// Integer Random.Range excludes its upper bound, so Big adds 5 or 6, Medium 3 or 4 and
		// Small 1 or 2; one Big and two Small give 7 to 10. Score is added to, not reset.
		for (int i = 0; i < Crystals.Count; i++)
		{
			Crystal crystal = Crystals[i];
			switch (crystal.size)
			{
				case CrystalSize.Big:
					Score += UnityEngine.Random.Range(5, 7);
					break;
				case CrystalSize.Medium:
					Score += UnityEngine.Random.Range(3, 5);
					break;
				case CrystalSize.Small:
					Score += UnityEngine.Random.Range(1, 3);
					break;
			}
		}

		yield return null;
	}
}
