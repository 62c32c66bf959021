/// <summary>
/// Bonus kinds: random, life or rage, with RANDOM as zero.
/// </summary>
public enum BonusType {
    RANDOM,
    LIFE,
    RAGE
}
