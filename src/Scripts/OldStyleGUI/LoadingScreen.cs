using UnityEngine;

public class LoadingScreen : MonoBehaviour 
{
	public static LoadingScreen instance;
	
	GUIElement m_loading;
	
	// Use this for initialization
	void Start () 
	{
		// Set in Start, so instance is still null during other scripts' Awake.
		instance = this;
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
	
	void CreateElement(GUIBuilder _builder)
	{
		// A single full 1024x768 sprite, shown at once.
		m_loading = _builder.AddElement(0, gameObject, 0, 0, 1024, 768);
		m_loading.hidden = false;
	}
	
	public void show(bool show)
	{
		m_loading.hidden = !show;
	}
}
