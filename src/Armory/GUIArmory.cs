using System;
using System.Collections.Generic;
using UnityEngine;

// === class GUIArmory
public class GUIArmory : MonoBehaviour
{	
	private List<IGUIPlayerItem> m_Items = new List<IGUIPlayerItem>();
	public bool m_regimeMenu = true;
	
	private GUIElement m_Background;
	private GUIElement m_backPress;
	private GUIElement m_Buy;
	private GUIElement m_BuyPress;

	private IGUIPlayerItem m_Current;
	public ArmoryDemonessa m_Demonessa;
	private DateTime m_timeStart;
	private Vector3 m_posStart;
	private bool m_bRotate;
	private Vector3 m_prevMousePos = Vector3.zero;
	private int m_curSkinID;
	private int m_curWeaponID;
	private Rect m_InfoRect;

	private void Awake()
	{
		if (MessageSystem.instance != null)
		{
			MessageSystem.instance.ShowNewOutfit(false);
			MessageSystem.instance.ShowNewWeapon(false);
		}
	}

	private void Start()
	{
		init(GameManager.instance.regime == Regime.Menu);
	}

	private void OnEnable()
	{
		GUIWindow.Processing.OnSuccess += Payment_OnComplete;
	}
	
	private void OnDisable()
	{
		GUIWindow.Processing.OnSuccess -= Payment_OnComplete;
	}

	private void OnGUI()
	{
		if (!GUIManager.instance.PrepareGUI(0))
			return;

		if (m_Current == null)
			return;

		GUIWrapper.setupScreenMatrix();
		
		GUIStyle style = new GUIStyle(GUI.skin.GetStyle("armory_item_info_font"));
		style.alignment = TextAnchor.MiddleCenter;
		style.wordWrap = true;

		GUI.Label (m_InfoRect, (m_Current.Locked ? m_Current.Descr : "Unlocked"), style);

		GUIWrapper.resetScreenMatrix();
	}

	public void init(bool regimeStartMenu)
	{
		m_regimeMenu = regimeStartMenu;
		if (!m_regimeMenu)
		{
			m_curSkinID = Player.instance.SkinID;
			m_curWeaponID = Player.instance.WeaponID;
		}
		else
		{
			m_curSkinID = PlayerSkin.TOWEL;
			m_curWeaponID = PlayerWeapon.BRUSH;
		}
		m_Demonessa.changeSkin(m_curSkinID);
		m_Demonessa.changeWeapon(m_curWeaponID);

		updateCheck();
		updateLocks();
	}

