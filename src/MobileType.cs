/// <summary>
/// Kinds of moving object: plain mobile, player or creature.
/// </summary>
public enum MobileType
{
	Mobile,
	Player,
	Creature
}
