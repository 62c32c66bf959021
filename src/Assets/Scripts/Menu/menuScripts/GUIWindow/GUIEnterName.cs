/*
 * Modal window that asks for a player name and hands it to a caller-supplied callback. Instantiate
 * builds the object and stores the success and cancel callbacks. Start fills the field from the
 * saved player name, or the device name when none is saved, cut to 20 characters. OK saves the
 * name to PlayerPrefs, calls the success callback and destroys the window; cancel calls the cancel
 * callback and destroys it.
 */
using UnityEngine;
using System;

namespace GUIWindow
{
    [AddComponentMenu("GUI/Windows/EnterName")]
    public class EnterName : MonoBehaviour
    {
        int m_UniqueId;
        int m_Level;

        /// <summary>
        /// Either callback may be null; each is checked before it is called.
        /// </summary>
        Action<string> m_Success;
        Action m_Cancel;

        string m_Name = string.Empty;

        public static EnterName Instantiate(Action<string> _Success, Action _Cancel)
        {
            EnterName Result = Utils.CreateGameObject<EnterName>(null, "EnterName");

            Result.m_Success = _Success;
            Result.m_Cancel = _Cancel;

            return Result;
        }

        // Use this for initialization
        void Start()
        {
            m_UniqueId = GUIManager.instance.UniqueId;
            
            m_Name = PlayerPrefs.GetString( "PlayerName", SystemInfo.deviceName );
            // This is the same 20-character limit as the text field: a 25-character device name
            // keeps its first 20 characters.
            if( m_Name.Length > 20 )
            {
                m_Name = m_Name.Substring( 0, 20 );
            }
                
        }

        void OnEnable()
        {
            // The level pushed here is popped in OnDisable, which also runs when Destroy removes
            // the window.
            m_Level = GUIManager.instance.PushModal();
        }

        void OnDisable()
        {
            GUIManager.instance.PopModal(m_Level);
        }

        void OnGUI()
        {
            if (!GUIManager.instance.PrepareGUI(m_Level))
                return;

            GUIWrapper.setupScreenMatrix();
            
            GUIStyle windowStyle = GUI.skin.GetStyle( "window_back" );
            if ( windowStyle != null )
            {
                GUI.Window(m_UniqueId, new Rect( ( GUIWrapper.screenWidth - windowStyle.normal.background.width ) / 2, 
                                                 ( GUIWrapper.screenHeight - windowStyle.normal.background.height ) / 2, 
                                                 windowStyle.normal.background.width, windowStyle.normal.background.height ),
                            OnWindow, 
                            GUIContent.none, 
                            windowStyle);
            }

            GUIWrapper.resetScreenMatrix();
        }

        void OnWindow(int _ID)
        {
            GUIStyle windowStyle = GUI.skin.GetStyle( "window_back" );
            GUIStyle labelStyle = GUI.skin.GetStyle( "edit_name_label" );

            GUI.Label( new Rect( 0, 70, windowStyle.normal.background.width, 120 ), "Enter Name", labelStyle );

            GUIStyle textStyle = new GUIStyle( labelStyle );
            textStyle.alignment = TextAnchor.LowerCenter;
            textStyle.wordWrap = false;

            string Value = GUI.TextField( new Rect( 100, 200, windowStyle.normal.background.width - 200, 150 ), m_Name, textStyle );
            // An edit that would make the text longer than 20 characters is dropped, and the field
            // keeps its previous value.
            if ( Value.Length <= 20 )
            {
                m_Name = Value;
            }

            if ( GUI.Button( Utils.StyleToRect( windowStyle.normal.background.width / 2 - 10 - 158, 400, "cancel_button" ), GUIContent.none, (GUIStyle)"cancel_button" ) )
            {
                if ( m_Cancel != null )
                    m_Cancel();

                Destroy( gameObject );
            }

            // The OK button is not drawn while the name is empty, so an empty name can never be
            // confirmed.
            if ( !string.IsNullOrEmpty( m_Name )  )
            {
                if ( GUI.Button( Utils.StyleToRect( windowStyle.normal.background.width / 2 + 10, 400, "ok_button" ), GUIContent.none, (GUIStyle)"ok_button" ) )
                {
                    // The name is saved before the callback so the next prompt starts with it.
                    PlayerPrefs.SetString( "PlayerName", m_Name );

                    if ( m_Success != null )
                      m_Success(m_Name);
          
                    Destroy( gameObject );
                }
            }
	
	        if ( GUIManager.instance.IsFront(m_Level) )
                GUI.BringWindowToFront( _ID );	
        }
    }
}