	private void CreateElement(GUIBuilder _builder)
	{
		int x = Mathf.FloorToInt(GUICamera.halfWidth) - 512;
		
		m_Background = _builder.AddElement(1, base.gameObject, 0, 768, 1536, 768, Mathf.FloorToInt(GUICamera.halfWidth) - 768, 0);
		m_Background.hidden = false;

		m_InfoRect = new Rect(x + 232, 699f, 207f, 48f);

		m_backPress = _builder.AddElement(0, base.gameObject, 248, 1695, 198, 76, x + 9, 685);
		m_backPress.hidden = true;

		m_Buy = _builder.AddElement(0, base.gameObject, 5, 1695, 117, 61, x + 904, 703);
		m_Buy.hidden = true;
		m_BuyPress = _builder.AddElement(0, base.gameObject, 126, 1695, 117, 61, x + 904, 703);
		m_BuyPress.hidden = true;

		// Skins.
		m_Items.Add(new GUIPlayerSkin(PlayerSkin.TOWEL, 
		                              new Rect (x + 32f, 60f, 92f, 99f), 
		                              _builder.AddElement(0, base.gameObject, 496, 1695, 46, 36, x + 78, -3),
		                              string.Empty
                                      ));

		m_Items.Add(new GUIPlayerSkin(PlayerSkin.LARA, 
		                              new Rect (x + 147f, 59f, 92f, 99f), 
	                                  _builder.AddElement(0, base.gameObject, 496 ,1695, 46, 36, x + 193, 122),
		                              _builder.AddElement(0, base.gameObject, 733, 1695, 92, 99, x + 147, 59),
		                              "Not unlocked yet"
		                              ));

		m_Items.Add(new GUIPlayerSkin(PlayerSkin.REMBO, 
		                              new Rect (x + 246f, 60f, 92f, 99f), 
		                              _builder.AddElement(0, base.gameObject, 496, 1695, 46, 36, x + 292, 123),
		                              _builder.AddElement(0, base.gameObject, 632 ,1695, 95, 99, x + 246, 61),
			                          "Not unlocked yet"
		                              ));
		
        m_Items.Add(new GUIPlayerSkin(PlayerSkin.CORSETTE, 
		                              new Rect (x + 350, 62f, 92f, 99f), 
		                              _builder.AddElement(0, base.gameObject, 496, 1695, 46, 36, x + 396, 125),
		                              _builder.AddElement(0, base.gameObject, 733, 1695, 92, 99, x + 350, 62),
			                          "You should complete game for unlock this item"
			                          ));	

		// Packs.
		m_Items.Add(new GUIPlayerPack(PlayerSkin.KILL_BILL, PlayerWeapon.KATANA,
		                              new Rect (x + 52, 580f, 92f, 99f), 
		                              _builder.AddElement(0, base.gameObject, 496, 1695, 46, 36, x + 92, 643),
		                              _builder.AddElement(0, base.gameObject, 453 ,1695, 33, 44, x + 111, 635),
			                          "Available as in-app purchase only"
		                              ));

		m_Items.Add(new GUIPlayerPack(PlayerSkin.DART_VADER, PlayerWeapon.LIGHT_SABER,
		                              new Rect (x + 194, 582f, 92f, 99f), 
		                              _builder.AddElement(0, base.gameObject, 496, 1695, 46, 36, x + 240, 645),
		                              _builder.AddElement(0, base.gameObject, 453, 1695, 33, 44, x + 253, 637),
		                              "Available as in-app purchase only"
		                              ));

		m_Items.Add(new GUIPlayerPack(PlayerSkin.BASEBALL, PlayerWeapon.BASEBALL_BAT,
		                              new Rect (x + 323, 583f, 92f, 99f), 
		                              _builder.AddElement(0, base.gameObject, 496, 1695, 46, 36, x + 369, 646),
		                              _builder.AddElement(0, base.gameObject, 453, 1695, 33, 44, x + 382, 638),
		                              "Available as in-app purchase only"
		                              ));

		// Weapons.
		m_Items.Add(new GUIPlayerWeapon(PlayerWeapon.HAND, 
		                                new Rect(x + 66, 210f, 92f, 99f), 
		                                _builder.AddElement(0, base.gameObject, 496, 1695, 46, 36, x + 112, 273),
			                            string.Empty
		                                ));

		m_Items.Add(new GUIPlayerWeapon(PlayerWeapon.BRUSH, 
		                                new Rect(x + 194, 207f, 92f, 99f), 
		                                _builder.AddElement(0, base.gameObject, 496, 1695, 46, 36, x + 240, 270),
			                            string.Empty
		                                ));

		m_Items.Add(new GUIPlayerWeapon(PlayerWeapon.WHIP, 
		                                new Rect(x + 325, 202f, 92f, 99f), 
		                                _builder.AddElement(0, base.gameObject, 496, 1695, 46, 36, x + 371, 265),
		                                _builder.AddElement(0, base.gameObject, 926, 1695, 97, 101, x + 325, 203),
		                                "Not unlocked yet"
		                                ));

		m_Items.Add(new GUIPlayerWeapon(PlayerWeapon.SWORD, 
		                                new Rect(x + 63, 302f, 92f, 99f), 
		                                _builder.AddElement(0, base.gameObject, 496, 1695, 46, 36, x + 109, 365),
		                                _builder.AddElement(0, base.gameObject, 5, 1774, 100, 103, x + 63, 303),
										"Not unlocked yet"
		                                ));

		m_Items.Add(new GUIPlayerWeapon(PlayerWeapon.BLACKSMITH_HAMMER, 
		                                new Rect(x + 193, 310f, 92f, 99f), 
		                                _builder.AddElement(0, base.gameObject, 496, 1695, 46, 36, x + 239, 373),
		                                _builder.AddElement(0, base.gameObject, 111, 1774, 92, 99, x + 193, 311),
                                        "Not unlocked yet"
		                                ));

		m_Items.Add(new GUIPlayerWeapon(PlayerWeapon.EXECUTIONER_AXE, 
		                                new Rect(x + 325, 307f, 92f, 99f), 
		                                _builder.AddElement(0, base.gameObject, 496, 1695, 46, 36, x + 371, 370),
		                                _builder.AddElement(0, base.gameObject, 542, 1695, 87, 104, x + 325, 307),
                                        "Not unlocked yet"
		                                ));

		m_Items.Add(new GUIPlayerWeapon(PlayerWeapon.BUTCHER_KNIFE, 
		                                new Rect(x + 65, 411f, 92f, 99f), 
		                                _builder.AddElement(0, base.gameObject, 496, 1695, 46, 36, x + 111, 474),
		                                _builder.AddElement(0, base.gameObject, 206, 1774, 92, 105, x + 66, 411),
                                        "Not unlocked yet"
		                                ));

		m_Items.Add(new GUIPlayerWeapon(PlayerWeapon.GUITAR, 
		                                new Rect(x + 194, 420f, 92f, 99f), 
		                                _builder.AddElement(0, base.gameObject, 496, 1695, 46, 36, x + 240, 483),
		                                _builder.AddElement(0, base.gameObject, 303, 1781, 89, 99, x + 195, 420),
                                        "You should complete game for unlock this item"
		                                ));

		m_Items.Add(new GUIPlayerWeapon(PlayerWeapon.GOLF_SHAFT, 
		                                new Rect(x + 326, 426f, 92f, 99f), 
		                                _builder.AddElement(0, base.gameObject, 496, 1695, 46, 36, x + 372, 489),
		                                _builder.AddElement(0, base.gameObject, 393, 1774, 92, 99, x + 326, 426),
				                       "You should complete game for unlock this item"
				                        ));
	}

