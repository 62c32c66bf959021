using UnityEngine;

public class StartGame : MonoBehaviour
{
	public GameObject[]		m_listLoading;
	public GameObject		m_gui;

	private bool			m_loadLevel = false;
	
	// Use this for initialization
	void Start()
	{
	}
	
	void Awake()
	{
		int selectorLoad = Random.Range(0, m_listLoading.Length);
		Utils.ActivateHierarchy(m_listLoading[selectorLoad], true);
	}
	
	// Update is called once per frame
	void Update()
	{
		// The first Update only sets the flag, so the chosen loading screen renders for a frame
		// before the level loads.
		if (!m_loadLevel)
		{
			m_loadLevel = true;				
		}
		else
		{
			Application.LoadLevel("level_bath");
		}
	}
}
