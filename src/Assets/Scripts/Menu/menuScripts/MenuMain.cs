/*
 * Main-menu input handling; Update ignores input while any modal window is open. A press selects
 * the element under the pointer, which stays visible only while the pointer is over it. On
 * release, the action runs only if the pointer is still on the element, and the element is hidden
 * again. Quit and the leaderboard area act at once on press. CreateElement shifts the layout by
 * halfWidth − 512 to centre it.
 */
using UnityEngine;

[AddComponentMenu("Menu/MainMenu")]
public class MainMenu : MonoBehaviour
{
    GUIElement m_Play, m_Armory, m_Options, m_Help, m_MoreGames, m_Quit;
    /// <summary>
    /// This is the element pressed on the last mouse-down, or null when no press is being tracked.
    /// </summary>
    GUIElement m_Current;

	Rect m_Leaderboard;

    // Update is called once per frame
    void Update()
    {
        if ( GUIManager.instance.IsHaveModal )
            return;

        // The mouse position is converted to GUI-camera world coordinates so it can be tested
        // against the elements and the leaderboard rectangle.
        Vector2 Pos = GUICamera.instance.camera.ScreenToWorldPoint(Input.mousePosition);

        if ( Input.GetMouseButtonDown(0) )
        {
            if ( m_Play.hitTest( Pos ) )
            {
                m_Current = m_Play;
            }
            else if ( m_Armory.hitTest( Pos ) )
            {
                m_Current = m_Armory;
            }
            else if ( m_Options.hitTest( Pos ) )
            {
                m_Current = m_Options;
            }
            else if ( m_Help.hitTest( Pos ) )
            {
                m_Current = m_Help;
            }
            else if ( m_Quit.hitTest( Pos ) )
            {
                Application.Quit();
            }

			else if( m_Leaderboard.Contains( Pos ) )
			{
				GUIManager.instance.PlayClickSound();
				Application.LoadLevel("MenuScores");
			}
        }

        if ( Input.GetMouseButton(0) && m_Current != null )
       	{
            // The held element is visible only while the pointer is over it, so dragging off hides
            // it again.
            m_Current.hidden = !m_Current.hitTest( Pos );
        }

        if ( Input.GetMouseButtonUp(0) && m_Current != null )
        {
            if(m_Current.hitTest( Pos ))
            {
                if ( m_Current == m_Play )
                {
                    GUIManager.instance.PlayClickSound();

                    // With a save, the Play window asks whether to continue; without one, a new
                    // game starts directly.
                    if ( SaveLoad.HaveSave )
                    {
                        GUIWindow.Play.Instantiate();
                    }
                    else
                    {
                        GameManager.instance.startNewGame();
                    }
                }
                else if ( m_Current == m_Armory )
                {
                    GUIManager.instance.PlayClickSound();
                    Application.LoadLevel("MenuArmory");
                }
                else if ( m_Current == m_Options )
                {
                    GUIManager.instance.PlayClickSound();
                    GUIWindow.Options.Instantiate();
                }
                else if ( m_Current == m_Help )
                {
                    GUIManager.instance.PlayClickSound();
                    Application.LoadLevel("HelpMenu");
                }
            }

            // The element is hidden and cleared on every release, whether or not an action ran.
            m_Current.hidden = true;
            m_Current = null;
        }
    }

    void CreateElement( GUIBuilder _builder )
    {
        // For example, halfWidth 640 gives centerShift 128, so Play sits at x 702 + 128 = 830.
        int centerShift = Mathf.FloorToInt(GUICamera.halfWidth) - 512;
        _builder.AddElement( 1, gameObject, 0, 0, 1536, 768, Mathf.FloorToInt(GUICamera.halfWidth) - 768, 0 );
        m_Play = _builder.AddElement( 0, gameObject, 0, 1544, 231, 143, 702 + centerShift, 59 );
       
        m_Play.hidden = true;
        m_Armory = _builder.AddElement( 0, gameObject, 237, 1539, 313, 141, 653 + centerShift, 167 );
        m_Armory.hidden = true;
        m_Options = _builder.AddElement( 0, gameObject, 554, 1539, 275, 115, 669 + centerShift, 279 );
        m_Options.hidden = true;
        m_Help = _builder.AddElement( 0, gameObject, 841, 1546, 182, 136, 720 + centerShift, 385 );
        m_Help.hidden = true;
        m_Quit = _builder.AddElement( 0, gameObject, 1028, 1695, 183, 103, 710 + centerShift, 510 );


		m_Leaderboard = new Rect( 418 + centerShift, 454, 174, 294 );
    }
}
