/*
 * Help screen that loads its picture from Resources in Start, draws it scaled to fit, and returns
 * to the main menu when any point of the screen is clicked.
 */
using UnityEngine;

[AddComponentMenu("Menu/MenuHelp")]
public class MenuHelp : MonoBehaviour
{
    Texture m_Texture;

	void OnGUI ()
    {
        GUI.DrawTexture( new Rect( 0, 0, Screen.width, Screen.height ), m_Texture, ScaleMode.ScaleToFit );

        if ( GUI.Button( new Rect( 0, 0, Screen.width, Screen.height ), GUIContent.none, GUIStyle.none ) )
        {
            GameManager.instance.startMainMenu();
        }
	}
	
	// Use this for initialization
	void Start ()
    {
        m_Texture = (Texture)Resources.Load("Materials/Menu/helpmenu");
	}
}
