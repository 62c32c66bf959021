using System;
using UnityEngine;

// === class GUIPlayerSkin
public class GUIPlayerSkin : IGUIPlayerItem
{	
	private int m_ID;
	private Rect m_Rect;
	private GUIElement m_Lock;
	private GUIElement m_Check;
	private string m_Descr;

	// Create skin in armory 'View'.
	public GUIPlayerSkin(int _ID, Rect _rect, GUIElement _check, string _descr)
	{
		m_ID = _ID;
		m_Rect = _rect;
		m_Check = _check;
		m_Descr = _descr;
		
		if (m_Check != null)
			m_Check.offset = new Vector2(m_Rect.xMax - m_Check.width, m_Rect.yMin);
	}
	
	// Create skin in armory 'Store'.
	public GUIPlayerSkin(int _ID, Rect _rect, GUIElement _check, GUIElement _lock, string _descr)
		: this(_ID, _rect, _check, _descr)
	{
		m_Lock = _lock;
		m_Lock.hidden = false;
	}

	public string Descr { get {return m_Descr;} }
	public int ID { get {return m_ID;} }
	public Rect Rect { get {return m_Rect;} }
	
	// Skin.
	public bool Locked 
	{
		get 
		{ 
			PlayerSkin skin = PlayerSkin.Get(m_ID);
			if (skin == null)
				return false;
			return skin.Locked; 
		}
	}

	public bool hasCode()
	{
		PlayerSkin skin = PlayerSkin.Get(m_ID);
		if (skin == null)
			return false;
		return skin.Code != string.Empty; 
	}

	public bool HitTest(Vector3 _point) { return m_Rect.Contains(_point); }
	
	public void checkLocked() 
	{
		if (m_Lock != null)
			m_Lock.hidden = !Locked;
	}
	public void Apply(ref int _skinID, ref int _weaponID, ArmoryDemonessa _player)
	{
		if (!Locked)
			_skinID = m_ID;
		
		_player.changeWeapon(_weaponID);
		_player.changeSkin(m_ID);
	}
	public void updateCheck(int _skinID, int _weaponID) { m_Check.hidden = (m_ID != _skinID); }
	public void buyProcess()
	{ 
		if (Locked)
		{ 
			PlayerSkin skin = PlayerSkin.Get(m_ID);	
			if (skin != null && skin.Code != string.Empty)
				GUIWindow.Processing.Instantiate(skin.Code);
		}
	}
}

// === class GUIPlayerWeapon
public class GUIPlayerWeapon : IGUIPlayerItem
{
	private int m_ID;
	private Rect m_Rect;
	private GUIElement m_Lock;
	private GUIElement m_Check;
	private string m_Descr;
	
	// Create weapon in armory 'View'.
	public GUIPlayerWeapon(int _ID, Rect _rect, GUIElement _check, string _descr)
	{
		m_ID = _ID;
		m_Rect = _rect;
		m_Check = _check;
		m_Descr = _descr;
		if (m_Check != null)
			m_Check.offset = new Vector2(m_Rect.xMax - m_Check.width, m_Rect.yMin);
	}

	// Create weapon in armory 'Store'.
	public GUIPlayerWeapon(int _ID, Rect _rect, GUIElement _check, GUIElement _lock, string _descr)
		: this(_ID, _rect, _check, _descr)
	{
		m_Lock = _lock;
		m_Lock.hidden = false;
	}
	
	public string Descr { get {return m_Descr;} }
	public int ID { get {return m_ID;} }
	public Rect Rect { get {return m_Rect;} }

	// Weapon
	public bool Locked 
	{ 
		get 
		{ 
			PlayerWeapon weapon = PlayerWeapon.Get(m_ID);
			if (weapon == null)
				return false;
			return weapon.Locked; 
		} 
	}

	public bool hasCode()
	{
		PlayerWeapon weapon = PlayerWeapon.Get(m_ID);
		if (weapon == null)
			return false;
		return weapon.Code != string.Empty; 
	}
	
