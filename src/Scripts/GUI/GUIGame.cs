/*
 * Runs the in-game HUD. Its GUIBuilder callback creates the sprite elements. Each frame it reads
 * touches or mouse buttons to open and close the pause menu, turns a drag on the left half of the
 * screen into a move direction and speed state, and sends right-half button presses to the combo
 * system. Other code polls isMove, getMoveDir, getMoveMode and isFury instead of reading input
 * itself. Opening the menu sets Time.timeScale to 0 and closing it restores 1. An active modal
 * window, or the flag set by cinemaRegime or noButtonsRegime, stops all of this input handling.
 * OnGUI draws the score, the level-complete banner and the help image in GUIWrapper's scaled
 * space.
 */
using UnityEngine;

public class GUIGame : MonoBehaviour 
{
	/// <summary>
	/// Each attack button has a pressed twin at the same spot. Update swaps their hidden flags so
	/// that only one of the pair is drawn at a time.
	/// </summary>
	GUIElement m_AttackButton;
	GUIElement m_AttackButtonPress;
	GUIElement m_AttackRightButton;
	GUIElement m_AttackRightButtonPress;
	GUIElement m_AttackFuryButton;
	GUIElement m_Move;
	GUIElement m_MoveArrow;
	GUIElement m_MenuButton;
	GUIElement m_MenuArmory;
	GUIElement m_MenuExitAndHide;
    GUIElement m_MenuHelp;
	GUIElement m_Scores;

	/// <summary>
	/// Child object placed at the joystick centre. Update rotates it, which turns m_MoveArrow
	/// around that centre.
	/// </summary>
	GameObject m_MoveArrowObject;
	
	/// <summary>
	/// The forward vector of this transform, flattened onto the ground plane, is the base direction
	/// that the joystick angle rotates.
	/// </summary>
	public Transform m_gameCamera = null;

	public GameObject m_CinemaPlane = null;
	public FadeScene m_fadeScene = null;

	public Font m_font;
	public Font m_font2;
	GUIStyle m_GUIStyle;
	GUIStyle m_GUIStyle2;

	/// <summary>
	/// Update tests these hand-made rectangles for the armory and exit choices, not those elements'
	/// hitTest.
	/// </summary>
	private Rect			m_rectMenuArmory;
	private Rect			m_rectMenuExit;

	/// <summary>
	/// Set in Awake. GUIIndicators uses it to reach m_BossLife.
	/// </summary>
	public static GUIGame instance;

    /// <summary>
    /// Unit vector in the XZ plane. It is not cleared when the finger lifts, so it keeps the last
    /// direction until the next drag updates it.
    /// </summary>
    private Vector3 m_moveDir = Vector3.zero;

	void Awake()
	{
		instance = this;

		
		// Used for the score label. m_GUIStyle2 is rebuilt in OnGUI each frame while the level is
		// complete.
		m_GUIStyle = new GUIStyle();
		m_GUIStyle.font = m_font;
		m_GUIStyle.alignment = TextAnchor.UpperCenter;
		
	}
	
	GUIElement m_Life;
	GUIElement m_Fury;
    /// <summary>
    /// Internal so that GUIIndicators can show and hide this frame together with its own boss bar.
    /// </summary>
    internal GUIElement m_BossLife;

    /// <summary>
    /// Both thresholds are compared with squared distances from the joystick centre, so they act as
    /// radii of 50 and about 77.5 GUI units.
    /// </summary>
    private static float RAD_MOVEFAST_SQR = 2500f;
    private static float RAD_RUN_SQR = 6000f;


    /// <summary>
    /// Joystick centre in the GUI camera's world space, set in CreateElement. Drag offsets are
    /// measured from it.
    /// </summary>
    Vector3 m_centerMove;
    float m_moveRad = 0f;

	/// <summary>
	/// Speed state reported by getMoveMode. It is NONE on the first frame of a drag and stays as
	/// last set until the next drag.
	/// </summary>
	MobileState m_modeSpeedMove;
	bool 		m_modeMove = false;
	bool 		m_modeFury = false;
	bool 		m_modeMenuShow = false;

