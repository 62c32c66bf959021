/// <summary>
/// Three hit animation strengths: simple, medium and heavy.
/// </summary>
public enum HitAnim
{
	Simple,
	Medium,
	Heavy
}