	public bool HitTest(Vector3 _point) { return m_Rect.Contains(_point); }
	public void checkLocked()
	{
		if (m_Lock != null)
			m_Lock.hidden = !Locked;
	}
	public void Apply(ref int _skinID, ref int _weaponID, ArmoryDemonessa _player)
	{
		if (!Locked)
			_weaponID = m_ID;
		
		_player.changeSkin(_skinID);
		_player.changeWeapon(m_ID);
	}
	public void updateCheck(int _skinID, int _weaponID) { m_Check.hidden = (m_ID != _weaponID); }
	public void buyProcess() 
	{ 
		if (Locked)
		{ 
			PlayerWeapon weapon = PlayerWeapon.Get(m_ID);
			if (weapon != null && weapon.Code != string.Empty)
				GUIWindow.Processing.Instantiate(weapon.Code);
		}
	}
}

// === class GUIPlayerPack
public class GUIPlayerPack : IGUIPlayerItem
{
	private int m_SkinID;
	private int m_WeaponID;
	
	private Rect m_Rect;
	private GUIElement m_Lock;
	private GUIElement m_Check;
	private string m_Descr;

	public GUIPlayerPack(int _SkinID, int _WeaponID, Rect _rect, GUIElement _check, GUIElement _lock, string _descr)
	{
		m_SkinID = _SkinID;
		m_WeaponID = _WeaponID;
		
		m_Rect = _rect;
		m_Check = _check;
		m_Lock = _lock;

		m_Lock.hidden = false;
		m_Descr = _descr;

		if (m_Check != null)
			m_Check.offset = new Vector2(m_Rect.xMax - m_Check.width, m_Rect.yMin);
		if (m_Lock != null)
			m_Lock.offset = new Vector2(m_Rect.xMax - m_Lock.width, m_Rect.yMin);
	}
		
	public string Descr { get {return m_Descr;} }			
	public int Skin { get {return m_SkinID;} }
	public int Weapon { get {return m_WeaponID;} }
	
	// Skin & Weapon
	public bool Locked 
	{ 
		get 
		{ 
			PlayerWeapon weapon = PlayerWeapon.Get(m_WeaponID);
			PlayerSkin skin = PlayerSkin.Get(m_SkinID);
			if (weapon != null && skin != null)
				return weapon.Locked || skin.Locked;
			return false;
		} 
	}

	public bool hasCode()
	{
		PlayerWeapon weapon = PlayerWeapon.Get(m_WeaponID);
		PlayerSkin skin = PlayerSkin.Get(m_SkinID);
		if (weapon != null && skin != null)
			return weapon.Code != string.Empty || skin.Code != string.Empty;
		return false;
	}

	public Rect Rect { get {return m_Rect;} }
	public bool HitTest(Vector3 _point) { return m_Rect.Contains(_point); }
	
	public void checkLocked()
	{
		if (m_Lock != null)
			m_Lock.hidden = !Locked;
	}
	public void Apply(ref int _skinID, ref int _weaponID, ArmoryDemonessa _player)
	{
		if (!Locked)
		{
			_skinID = m_SkinID;			
			_weaponID = m_WeaponID;
		}
		
		_player.changeSkin(m_SkinID);
		_player.changeWeapon(m_WeaponID);
	}
	public void updateCheck(int _skinID, int _weaponID) { m_Check.hidden = (m_SkinID != _skinID || m_WeaponID != _weaponID); }
	public void buyProcess()
	{ 
		if (Locked)
		{
			PlayerSkin skin = PlayerSkin.Get(m_SkinID);		
			PlayerWeapon weapon = PlayerWeapon.Get(m_WeaponID);
			if (skin != null && skin.Code != string.Empty &&
			    weapon != null && weapon.Code != string.Empty &&
				skin.Code == weapon.Code)
				GUIWindow.Processing.Instantiate(skin.Code);	
		}
	}
}