    Vector2     m_fingerPosition = new Vector2(0f, 0f);
    /// <summary>
    /// Last angle applied to the arrow, used to skip rotations smaller than one degree.
    /// </summary>
    float       m_prevAngle = 0f;
    /// <summary>
    /// While true, Update skips both input passes and isMove returns false.
    /// </summary>
    bool        m_cinemaRegime = false;
	// Use this for initialization
    
	void Start ()
	{
		// The cinema plane starts hidden. cinemaRegime(true) shows it.
		Utils.ActivateHierarchy(m_CinemaPlane, false);

		m_modeMenuShow = false;
	}	
    
    /// <summary>
    /// Request flags read by checkActions. Each one is cleared after its action has run once.
    /// </summary>
    private bool    m_helpClick = false;
    private bool    m_menuClick = false;
    private bool    m_armoryClick = false;
    private bool    m_menuHideClick = false;
    private bool    m_quitClick = false;
    
    /// <summary>
    /// Builds every HUD sprite through the builder. Pressed variants and all menu parts start
    /// hidden. Most of the last two arguments are computed from GUICamera.width and height, so
    /// those elements follow the right and bottom edges. The menu hit rectangles are also built
    /// here, so Update needs this to have run first.
    /// </summary>
    void CreateElement(GUIBuilder _builder)
    {
        int width = GUICamera.width;
        int height = GUICamera.height;
        m_AttackButton = _builder.AddElement(0, gameObject, 520, 0, 145, 147, width - 254, height - 216);
        m_AttackButton.hidden = false;

        m_AttackButtonPress = _builder.AddElement(0, gameObject, 525, 160, 145, 147, width - 254, height - 216);
        m_AttackButtonPress.hidden = true;

        m_AttackRightButton = _builder.AddElement(0, gameObject, 281, 327, 116, 133, width - 148, height - 340);
        m_AttackRightButton.hidden = false;
		
        m_AttackRightButtonPress = _builder.AddElement(0, gameObject, 111, 235, 116, 133, width - 148, height - 340);
        m_AttackRightButtonPress.hidden = true;
		
        m_Move = _builder.AddElement(0, gameObject, 398, 367, 113, 144, 76, height - 233);
		m_Move.hidden = false;

        m_AttackFuryButton = _builder.AddElement(0, gameObject, 163, 372, 113, 139, width - 148, height - 500);
        m_AttackFuryButton.hidden = true;

        // For example, with a camera 768 high the centre is (133, 592), because 768 - 233 + 57 =
        // 592.
        m_centerMove = new Vector2(133, height - 233 + 57);

        // A separate child object lets the arrow be rotated on its own without turning the whole
        // HUD.
        m_MoveArrowObject = new GameObject();
        m_MoveArrowObject.transform.parent = gameObject.transform;
        m_MoveArrowObject.transform.position = m_centerMove;

        m_MoveArrow = _builder.AddElement(1, m_MoveArrowObject, 0, 0, 61, 120, -30, 0);
        m_MoveArrow.hidden = true;
		
        m_Fury = _builder.AddElement(0, gameObject, 0, 390, 96, 122, width - 96, 0);
        m_Fury.hidden = false;

        m_Life = _builder.AddElement(0, gameObject, 99, 111, 96, 122, 0, 0);
        m_Life.hidden = false;
		
		m_BossLife = _builder.AddElement(0, gameObject, 519, 323, 246, 27, (width - 246)/2, 80);
		m_BossLife.hidden = true;

        m_MenuButton = _builder.AddElement(0, gameObject, 81, 44, 114, 65, width - 217, 0);
        m_MenuButton.hidden = false;

        m_MenuArmory = _builder.AddElement(0, gameObject, 264, 180, 248, 145, width - 574, 0);
        m_MenuArmory.hidden = true;

        m_MenuExitAndHide = _builder.AddElement(0, gameObject, 197, 0, 315, 179, width - 326, 0);
        m_MenuExitAndHide.hidden = true;

        m_MenuHelp = _builder.AddElement(0, gameObject, 702, 0, 194, 139, width - 768, 0);              
        m_MenuHelp.hidden = true;

        m_Scores = _builder.AddElement(1, gameObject, 108, 0, 88, 41, (width - 88)/2, 3);
        m_Scores.hidden = false;

        // Hit areas are smaller than the sprites they sit on. Rect.Contains is given the touch
        // position as a Vector2, so z is ignored.
        m_rectMenuArmory = new Rect(width - 574, 13, 248, 84);

        m_rectMenuExit = new Rect(width - 219, 13, 174, 80);
    }

