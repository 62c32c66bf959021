/// <summary>
/// Creature states; WaveManager skips saving while the player is DYING or DEATH.
/// </summary>
public enum MobileState
{
	NONE,
    MOVE,
	MOVE_FAST,
    RUN,
    ATTACK,
    WAIT,
    HIT,
    DYING,
	FINALHIT,
    DEATH
};
