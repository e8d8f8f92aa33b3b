/*
 * Picks a bot dinosaur's action each turn by checking, in a fixed order, its position, the milk
 * the dinosaurs out on meteors would use getting home, what lies on the meteors, and random rolls.
 * attackedLastTurn carries between calls so Attack is never returned by two calls in a row.
 */
using UnityEngine;

public class DinosaurBrain : MonoBehaviour
{
	private Dinosaur dinosaur;

	void Awake()
	{
		dinosaur = GetComponent<Dinosaur>();
		gameController = GameObject.FindWithTag("GameController").GetComponent<GameController>();
		meteorController = GameObject.FindWithTag("MeteorController").GetComponent<MeteorController>();
	}

	private GameController gameController;
	private MeteorController meteorController;
	private bool attackedLastTurn = false;

	public DinoAction GetAction()
	{
		// At home the bot always heads out.
		if (dinosaur.CurrentMeteor < 0)
		{
			return DinoAction.Move;
		}

		int activeOpponents = 0;
		// Sums the crystals carried by every dinosaur on a meteor, this one included.
		int totalMilkConsumptionPerTurn = 0;
		for (int i = 0; i < gameController.dinosaurs.Length; i++)
		{
			Dinosaur otherDinosaur = gameController.dinosaurs[i];
			if (otherDinosaur.CurrentMeteor >= 0)
			{
				totalMilkConsumptionPerTurn += otherDinosaur.Crystals.Count;
				if (otherDinosaur != dinosaur)
				{
					activeOpponents++;
				}
			}
		}

		// Example: at meteor 2 carrying 1 crystal, with one other dinosaur out carrying 2, the
		// total is 3, the cost home 3 × 3 = 9, and eating more needs 4 × 3 = 12 below Milk.
		int costToReturnHome = System.Math.Max(1, totalMilkConsumptionPerTurn) * (dinosaur.CurrentMeteor + 1);
		bool canEatMore = (totalMilkConsumptionPerTurn + 1) * (dinosaur.CurrentMeteor + 1) < gameController.Milk;

		bool canMove = false;
		bool anyCrystalsRemaining = false;
		if (!dinosaur.ReturningHome)
		{
			for (int i = dinosaur.CurrentMeteor + 1; i < meteorController.Meteors.Count; i++)
			{
				if (!meteorController.Meteors[i].occupied)
				{
					canMove = true;
				}

				if (meteorController.Meteors[i].crystal != null)
				{
					anyCrystalsRemaining = true;
				}
			}
		}
		else
		{
			// Assume that a dinosaur always wants to move towards or away from another dino
			canMove = true;
			for (int i = dinosaur.CurrentMeteor - 1; i >= 0; i--)
			{
				if (meteorController.Meteors[i].crystal != null)
				{
					anyCrystalsRemaining = true;
				}
			}
		}
		Debug.Log("Milk remaining: " + gameController.Milk + " canEatMore: " + canEatMore + " activeOpponents: " + activeOpponents + " totalMilkConsumptionPerTurn: " + totalMilkConsumptionPerTurn + " costToReturnHome: " + costToReturnHome + " canMove: " + canMove + " anyCrystalsRemaining: " + anyCrystalsRemaining);

		if (dinosaur.ReturningHome &&
			dinosaur.CurrentMeteor == 0 &&
			meteorController.Meteors[dinosaur.CurrentMeteor].crystal != null)
		{
			// Range(1, 2) can only return 1, so this branch always eats.
			if (activeOpponents == 0 || UnityEngine.Random.Range(1, 2) == 1)
			{
				return DinoAction.Eat;
			}
		}

		// Subtracting 0 to 2 makes the bot head back a little early at random: with Milk 10 and
		// cost 9 it triggers unless the roll is 0.
		if (costToReturnHome >= gameController.Milk - UnityEngine.Random.Range(0, 3))
		{
			if (costToReturnHome >= gameController.Milk && activeOpponents > 0 && dinosaur.Crystals.Count > 1 &&
				meteorController.Meteors[dinosaur.CurrentMeteor].crystal == null && UnityEngine.Random.Range(1, 3) == 1)
			{
				return DinoAction.Puke;
			}
			else if (!dinosaur.ReturningHome)
			{
				return DinoAction.TurnAround;
			}

			return DinoAction.Move;
		}

		// Range(1, 20) == 1 is a 1 in 19 chance, and a second roll requires at least 1 or 2
		// crystals carried.
		if (!dinosaur.ReturningHome && dinosaur.Crystals.Count >= UnityEngine.Random.Range(1, 3) && UnityEngine.Random.Range(1, 20) == 1)
		{
			return DinoAction.TurnAround;
		}

		if (!attackedLastTurn)
		{
			// A 1 in 5 chance; with a single opponent it also needs canMove, which is always true
			// when returning.
			if (((canMove && activeOpponents == 1) || activeOpponents > 1) && UnityEngine.Random.Range(1, 6) == 1)
			{
				attackedLastTurn = true;
				return DinoAction.Attack;
			}
		}

		if (attackedLastTurn)
		{
			attackedLastTurn = false;
		}

		if (canEatMore && meteorController.Meteors[dinosaur.CurrentMeteor].crystal != null)
		{
			if (!canMove) // Always eat if we don't have anywhere else to move
			{
				return DinoAction.Eat;
			}
			else
			{
				Debug.Log("Chance to eat is 1 in " + (meteorController.Meteors.Count - dinosaur.CurrentMeteor) + " (Current is " + dinosaur.CurrentMeteor + ", Count is " + meteorController.Meteors.Count + ")");
				// Range(1, Count - CurrentMeteor) returns 1 with chance 1 in (Count -
				// CurrentMeteor - 1): with 5 meteors at index 1 it is 1 in 3, so eating grows
				// likelier further out.
				if (UnityEngine.Random.Range(1, (meteorController.Meteors.Count - dinosaur.CurrentMeteor)) == 1)
				{
					return DinoAction.Eat;
				}
			}
		}

		if (!dinosaur.ReturningHome)
		{
			// Outbound, the bot turns back when nothing ahead is free, another crystal is
			// unaffordable, or no crystal remains ahead.
			if (!canMove || !canEatMore)
			{
				return DinoAction.TurnAround;
			}
		}

		if (!dinosaur.ReturningHome && !anyCrystalsRemaining)
		{
			return DinoAction.TurnAround;
		}

		return DinoAction.Move;
	}
}