	private void Update()
	{
		m_BuyPress.hidden = true;
		m_Buy.hidden = (m_Current != null ? !(m_Current.Locked && m_Current.hasCode()) : true);

		Vector3 mousePos = GUICamera.instance.camera.ScreenToWorldPoint(Input.mousePosition);
		if (GUIManager.instance.IsHaveModal)
			return;

		if (Input.GetMouseButton(0))
		{
			if (Input.GetMouseButtonDown(0))
			{
				if (mousePos.x > GUICamera.halfWidth)
				{
					m_timeStart = DateTime.Now;
					m_posStart = mousePos;
					m_bRotate = true;
				}
				else
				{
					m_bRotate = false;
				}

				IGUIPlayerItem tmpObject = selectItem(mousePos);
				if (tmpObject != null)
				{
					m_Current = tmpObject;
					m_Current.Apply(ref m_curSkinID, ref m_curWeaponID, m_Demonessa);
					updateCheck();
				}
				else if (m_backPress.hitTest(mousePos))
				{
					m_backPress.hidden = false;

					if (!m_regimeMenu)
					{
						GUIManager.instance.PlayClickSound();
						GUIGame.instance.showGUI(true);
						Utils.ActivateHierarchy(CameraControl.instance.gameObject, true);
						Player.instance.changeSkin(m_curSkinID);
						Player.instance.changeWeapon(m_curWeaponID);
						
						Destroy(transform.parent.gameObject);
					}
					else {
						GUIManager.instance.PlayClickSound();
						GameManager.instance.startMainMenu();
					}
				}
				else if (!m_Buy.hidden && m_Buy.hitTest(mousePos))
				{
					m_BuyPress.hidden = false;
					checkBuy();
				}
			}

			if (m_bRotate && Input.GetMouseButton(0)) 
			{
				if (m_prevMousePos != Vector3.zero) 
				{
					Vector3 dif = m_prevMousePos - mousePos;
					m_Demonessa.transform.Rotate(Vector3.up, dif.x);
				}
				m_prevMousePos = mousePos;
			}
		}

		if (m_bRotate && Input.GetMouseButtonUp(0))
		{
			if ((DateTime.Now - m_timeStart).TotalSeconds < 0.3f)
				m_Demonessa.addRotateForce((m_posStart.x - mousePos.x) / 20.0f);
			m_prevMousePos = Vector3.zero;
			m_bRotate = false;
		}
	}

	private IGUIPlayerItem selectItem(Vector3 pos)
	{
		foreach (var item in m_Items)
			if (item.HitTest(pos))
				return item;	
		return null;
	}

	private void updateCheck()
	{
		foreach (var item in m_Items)
			item.updateCheck(m_curSkinID, m_curWeaponID);
	}

	private void updateLocks()
	{
		foreach (var item in m_Items)
			item.checkLocked();
	}

	private void checkBuy()
	{
		if (m_Current != null)
			m_Current.buyProcess();
	}

	private void Payment_OnComplete(string _ProductID)
	{
		if (m_Current != null)
			m_Current.Apply(ref m_curSkinID, ref m_curWeaponID, m_Demonessa);

		Debug.Log("Unlock item: " + _ProductID);
		GameManager.instance.UnlockItem(_ProductID);

		updateCheck();
		updateLocks();
	}
}
