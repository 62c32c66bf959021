/// <summary>
/// Combo input buttons: left, right, power, block and fury.
/// </summary>
public enum ComboButtons {
    Left, Right, Power, Block, Fury
}
