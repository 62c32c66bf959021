using UnityEngine;

[AddComponentMenu("Menu/MenuLoading")]
public class MenuLoading : MonoBehaviour
{
    public Texture m_Texture;
    public Texture m_Black;

    void OnGUI()
    {
        GUI.depth = -10;
        GUI.DrawTexture( new Rect( 0, 0, Screen.width, Screen.height ), m_Texture, ScaleMode.ScaleToFit );
    }

    public void SetToBlack()
    {
        m_Texture = m_Black;
    }
}
