/// <summary>
/// Marks a player as either a bot or a human.
/// </summary>
public enum PlayerType
{
	Bot,
	Human
}
