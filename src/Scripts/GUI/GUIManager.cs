/*
 * Tracks a stack of modal window levels so that only the top window gets input events, hands out
 * increasing ids, plays the click sound, and owns one shared loading-screen object.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using UnityEngine;

#endregion

#region Script Component

[AddComponentMenu("Scripts/Managers/GUIManager")]
public class GUIManager : MonoBehaviour
{
    public static GUIManager instance;
    public GUISkin m_Skin;

    /// <summary>
    /// Next level to hand out. It only ever increases, so levels stay unique.
    /// </summary>
    private int m_Level = 1;          // Макс уровень окна

    private List<int> m_Modals = new List<int>();

    private int m_UniqueId = 1000;

    void Awake()
    {
        instance = this;
    }

    public int UniqueId
    {
        // Increments before returning, so the first value read is 1001.
        get { return m_UniqueId += 1; }
    }

    private UnityEngine.Object m_Loading = null;

    public void PlayClickSound()
    {
        if (audio != null)
            audio.Play();
    }

    /// <summary>
    /// A window below the top modal still gets Repaint and Layout events, so it is drawn, but it is
    /// told to skip input events.
    /// </summary>
    public bool PrepareGUI(int _Level)
    {
        GUI.skin = m_Skin;

        if (IsHaveModal && m_Modals[m_Modals.Count - 1] != _Level &&
			Event.current.type != EventType.Repaint && Event.current.type != EventType.Layout)
            return false;

        return true;
    }

    public int PushModal()
    {
        m_Modals.Add(m_Level);

        // Returns the level it pushed and then increments the counter. Pass that value to PopModal
        // and IsFront.
        return m_Level++;
    }

    public void PopModal(int _Level)
    {
        // Removes the first matching entry, wherever it sits in the list.
        m_Modals.Remove(_Level);
    }

    public bool IsFront(int _Level)
    {
        return IsHaveModal && m_Modals[m_Modals.Count - 1] == _Level;
    }

    public bool IsHaveModal
    {
        get { return m_Modals.Count > 0; }
    }

    public void ShowLoadingScreen()
    {
        // Reuses the existing loading object. Once it is destroyed, Unity's overloaded null check
        // is true, so it is created again.
        if (m_Loading == null)
        {
            m_Loading = Instantiate(Resources.Load("Loading/Loading"));
        }
    }

    public void BlankLoadingScreen()
    {
        if (m_Loading == null)
        {
            m_Loading = Instantiate(Resources.Load("Loading/Loading"));
        }

        ((GameObject) m_Loading).GetComponent<MenuLoading>().SetToBlack();
    }
	
	public void HideLoadingScreen()
	{
		if (null != m_Loading)
		{
			DestroyImmediate(m_Loading);
		}
	}
}

#endregion
