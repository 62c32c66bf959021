/*
 * Modal end-of-game window. When enabled, it pushes a modal level and, if the score earns a place
 * in the hiscore table, opens a name prompt whose callback records the score and passes it to
 * SubmitScoresToInternet. Each GUI pass draws a centred window with the score and two choices. A
 * click only stores a command, and Update then returns to the main menu or continues the game.
 */
using UnityEngine;

namespace GUIWindow
{
    [AddComponentMenu ( "GUI/Windows/EndGame" )]
    public class EndGame : MonoBehaviour
    {
        enum Command
        {
            Unknown,
            MainMenu,
            Continue
        };

        int m_UniqueId;
        int m_Level;
        Command m_Command;

        public static EndGame Instantiate ()
        {
            return Utils.CreateGameObject<EndGame>(null, "EndGame");
        }

        // Use this for initialization
	    void Start ()
        {
            // This window id goes to GUI.Window and BringWindowToFront. It is read in Start, which
            // runs after OnEnable has already pushed the modal level.
            m_UniqueId = GUIManager.instance.UniqueId;
	    }

        void OnEnable ()
        {
            // The level returned by PushModal is kept so PrepareGUI and IsFront can test it and
            // OnDisable pops the same level.
            m_Level = GUIManager.instance.PushModal();

            GameStats Stats = GameManager.instance.Stats;
            if (GameManager.instance.Scores.HasPlace(Stats.Scores))
            {
                // The callback runs only when the prompt's OK button is pressed. The cancel
                // callback is null, so cancelling records nothing.
                EnterName.Instantiate(delegate (string _Name) 
                {
                    Debug.Log("push new");
                    GameManager.instance.Scores.PushRecord(new HiscoreTable.Record(_Name, Stats.Scores));
                    GameManager.instance.Scores.SubmitScoresToInternet(_Name, Stats.Scores);
                }, null);
            }
        }

        void OnDisable ()
        {
            GUIManager.instance.PopModal(m_Level);
        }

        void OnGUI ()
        {
            // Drawing stops once a choice is stored, so no second click can change it before
            // Update reacts.
            if ( m_Command != Command.Unknown )
                return;

            if ( !GUIManager.instance.PrepareGUI(m_Level) )
                return;

            GUIWrapper.setupScreenMatrix();

            GUIStyle windowStyle = GUI.skin.GetStyle("window_back");
            if ( windowStyle != null )
            {
                // The window is centred: x = (screenWidth − background width) / 2, so a 1024-wide
                // screen and a 600-wide background give x = 212.
                GUI.Window( m_UniqueId, new Rect( ( GUIWrapper.screenWidth - windowStyle.normal.background.width ) / 2,
                                                  ( GUIWrapper.screenHeight - windowStyle.normal.background.height ) / 2,
                                                  windowStyle.normal.background.width, windowStyle.normal.background.height ),
                            OnWindow,
                            GUIContent.none,
                            windowStyle);
            }

            GUIWrapper.resetScreenMatrix();
        }

        void OnWindow (int _ID)
        {
            GUIStyle textStyle = new GUIStyle( GUI.skin.label );
            textStyle.font = GUI.skin.GetStyle("TrajanPro-Bold 60").font;
            textStyle.alignment = TextAnchor.UpperCenter;
            GUIStyle windowStyle = GUI.skin.GetStyle("window_back");

	        GameStats Stats = GameManager.instance.Stats;

            GUI.contentColor = Color.black;
            GUI.Label( new Rect(0, 65, windowStyle.normal.background.width, 180), "Scores: " + Stats.Scores.ToString() + "\n" + "Would you like to", textStyle ); 

            GUI.contentColor = new Color( 1.00000f, 0.78039f, 0.00000f );
            if ( GUI.Button( new Rect( 0, 235, windowStyle.normal.background.width, 90 ), "load last checkpoint", textStyle ) )
            { 
                // Only the command is recorded here; the scene change happens in Update, outside
                // the GUI pass.
                m_Command = Command.Continue;
            }

            GUI.contentColor = Color.black;
            GUI.Label( new Rect( 0, 320, windowStyle.normal.background.width, 90 ), "or", textStyle );

            GUI.contentColor = new Color( 0.61176f, 0, 0 );
            if ( GUI.Button( new Rect( 0, 405, windowStyle.normal.background.width, 90 ), "return to menu?", textStyle ) )
            { 
                m_Command = Command.MainMenu;
            }
           
	        // The window is raised only while GUIManager reports its level as front, so a prompt
	        // pushed later is not covered by it.
	        if ( GUIManager.instance.IsFront(m_Level) )
            {
                GUI.BringWindowToFront( _ID );	
            }
        }

        // Update is called once per frame
        void Update ()
        {
            // This runs on every frame while the command stays set; Unknown matches no case and
            // does nothing.
            switch ( m_Command )
            {
                case Command.MainMenu:  GameManager.instance.startMainMenu();   break;
                case Command.Continue:  GameManager.instance.continueGame();    break;
            }
        }
    }
}
