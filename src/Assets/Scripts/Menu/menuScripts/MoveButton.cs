using UnityEngine;

/// <summary>
/// Holds a texture reference set in the Inspector. Start and Update do nothing.
/// </summary>
public class MoveButton : MonoBehaviour {

	public GUITexture m_Texture;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
