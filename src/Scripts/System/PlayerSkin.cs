/*
 * Static registry of player skins keyed by integer IDs from the public static fields, filled once
 * by the static constructor before the class is first used. The first four entries carry a
 * completion flag, of which only the first is true, and the last three carry a code string. Get
 * returns null for IDs without an entry, and Locked is false for every skin.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerSkin
{
    public static int TOWEL = 0;
    public static int LARA = 1;
    public static int REMBO = 2;
    public static int CORSETTE = 3;
    public static int KILL_BILL = 4;
    public static int DART_VADER = 5;
    public static int BASEBALL = 6;

    public static Dictionary<int, PlayerSkin> List = new Dictionary<int, PlayerSkin> ();

    private string m_Name;
    private bool m_Complete;

    // Specific
    private string m_Code = string.Empty;

    public PlayerSkin (string _name, bool _complete)
    {
        m_Name = _name;
        m_Complete = _complete;
    }

    /// <summary>
    /// Skins built with a code keep Complete false until it is set.
    /// </summary>
    public PlayerSkin (string _name, string _code)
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

    public static PlayerSkin Get (int _ID)
    {
        PlayerSkin _skin = null;
        
        // TryGetValue leaves _skin null for an unknown ID, so callers must handle null.
        List.TryGetValue (_ID, out _skin);

        return _skin;
    }

    static PlayerSkin ()
    {
        List[TOWEL] = new PlayerSkin ("Demon Girl Towel", true);
        List[LARA] = new PlayerSkin ("Demon Girl Lara", false);
        List[REMBO] = new PlayerSkin ("Demon Girl Rembo", false);
        List[CORSETTE] = new PlayerSkin ("Demon Girl Corsette", false);
        List[KILL_BILL] = new PlayerSkin ("Demon Girl Kill Bill", "com.zenrilor.aaghd.killbill");
        List[DART_VADER] = new PlayerSkin ("Demon Girl Dart Vader", "com.zenrilor.aaghd.darth");
        List[BASEBALL] = new PlayerSkin ("Demon Girl Baseball", "com.zenrilor.aaghd.baseball");
    }
}
