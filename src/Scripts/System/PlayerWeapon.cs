/*
 * Static registry of player weapons keyed by integer IDs, filled once by the static constructor
 * with entries 0 to 10. Brush alone is built with a completion flag, set true; every other entry
 * gets a code string. Seven entries share one code, and the first three reuse the codes given to
 * the last three skins in PlayerSkin. Get returns null for IDs without an entry, and Locked is
 * false for every weapon.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerWeapon
{
    // Specific
    public static int KATANA = 0;       // specific
    public static int LIGHT_SABER = 1;  // specific
    public static int BASEBALL_BAT = 2; // specific
    public static int BRUSH = 3;
    public static int WHIP = 4;
    public static int SWORD = 5;
    public static int BLACKSMITH_HAMMER = 6;
    public static int EXECUTIONER_AXE = 7;
    public static int BUTCHER_KNIFE = 8;
    public static int GUITAR = 9;
    public static int GOLF_SHAFT = 10;
    /// <summary>
    /// No entry is registered under this ID, so Get(HAND) returns null.
    /// </summary>
    public static int HAND = 1000;

    /// <summary>
    /// Public and writable, so entries can be added or replaced while running; Get reads from it.
    /// </summary>
    public static Dictionary<int, PlayerWeapon> List = new Dictionary<int, PlayerWeapon> ();

    private string m_Name;
    private bool m_Complete;

    // Specific
    private string m_Code = string.Empty;

    public PlayerWeapon (string _name, bool _complete)
    {
        m_Name = _name;
        m_Complete = _complete;

    }

    /// <summary>
    /// Weapons built with a code keep Complete false until it is set.
    /// </summary>
    public PlayerWeapon (string _name, string _code)
    {
        m_Name = _name;
        m_Code = _code;
    }

    public string Name
    {
        get { return m_Name; }
    }

    public string Code
    {
        get { return m_Code; }
    }

    public bool Complete
    {
        get { return m_Complete; }
        set { m_Complete = value; }
    }

    public bool Locked
    {
        get { return false; }
    }

    public static PlayerWeapon Get (int _ID)
    {
        PlayerWeapon _weapon = null;
        
        // TryGetValue leaves _weapon null for an unknown ID, so callers must handle null.
        List.TryGetValue (_ID, out _weapon);

        return _weapon;
    }

    static PlayerWeapon ()
    {
        List[KATANA] = new PlayerWeapon ("Katana", "com.zenrilor.aaghd.killbill");
        List[LIGHT_SABER] = new PlayerWeapon ("Light Saber", "com.zenrilor.aaghd.darth");
        List[BASEBALL_BAT] = new PlayerWeapon ("Baseball Bat", "com.zenrilor.aaghd.baseball");
        
        List[BRUSH] = new PlayerWeapon ("Brush", true);
        List[WHIP] = new PlayerWeapon ("Whip", "com.zenrilor.aaghd.weaponunlock");
        List[SWORD] = new PlayerWeapon ("Sword", "com.zenrilor.aaghd.weaponunlock");
        List[BLACKSMITH_HAMMER] = new PlayerWeapon ("blacksmith hammer", "com.zenrilor.aaghd.weaponunlock");
        List[EXECUTIONER_AXE] = new PlayerWeapon ("Executioner axe", "com.zenrilor.aaghd.weaponunlock");
        List[BUTCHER_KNIFE] = new PlayerWeapon ("Butcher Knife", "com.zenrilor.aaghd.weaponunlock");
        List[GUITAR] = new PlayerWeapon ("Guitar", "com.zenrilor.aaghd.weaponunlock");
        List[GOLF_SHAFT] = new PlayerWeapon ("Golf Shaft", "com.zenrilor.aaghd.weaponunlock");
    }
}
