using UnityEngine;
using System.Collections.Generic;

// Затемнение экрана: от start до end секунд после startFade
public class FadeData
{
	public float m_start;
	public float m_end;
	public bool m_toBlack;

	public FadeData(float _start, float _end, bool _toBlack)
	{
		m_start = _start;
		m_end = _end;
		m_toBlack = _toBlack;
	}
}

public class FadeScene : MonoBehaviour
{
	public Texture m_Texture;

	List<FadeData> m_listFade = new List<FadeData>();
	float m_startTime;
	float m_alpha;

	public void addFadeData(FadeData _data)
	{
		m_listFade.Add(_data);
	}

	public void startFade()
	{
		m_startTime = Time.time;
	}

	void Update()
	{
		float time = Time.time - m_startTime;

		for (int i = 0; i < m_listFade.Count; i++)
		{
			FadeData data = m_listFade[i];
			if (time < data.m_start)
				continue;

			float phase = Mathf.Clamp01((time - data.m_start) / Mathf.Max(data.m_end - data.m_start, 0.0001f));
			m_alpha = data.m_toBlack ? phase : 1 - phase;

			if (phase >= 1)
			{
				m_listFade.RemoveAt(i);
				i--;
			}
		}
	}

	void OnGUI()
	{
		if (m_alpha <= 0)
			return;

		GUI.color = new Color(1, 1, 1, m_alpha);
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), m_Texture, ScaleMode.StretchToFill);
	}
}
