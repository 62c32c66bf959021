/// <summary>
/// Two run modes, menu and game, with Menu as zero.
/// </summary>
public enum Regime {
	Menu,
	Game
}
