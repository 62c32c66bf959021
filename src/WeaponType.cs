/// <summary>
/// Weapon kinds, from mace and sword to the three demon weapons.
/// </summary>
public enum WeaponType {
	Mace,
    Sword,
	Axe,
    Alebarda,
	Staff,
    Gun,
	Pitchfork,
  	DemonSword,
	DemonFoot,
	DemonAxe
}