    /// <summary>
    /// Runs the same menu actions as Update, but driven by the request flags, in this order: open,
    /// armory, hide, quit, help. If open and hide are both set in one call, hide runs last and
    /// wins.
    /// </summary>
    void checkActions()
	{
        if (m_menuClick == true)
        {
            m_modeMenuShow = true;
            m_MenuButton.hidden = true;
            m_MenuArmory.hidden = false;
            m_MenuExitAndHide.hidden = false;
            m_MenuHelp.hidden = false;


            // Pausing through timeScale still lets Update run, which is how later presses can
            // close the menu.
            Time.timeScale = 0f;
            m_menuClick = false;
        }

        if (m_armoryClick == true)
        {
            m_modeMenuShow = true;
            // Loads and spawns the armory prefab, turns off camera control and hides the HUD.
            // m_modeMenuShow stays true, so OnGUI stops drawing the score.
            GameObject GOPrefab = Resources.Load("Prefab/Armory", typeof(GameObject)) as GameObject;
            GameObject GOArmory = Object.Instantiate(GOPrefab) as GameObject;
            Utils.ActivateHierarchy(GOArmory, true);
            Utils.ActivateHierarchy(CameraControl.instance.gameObject, false);            
            showGUI(false);

            m_armoryClick = false;
        }

        if (m_menuHideClick == true)
        {
            m_modeMenuShow = false;
            m_MenuButton.hidden = false;
            m_MenuArmory.hidden = true;
            m_MenuExitAndHide.hidden = true;
            m_MenuHelp.hidden = true;
            // Frees assets nothing references any more once the menu closes.
            Resources.UnloadUnusedAssets();
            Time.timeScale = 1.0f;
            m_menuHideClick = false;
        }

        if (m_quitClick == true)
        {            
            GUIWindow.Quit.Instantiate();
            m_quitClick = false;
        }
        
        if (m_helpClick == true)
        {
            ClickHelp();
            m_helpClick = false;
        }
	}

	Texture				m_HelpTexture;
	bool				m_IsHelpVisible = false;

	/// <summary>
	/// Loads the help image. Update then treats it as a modal overlay, and OnGUI draws it.
	/// </summary>
	void ClickHelp()
	{
		m_HelpTexture = Resources.Load("Materials/Menu/helpmenu") as Texture;
		m_IsHelpVisible = true;
	}

