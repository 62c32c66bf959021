/// <summary>
/// Map cell values; WaveManager spawns only onto cells reading EMPTY.
/// </summary>
public enum PFSType {
	EMPTY,
	TEMPBAR,
	BAR
}
