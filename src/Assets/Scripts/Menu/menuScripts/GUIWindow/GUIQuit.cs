/*
 * Modal confirmation window for leaving to the main menu. Yes resets Time.timeScale to 1 and calls
 * startMainMenu. No destroys the window, and OnDisable then releases its modal level.
 */
using UnityEngine;

namespace GUIWindow
{
    [AddComponentMenu ( "GUI/Windows/Quit" )]
    public class Quit : MonoBehaviour
    {
        int m_UniqueId;
        int m_Level;

        public static Quit Instantiate()
        {
            return Utils.CreateGameObject<Quit>( null, "QuitWindow" );
        }

    // Use this for initialization
	    void Start ()
	    {
            // This window id is read in Start, after OnEnable has pushed the modal level.
            m_UniqueId = GUIManager.instance.UniqueId;
	    }

        void OnEnable()
        {
            m_Level = GUIManager.instance.PushModal();
        }

        void OnDisable()
        {
            GUIManager.instance.PopModal(m_Level);
        }

	    void OnGUI ()
	    {
            // This pass is skipped when GUIManager says this level should not draw.
            if ( !GUIManager.instance.PrepareGUI( m_Level ) )
                return;

            GUIWrapper.setupScreenMatrix();

            GUIStyle windowStyle = GUI.skin.GetStyle( "window_back" );
            if ( windowStyle != null )
            {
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
            GUIStyle windowStyle = GUI.skin.GetStyle("window_back");
            GUIStyle textStyle = new GUIStyle( GUI.skin.label );
            textStyle.font = GUI.skin.GetStyle("TrajanPro-Bold 60").font;
            textStyle.alignment = TextAnchor.UpperCenter;

            GUI.contentColor = Color.black;
            GUI.Label( new Rect(0, 220, windowStyle.normal.background.width, 90), "Exit to main menu?", textStyle ); 

            GUI.contentColor = new Color( 1.00000f, 0.78039f, 0.00000f );
            // Both buttons are background/2 − 150 wide; with a 600-wide background, Yes spans x
            // 125–275 and No spans 325–475.
            if ( GUI.Button( new Rect( 125, 320, windowStyle.normal.background.width / 2 - 150, 90 ), "Yes", textStyle ) )
            {
                // timeScale is set to 1 before switching so the menu runs at normal speed whatever
                // scale the game left behind.
                Time.timeScale = 1;
                GameManager.instance.startMainMenu();
            }

            GUI.contentColor = Color.red;
            if ( GUI.Button( new Rect( windowStyle.normal.background.width / 2 + 25, 320, windowStyle.normal.background.width / 2 - 150, 90 ), "No", textStyle ) )
            {
                // Closing only destroys the window; OnDisable then pops its modal level.
                Destroy( gameObject );
            }
            
            // The window is raised only while GUIManager reports its level as front.
            if ( GUIManager.instance.IsFront(m_Level) )
            {
                GUI.BringWindowToFront( _ID );
            }
	    }
    }
}
