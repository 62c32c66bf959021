/*
 * Modal window opened from the main menu when a save exists. It lets the player continue, start a
 * new game, or close the window. A click only stores a command; OnGUI stops drawing once one is
 * set, and Update then calls continueGame or startNewGame on every frame while the command stays
 * set. Closing destroys the window, and OnDisable releases its modal level.
 */
using UnityEngine;

namespace GUIWindow
{
    [AddComponentMenu ( "GUI/Windows/Play" )]
    public class Play : MonoBehaviour
    {
        /// <summary>
        /// Unknown is the field's default value, so a new window starts with no choice made.
        /// </summary>
        enum Command
        {
            Unknown,
            NewGame,
            Continue
        };

        int m_UniqueId;
        int m_Level;
        Command m_Command;

        public static Play Instantiate()
        {
            return Utils.CreateGameObject<Play>( null, "PlayWindow" );
        }	

        // Use this for initialization
        void Start ()
        {
            m_UniqueId = GUIManager.instance.UniqueId;	
        }

        void OnEnable()
        {
            // The result of PushModal is kept so OnDisable pops the same level.
            m_Level = GUIManager.instance.PushModal();
        }

        void OnDisable()
        {
            GUIManager.instance.PopModal(m_Level);
        }

	    void OnGUI ()
	    {
            // Once a choice is made the window is no longer drawn, so further clicks cannot change
            // it.
            if ( m_Command != Command.Unknown )
                return;

            if ( !GUIManager.instance.PrepareGUI(m_Level) )
                return;

            GUIWrapper.setupScreenMatrix();

            GUIStyle windowStyle = GUI.skin.GetStyle("window_back");
            if ( windowStyle != null )
            {
                // The window is centred: a 768-high screen and a 500-high background put its top
                // edge at 134.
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

            GUI.contentColor = Color.black;
            GUI.Label( new Rect(0, 90, windowStyle.normal.background.width, 90), "Would you like to", textStyle ); 

            GUI.contentColor = new Color( 1.00000f, 0.78039f, 0.00000f );
            if ( GUI.Button( new Rect( 0, 190, windowStyle.normal.background.width, 90 ), "Continue", textStyle ) )
            {
                // The choice is only stored here; the scene change happens in Update, outside the
                // GUI pass.
                m_Command = Command.Continue;
            }

            GUI.contentColor = Color.black;
            GUI.Label( new Rect( 0, 290, windowStyle.normal.background.width, 90 ), "or start", textStyle );

            GUI.contentColor = new Color( 0.61176f, 0, 0 );
            if ( GUI.Button( new Rect( 0, 390, windowStyle.normal.background.width, 90 ), "A new game?", textStyle ) )
            {
                m_Command = Command.NewGame;
            }

            // Closing destroys the window without setting a command, so nothing else follows.
            if ( GUI.Button( Utils.StyleToRect( windowStyle.normal.background.width - 100, 15, "button_close" ), GUIContent.none, (GUIStyle)"button_close" ) )
            {
                Destroy( gameObject );
            }
	
	        if ( GUIManager.instance.IsFront(m_Level) )
            {
                GUI.BringWindowToFront( _ID );	
            }
        }

        // Update is called once per frame
        void Update ()
        {
            // Unknown matches no case and does nothing.
            switch ( m_Command )
            {
                case Command.NewGame:   GameManager.instance.startNewGame(); break;
                case Command.Continue:  GameManager.instance.continueGame(); break;
            }
        }
    }
}
