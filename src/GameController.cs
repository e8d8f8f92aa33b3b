using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Runs a match. Each turn it collects one action per dinosaur, plays them in the order they
/// arrived, and ends the round when milk runs out, all dinosaurs are home, or the tea timer
/// expires.
/// </summary>
public class GameController : MonoBehaviour
{
	public int numberOfRounds = 3;
	public Dinosaur[] dinosaurs;
	public TeaPot teaPot;
	public GameObject teaTimeScene;
	public Scale[] scales;

	public int Round { get; private set; }

	private IEnumerator teaTimer;

	private List<Dinosaur> turnOrder;
	private List<DinoAction> turnActions;

	private MilkBottle milkBottle;
	private MeteorController meteorController;

	public int Milk { get { return milkBottle.Milk; } }

	// Awake is called when the script instance is being loaded.
	private void Awake()
	{
		// GameGlobals must be ready before Start reads GameGlobals.players.
		if (!GameGlobals.initialized)
		{
			GameGlobals.Initialize();
		}

		Round = 1;
		turnOrder = new List<Dinosaur>();
		turnActions = new List<DinoAction>();

		teaTimeScene.SetActive(false);
	}

	// Start is called just before any of the Update methods is called the first time.
	private void Start()
	{
		milkBottle = GameObject.Find("Milk Bottle").GetComponent<MilkBottle>();
		meteorController = GameObject.FindWithTag("MeteorController").GetComponent<MeteorController>();
		// Loops over the three player slots, so dinosaurs needs at least that many entries. Any
		// extra dinosaurs keep their inspector player.
		for (int i = 0; i < GameGlobals.players.Length; i++)
		{
			dinosaurs[i].player = GameGlobals.players[i];
		}

		for (int i = 0; i < dinosaurs.Length; i++)
		{
			dinosaurs[i].OnInput += OnInput;
		}

		BeginRound();
	}

	private void BeginRound()
	{
		for (int i = 0; i < dinosaurs.Length; i++)
		{
			dinosaurs[i].Reset();
		}
		WaitForAction();
		teaTimer = teaPot.BeginRound();
		StartCoroutine(teaTimer);
	}

	private void WaitForAction()
	{
		turnOrder.Clear();
		turnActions.Clear();
		for (int i = 0; i < dinosaurs.Length; i++)
		{
			StartCoroutine(dinosaurs[i].WaitForAction());
		}
	}

	private void OnInput(Dinosaur dinosaur, DinoAction action)
	{
		// Arrival order becomes play order for the turn.
		turnOrder.Add(dinosaur);
		turnActions.Add(action);

		// The turn plays only once the recorded count equals dinosaurs.Length.
		if (turnOrder.Count == dinosaurs.Length)
		{
			StartCoroutine(AnimateTurns());
		}
	}

	private IEnumerator AnimateTurns()
	{
		for (int i = 0; i < turnOrder.Count; i++)
		{
			var dinosaur = turnOrder[i];

			// If the dinosaur already attacked this turn, don't do it again
			if (dinosaur.AttackedThisTurn)
			{
				continue;
			}

			// Move
			if (turnActions[i] == DinoAction.Move || turnActions[i] == DinoAction.TurnAround)
			{
				if (turnActions[i] == DinoAction.TurnAround)
				{
					yield return StartCoroutine(dinosaur.TurnAround());
				}

				// Find the next new leaping spot and check for collisions
				int direction = (dinosaur.ReturningHome) ? -1 : 1;
				// Index -1 is home. The search walks in the facing direction and skips occupied
				// meteors. Home is never marked occupied, so it is always open. Stepping past the
				// last meteor ends the search with no move.
				int nextOpenMeteorIndex = dinosaur.CurrentMeteor;
				int targetMeteorIndex = dinosaur.CurrentMeteor;
				while (true)
				{
					targetMeteorIndex += direction;
					if (targetMeteorIndex == -1)
					{
						nextOpenMeteorIndex = targetMeteorIndex;
						break;
					}
					else if (targetMeteorIndex < -1 || targetMeteorIndex >= meteorController.Meteors.Count)
					{
						break;
					}
					else if (!meteorController.Meteors[targetMeteorIndex].occupied)
					{
						nextOpenMeteorIndex = targetMeteorIndex;
						break;
					}
				}

				// If there are no open spots left, the dino skips its turn and goes to sleep
				if (nextOpenMeteorIndex == dinosaur.CurrentMeteor)
				{
					yield return StartCoroutine(dinosaur.Sleep());
				}
				else
				{
					// Free up the current meteor
					if (dinosaur.CurrentMeteor >= 0)
					{
						meteorController.Meteors[dinosaur.CurrentMeteor].occupied = false;
					}

					// Occupy the new meteor
					if (nextOpenMeteorIndex >= 0)
					{
						meteorController.Meteors[nextOpenMeteorIndex].occupied = true;
					}

					// Assign the next meteor to the dino
					dinosaur.CurrentMeteor = nextOpenMeteorIndex;
					// Milk is paid before the hop, one unit per crystal carried.
					yield return StartCoroutine(milkBottle.DrinkMilk(dinosaur));
					yield return StartCoroutine(dinosaur.MoveToMeteor());
				}
			}

			// Eat
			else if (turnActions[i] == DinoAction.Eat)
			{
				yield return StartCoroutine(dinosaur.Eat());
			}

			// Puke
			else if (turnActions[i] == DinoAction.Puke)
			{
				yield return StartCoroutine(dinosaur.Puke());
			}

			// Attack
			else if (turnActions[i] == DinoAction.Attack)
			{
				// Find the closest row of Dinosaurs to the attacker
				int closestDistance = -1;
				// The first pass finds the smallest distance and the second bites every rival at
				// it, so ties are all bitten. Home counts as index -1, so a dino on meteor 0 is 1
				// away from one that is home but not returning.
				for (int j = 0; j < dinosaurs.Length; j++)
				{
					// Skip this dinosaur when checking to attack
					if (dinosaurs[j] == dinosaur)
					{
						continue;
					}

					// Skip dinosaurs that are already home
					if (dinosaurs[j].ReturningHome && dinosaurs[j].CurrentMeteor == -1)
					{
						continue;
					}

					int distance = Math.Abs(dinosaur.CurrentMeteor - dinosaurs[j].CurrentMeteor);
					if (closestDistance < 0 || distance < closestDistance)
					{
						closestDistance = distance;
					}
				}

				// Attack all dinosaurs found at the closest distance
				if (closestDistance >= 0)
				{
					for (int j = 0; j < dinosaurs.Length; j++)
					{
						// Skip this dinosaur when checking to attack
						if (dinosaurs[j] == dinosaur)
						{
							continue;
						}

						// Skip dinosaurs that are already home
						if (dinosaurs[j].ReturningHome && dinosaurs[j].CurrentMeteor == -1)
						{
							continue;
						}

						int distance = Math.Abs(dinosaur.CurrentMeteor - dinosaurs[j].CurrentMeteor);
						if (distance == closestDistance)
						{
							yield return StartCoroutine(dinosaur.Attack(dinosaurs[j]));
						}
					}
				}
			}

			// Wait
			else if (turnActions[i] == DinoAction.Wait)
			{
				yield return null;
			}

			// If we're out of milk, all dinos are home or time is up, end the round
			if (milkBottle.Milk == 0 || AreAllDinosaursHome() || teaPot.TimeUp)
			{
				// Started rather than yielded so this coroutine stops at once and the remaining
				// queued actions are dropped.
				StartCoroutine(EndRound());
				yield break;
			}
		}

		// Wait for more actions
		WaitForAction();
	}

