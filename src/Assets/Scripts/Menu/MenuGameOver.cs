/*
 * Game-over screen that stops all music on start, covers the screen with a repeated tile plus a
 * scaled-to-fit picture, and opens the end-game window on a left-button release unless a modal
 * window is already open.
 */
using UnityEngine;

[AddComponentMenu("Menu/MenuGameOver")]
public class MenuGameOver : MonoBehaviour
{
    public Texture m_Texture;
    public Texture m_Tile;

    // Use this for initialization
    void Start()
    {
        SoundManager.instance.StopAllMusic();
    }

    void OnGUI()
    {
        GUIWrapper.setupScreenMatrix();

        // Texture coordinates of screenWidth / tile width repeat the tile; for example, a
        // 1024-wide screen over a 256-wide tile repeats it four times.
        GUI.DrawTextureWithTexCoords( new Rect( 0, 0, GUIWrapper.screenWidth, GUIWrapper.screenHeight ), m_Tile, 
                                      new Rect( 0, 0, GUIWrapper.screenWidth / m_Tile.width, GUIWrapper.screenHeight / m_Tile.height ), false );
        GUI.DrawTexture( new Rect( 0, 0, GUIWrapper.screenWidth, GUIWrapper.screenHeight ), m_Texture, ScaleMode.ScaleToFit );

        GUIWrapper.resetScreenMatrix();
    }

    // Update is called once per frame
    void Update()
    {
        if ( Input.GetMouseButtonUp( 0 ) && !GUIManager.instance.IsHaveModal )
        {
            GUIWindow.EndGame.Instantiate();
        }   
    }
}
