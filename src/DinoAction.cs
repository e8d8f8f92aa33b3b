/// <summary>
/// What a dinosaur does with its turn.
/// </summary>
public enum DinoAction
{
	Wait,
	Move,
	Eat,
	Puke,
	Attack,
	TurnAround
}
