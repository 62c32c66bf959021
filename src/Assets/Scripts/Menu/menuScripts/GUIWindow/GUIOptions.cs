/*
 * Modal options window with sliders for sound-effect and music volume. Each GUI pass reads
 * SoundManager's volume properties and writes the slider's value straight back to them, with no
 * separate apply step. The close button destroys the window, and OnDisable then releases the modal
 * level pushed in OnEnable.
 */
using UnityEngine;

namespace GUIWindow
{
    [AddComponentMenu("GUI/Windows/Options")]
    public class Options : MonoBehaviour
    {
        int m_UniqueId;
        int m_Level;

        public static Options Instantiate()
        {
            return Utils.CreateGameObject<Options>( null, "OptionsWindow" );
        }	

        // Use this for initialization
        void Start()
        {
            // Read in Start, after OnEnable has already pushed the modal level.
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
            // PrepareGUI decides whether this level draws in the current pass; when it returns
            // false, the window is skipped.
            if ( !GUIManager.instance.PrepareGUI( m_Level ) )
                return;

            GUIWrapper.setupScreenMatrix();

            GUIStyle windowStyle = GUI.skin.GetStyle( "window_back" );
            if ( windowStyle != null )
            {
                // The window is centred on the screen, and the background texture's size is used
                // as the window size.
                GUI.Window(m_UniqueId, new Rect( ( GUIWrapper.screenWidth - windowStyle.normal.background.width ) / 2, 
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
            GUIStyle windowStyle = GUI.skin.GetStyle( "window_back" );
            GUIStyle labelStyle = new GUIStyle( GUI.skin.label );
            labelStyle.font = GUI.skin.GetStyle("TrajanPro-Bold 60").font;
            labelStyle.alignment = TextAnchor.UpperCenter;
            labelStyle.normal.textColor = Color.black;

            GUI.Label( new Rect( 0, 70, windowStyle.normal.background.width, 120 ), "Sfx", labelStyle );
            // Both sliders run from 0 to 1 and share the same thumb style.
            SoundManager.instance.SoundVol = GUI.HorizontalSlider( new Rect( 100, 150, windowStyle.normal.background.width - 200, 150 ), 
                                                                   SoundManager.instance.SoundVol, 0.0f, 1.0f, GUI.skin.horizontalSlider, (GUIStyle)"sound_slider_thumb" );
            GUI.Label( new Rect( 0, 290, windowStyle.normal.background.width, 120 ), "Music", labelStyle );
            SoundManager.instance.MusicVol = GUI.HorizontalSlider( new Rect( 100, 370, windowStyle.normal.background.width - 200, 150 ), 
                                                                   SoundManager.instance.MusicVol, 0.0f, 1.0f, GUI.skin.horizontalSlider, (GUIStyle)"sound_slider_thumb" );

            // The close button's x is the background width minus 100, which is 500 for a 600-wide
            // background.
            if ( GUI.Button( Utils.StyleToRect( windowStyle.normal.background.width - 100, 15, "button_close" ), GUIContent.none, (GUIStyle)"button_close" ) )
            {
                Destroy( gameObject );
            }
	
	        // The window is raised only while GUIManager reports its level as front.
	        if ( GUIManager.instance.IsFront(m_Level) )
                GUI.BringWindowToFront( _ID );	
	    }
    }
}