	// Update is called once per frame
	void Update ()	
	{
		// Если запущено кино - не обрабатываем
		if (RoundManager.instance.MovieManager.IsPlaying)
		{
			// Returns before the movement reset at the end, so m_modeMove keeps its value while a
			// movie plays.
			return;
		}
		
		// While help is shown, any key or button press hides it and frees the texture. No other
		// input is handled until then.
		if (m_IsHelpVisible)
		{
			if (Input.anyKeyDown)
			{
				m_IsHelpVisible = false;
				m_HelpTexture = null;
				Resources.UnloadUnusedAssets();
			}

			return;
		}

        // Set when a left-half press is seen this frame. If it stays false, movement is cancelled
        // at the end of Update.
        bool bPress = false;

		// Closest joystick offset seen so far this frame. Zero means none yet.
		Vector3 fingerTouch = Vector3.zero;
        Vector3 vTouchPos;

        // On desktop the loops check mouse buttons 0 and 1. On Android and iPhone they check every
        // active touch.
        int touchRegistred; // в зависимости от платформы проверяем количество тачей на экране или 2 клика мыши.
        if (Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer)
		{
            touchRegistred = 2;
		}
		else
		{
            touchRegistred = Input.touches.Length;
		}

        // First pass: menu handling, only on new presses (anyKeyDown, or touches in the Began
        // phase).
        if (!GUIManager.instance.IsHaveModal && !m_cinemaRegime)
        {
            // выполняем только если нажимают на клавиатуру или на экран.

            if (Input.anyKeyDown || Input.touchCount > 0)
            {
                for (int i = 0; i < touchRegistred; ++i)
                {
                    if (Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer)
                    {
                        if (Input.GetMouseButton(i))
                        {
                            vTouchPos = GUICamera.instance.camera.ScreenToWorldPoint(Input.mousePosition);
                        }
                        else
                        {
                            // A mouse button that is not held ends Update at once. Later buttons
                            // are not checked and the movement reset at the end is skipped.
                            return;
                        }
                    }
                    else
                    {
                        vTouchPos = GUICamera.instance.camera.ScreenToWorldPoint(Input.touches[i].position);
                    }

                    // On touch platforms only touches that began this frame can hit menu items. On
                    // desktop every held button counts.
                    if (Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer ||
                        Input.touches[i].phase == TouchPhase.Began)
				    {
					// With the menu closed only the menu button is tested. A hit opens the menu
					// and pauses the game.
					if(!m_MenuButton.hidden)
					{
                            if (m_MenuButton.hitTest(vTouchPos))
						    {
							    m_modeMenuShow = true;
							    m_MenuButton.hidden = true;
							    m_MenuArmory.hidden = false;
							    m_MenuHelp.hidden = false;
							    m_MenuExitAndHide.hidden = false;

							    Time.timeScale = 0f;
							    return;
						    }
					}
					else
					{
                            // With the menu open the order is armory, help, exit. A press anywhere
                            // else closes the menu and unpauses. Every branch returns, so no other
                            // touch is looked at this frame.
                            if (m_rectMenuArmory.Contains(vTouchPos))
                            {
                                m_modeMenuShow = true;

                                GameObject GOPrefab = Resources.Load("Prefab/Armory", typeof(GameObject)) as GameObject;
                                GameObject GOArmory = Object.Instantiate(GOPrefab) as GameObject;                                
                                Utils.ActivateHierarchy(GOArmory, true);
                                Utils.ActivateHierarchy(CameraControl.instance.gameObject, false);                                
                                showGUI(false);

                                return;
                            }
                            else
                            {
                                if (m_MenuHelp.hitTest(vTouchPos))
                                {
                                    ClickHelp();
                                    return;
                                }

                                if (m_rectMenuExit.Contains(vTouchPos))
                                {
                                    GUIWindow.Quit.Instantiate();
                                    return;
                                }

                                m_modeMenuShow = false;
                                m_MenuButton.hidden = false;
                                m_MenuArmory.hidden = true;
                                m_MenuHelp.hidden = true;
                                m_MenuExitAndHide.hidden = true;
                                Resources.UnloadUnusedAssets();
                                Time.timeScale = 1.0f;
                                return;
                            }
						  }
                    }
                }
            }
        }
                
        // Second pass: held input drives movement and attacks.
        if (!GUIManager.instance.IsHaveModal && !m_cinemaRegime)
        {
            // выполняем только если нажимают на клавиатуру или на экран.
            if (Input.anyKey || Input.touchCount > 0)
            {
                for (int i = 0; i < touchRegistred; ++i)
                {
                    if (Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer)
                    {
					    if (Input.GetMouseButton(i))
						{
						    vTouchPos = GUICamera.instance.camera.ScreenToWorldPoint(Input.mousePosition);
						}
                        else
                        {
                            return;
                        }
				    }
				    else
                    {
                        vTouchPos = GUICamera.instance.camera.ScreenToWorldPoint(Input.touches[i].position);
                    }


                    // The left half of the GUI camera width is the joystick zone, and the right
                    // half holds the attack buttons.
                    if (vTouchPos.x < GUICamera.width / 2)	// Это перемещение
                    {
                        Vector3 lfinger = vTouchPos - m_centerMove;
                        lfinger.z = 0f;

                        // When several fingers are on the left half, the one nearest the joystick
                        // centre wins.
                        if (fingerTouch == Vector3.zero || fingerTouch.sqrMagnitude > lfinger.sqrMagnitude)
                        {
                            fingerTouch = lfinger;
                            bPress = true;

                            // The first frame of a drag only resets the speed state and re-centres
                            // the arrow. Direction and speed start on the next frame.
                            if (!m_modeMove)
                            {
                                m_modeSpeedMove = MobileState.NONE;
                                m_modeMove = true;
                                m_Move.hidden = false;

                                m_MoveArrowObject.transform.position = m_centerMove;
						
						
                                m_MoveArrow.Transform();
                            }
                            else
                            {
                                m_moveRad = lfinger.sqrMagnitude;

                                // Dead zone: offsets within 2 units of the centre (squared
                                // distance 4) leave speed and direction unchanged.
                                if (m_moveRad > 4)
                                {
                                    // For example, an offset of (60, 40) gives 5200, which is
                                    // MOVE_FAST. An offset of (80, 10) gives 6500, which is RUN.
                                    // An offset of (30, 30) gives 1800, which is MOVE.
                                    if (m_moveRad > RAD_RUN_SQR)
                                    {
                                        m_modeSpeedMove = MobileState.RUN;
                                    }
                                    else if (m_moveRad > RAD_MOVEFAST_SQR)
                                    {
                                        m_modeSpeedMove = MobileState.MOVE_FAST;
                                    }
                                    else
                                    {
                                        m_modeSpeedMove = MobileState.MOVE;
                                    }

                                    // Starts from the camera's facing with its height removed, so
                                    // the result stays on the ground plane.
                                    Vector3 lfwd = m_gameCamera.forward;
                                    lfwd.y = 0f;
                                    m_moveDir = lfwd;
                                    m_moveDir.Normalize();

                                    m_MoveArrow.hidden = false;

                                    // Vector3.Angle returns 0 to 180 degrees with no sign. A
                                    // finger right of centre is mapped to 360 minus that value, so
                                    // straight up gives 0, left gives 90 and right gives 270.
                                    float angle_deg = Vector3.Angle(Vector3.up, lfinger);

                                    if (Mathf.Sign(vTouchPos.x - m_centerMove.x) > 0)
                                    {
                                        angle_deg = 360 - angle_deg;
                                    }

                                    float lrad = Mathf.Deg2Rad * angle_deg;

                                    // Mixes the x and z of the flattened forward using the cosine
                                    // and sine of that angle, then renormalises the result to unit
                                    // length.
                                    float lx = m_moveDir.x * Mathf.Cos(lrad) - m_moveDir.z * Mathf.Sin(lrad);
                                    float lz = m_moveDir.x * Mathf.Sin(lrad) - m_moveDir.z * Mathf.Cos(lrad);

                                    m_moveDir.x = lx;
                                    m_moveDir.z = lz;

                                    m_moveDir.Normalize();
									
						
									
                                    // Only changes of more than one degree (comparing absolute
                                    // values) rotate the arrow object and refresh its element with
                                    // Transform.
                                    if (Mathf.Abs(Mathf.Abs(m_prevAngle) - Mathf.Abs(angle_deg)) > 1f)
                                    {
                                        m_prevAngle = angle_deg;
                                        m_MoveArrowObject.transform.rotation = Quaternion.Euler(0f, 0f, angle_deg);
                                        m_MoveArrow.Transform();
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // это может быть только если игрок не в хите. промежуточные анимации unity вешает
                        if (Player.instance.getState() != MobileState.HIT)
                        {
                            // New presses on the right half: the left and right attack buttons
                            // show their pressed sprite and add a combo input. The fury button is
                            // tested only while it is visible, and a hit sets the fury flag.
                            if ((Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer) || Input.touches[i].phase == TouchPhase.Began)
                            {						
                                if (m_AttackButton.hitTest(vTouchPos))
                                {
                                    m_AttackButton.hidden = true;
                                    m_AttackButtonPress.hidden = false;
								
								
                                    ComboSystem.getInstance().addButton(ComboButtons.Left);
                                }
                                else if (m_AttackRightButton.hitTest(vTouchPos))
                                {
                                    m_AttackRightButton.hidden = true;
                                    m_AttackRightButtonPress.hidden = false;
								
                                    ComboSystem.getInstance().addButton(ComboButtons.Right);
                                }
                                else
                                    if (!m_AttackFuryButton.hidden)
                                        if (m_AttackFuryButton.hitTest(vTouchPos))
                                        {
                                            m_modeFury = true;
                                        }

                            }
                            else
                                if (Input.touches[i].phase == TouchPhase.Ended)
                                {
                                    m_AttackButton.hidden = false;
                                    m_AttackButtonPress.hidden = true;
                                    m_AttackRightButton.hidden = false;
                                    m_AttackRightButtonPress.hidden = true;
                                }
                        }
                    }
                }
            }
        }
		
		// No left-half press this frame means the player stopped dragging, so movement is turned
		// off and the arrow is hidden.
		if (!bPress)
		{
            // если экран был не нажат, то выключаем перемещение и скрываем стрелку
            m_modeMove = false;
			m_MoveArrow.hidden = true;
		}
	}

    /// <summary>
    /// Draws inside GUIWrapper's scaled matrix and resets it afterwards, so OnGUI code elsewhere is
    /// not scaled. The help image is drawn last, on top.
    /// </summary>
    void OnGUI()
    {
        GUIWrapper.setupScreenMatrix();

        if (!m_modeMenuShow)
        {
            GUI.depth = 0;

            int score = GameManager.instance.Stats.Scores;
            // Score is centred in an 88-wide box near the top of the scaled screen.
            GUI.Label(new Rect((GUIWrapper.screenWidth - 88)/2, 15, 88, 40), score.ToString(), m_GUIStyle);

            if (RoundManager.instance.LevelComplete)
            {
                m_GUIStyle2 = new GUIStyle(GUI.skin.label);
                m_GUIStyle2.font = m_font2;
                m_GUIStyle2.alignment = TextAnchor.UpperCenter;
                Utils.DrawOutline(new Rect((GUIWrapper.screenWidth - 500) / 2, (GUIWrapper.screenHeight - 150) / 2, 500, 150), "Level Complete", m_GUIStyle2, Color.black, Color.white);
            }
		}		
		
		if (m_IsHelpVisible)
		{
			GUI.DrawTexture(new Rect(0, 0, GUIWrapper.screenWidth, GUIWrapper.screenHeight), m_HelpTexture, ScaleMode.ScaleToFit);
		}

        GUIWrapper.resetScreenMatrix();
    }


    /// <summary>
    /// True as soon as the joystick zone is held. isMove also needs the speed state set past the
    /// dead zone and the cinema flag off.
    /// </summary>
    public bool isPressMove()
    {
        return m_modeMove;
    }

    public bool isMove()
    {
        return !m_cinemaRegime && m_modeSpeedMove != MobileState.NONE && m_modeMove;
    }

    public Vector3 getMoveDir()
    {
        return m_moveDir;
    }

    public MobileState getMoveMode()
    {
        return m_modeSpeedMove;
    }

    /// <summary>
    /// Hiding the fury button also clears the fury flag, so isFury cannot stay true after the
    /// button has gone.
    /// </summary>
    public void setFuryButton(bool show)
    {
        m_AttackFuryButton.hidden = !show;
        if (!show)
            m_modeFury = false;
    }

    /// <summary>
    /// Stays true after one press until setFuryButton(false) clears it.
    /// </summary>
    public bool isFury()
    {
        return m_modeFury;
    }

    /// <summary>
    /// Toggles the parent of this HUD and the parent of the indicators together.
    /// </summary>
    public void showGUI(bool show)
    {
        Utils.ActivateHierarchy(gameObject.transform.parent.gameObject, show);
        Utils.ActivateHierarchy(GUIIndicators.instance.gameObject.transform.parent.gameObject, show);
    }

    /// <summary>
    /// Blocks input and isMove only. It leaves the HUD and the cinema plane as they are.
    /// </summary>
    public void noButtonsRegime(bool enable)
    {
        m_cinemaRegime = enable;
    }

    /// <summary>
    /// Also hides the HUD and shows the cinema plane when enabled, and does the reverse when
    /// disabled.
    /// </summary>
    public void cinemaRegime(bool enable)
    {
        m_cinemaRegime = enable;
        showGUI(!enable);
		Utils.ActivateHierarchy(m_CinemaPlane, enable);
    }
}
