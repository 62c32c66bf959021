/// <summary>
/// Three levels of attack strength: simple, medium and heavy.
/// </summary>
public enum AttackEffect {
    Simple,
    Medium,
    Heavy
}
