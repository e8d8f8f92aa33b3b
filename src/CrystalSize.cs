/// <summary>
/// These are the sizes a meteor's crystal can have, and the level builder names each crystal sprite
/// after one.
/// </summary>
public enum CrystalSize
{
	Small,
	Medium,
	Big
}