	private IEnumerator EndRound()
	{
		// Stops the timer so TimeUp cannot flip during tea time.
		if (teaTimer != null)
		{
			StopCoroutine(teaTimer);
		}

		// All dinosaurs lose this round that haven't made it home
		for (int i = 0; i < turnOrder.Count; i++)
		{
			var dinosaur = turnOrder[i];
			// turnOrder holds every dinosaur here because a turn only plays once all have acted.
			if (dinosaur.CurrentMeteor >= 0)
			{
				yield return StartCoroutine(dinosaur.LoseRound());
			}
		}

		// Animate tea time
		yield return StartCoroutine(TeaTime());

		// Increment round
		Round++;
		// Round starts at 1, so with 3 rounds GameOver runs when Round reaches 4.
		if (Round > numberOfRounds)
		{
			yield return StartCoroutine(GameOver());
		}
		else
		{
			// Destroy empty meteors and reset
			yield return StartCoroutine(meteorController.ClearEmptyMeteors());
			milkBottle.NextRound();
			BeginRound();
		}
	}

	private IEnumerator TeaTime()
	{
		// Translate off screen and move to tea time
		Vector3 offScreen = transform.parent.position;
		// The parent is moved along z only. The same vector is reused with z = 0 to come back.
		offScreen.z = -40f;
		yield return StartCoroutine(Auto.MoveTo(
			transform.parent, offScreen, 3f,
			EaseType.QuadIn));

		// Enable tea time objects
		teaTimeScene.SetActive(true);
		yield return StartCoroutine(Auto.Wait(0.75f));

		// Weigh the dinosaurs that made it home
		for (int i = 0; i < dinosaurs.Length; i++)
		{
			if (dinosaurs[i].CurrentMeteor == -1)
			{
				// scales is indexed in step with dinosaurs, so it needs at least as many entries.
				yield return StartCoroutine(scales[i].WeighDinosaur(dinosaurs[i]));
			}
		}
		teaTimeScene.SetActive(false);

		// Translate back on screen
		offScreen.z = 0f;
		yield return StartCoroutine(Auto.MoveTo(
			transform.parent, offScreen, 3f,
			EaseType.QuadOut));
	}

	private IEnumerator GameOver()
	{
		// Deactivate all player inputs
		GameGlobals.Reset();

		Resources.UnloadUnusedAssets();
		GC.Collect();
		Application.LoadLevel("Title");
		yield return null;
	}

	private bool AreAllDinosaursHome()
	{
		bool allHome = true;
		for (int i = 0; i < dinosaurs.Length; i++)
		{
			// A dino at -1 that is not ReturningHome does not count as home.
			if (dinosaurs[i].CurrentMeteor >= 0 || !dinosaurs[i].ReturningHome)
			{
				allHome = false;
				break;
			}
		}
		return allHome;
	}
}
