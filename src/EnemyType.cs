/// <summary>
/// Enemy categories, with NONE first so it is the zero value.
/// </summary>
public enum EnemyType{
	NONE,
    Peasant,
    Warrior,
    Mage,
    Gun,
	Female
}
