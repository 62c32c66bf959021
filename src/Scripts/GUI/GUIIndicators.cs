/*
 * Draws the life, fury and boss-life bars as sprites cropped to a percentage. GUIGame's frames sit
 * under them, and the boss-life frame is shown and hidden together with its bar. Callers pass
 * whole percentages, and each setter recomputes the source rectangle, size and offset, then calls
 * Transform to apply them.
 */
using UnityEngine;

public class GUIIndicators : MonoBehaviour 
{
	public static GUIIndicators instance;
	
	GUIElement m_LifeIndicator;
	GUIElement m_FuryIndicator;
	GUIElement m_BossLifeIndicator;

    void Awake()
    {
        instance = this;
    }
	
	// Use this for initialization
	void Start () 
	{
		
	}
	
	void CreateElement(GUIBuilder _builder)
	{
		// Moves the builder to z = 1 before adding elements.
		Vector3	pos = _builder.transform.position;
		pos.z = 1;
		_builder.transform.position = pos;
		
		m_LifeIndicator = _builder.AddElement(1, gameObject, 143, 22, 94, 122, 0, 0);
		m_LifeIndicator.hidden = false;
		
		m_FuryIndicator = _builder.AddElement(1, gameObject, 27, 22, 94, 122, GUICamera.width - 94, 0);
		m_FuryIndicator.hidden = false;
		
		m_BossLifeIndicator = _builder.AddElement(1, gameObject, 11, 153, 243, 24, (GUICamera.width - 243)/2, 81);
		m_BossLifeIndicator.hidden = true;
	}

	/// <summary>
	/// Crops the life sprite vertically. For example, 25 gives val 0.25, a height of 30.5 and a
	/// shift of 91.5 applied to both the source start and the offset. Values outside 0 to 100 are
	/// not clamped.
	/// </summary>
	public void setLifePercent(int percent)
	{
		float val = percent/100.0f;

		// Set new position
		m_LifeIndicator.lowerLeftUV = new Vector2(143, 22 + 122 * (1 - val));
		m_LifeIndicator.uvDimensions = m_LifeIndicator.builder.PixelSpaceToUVSpace(94, (int)(122 * val));
        m_LifeIndicator.offset = new Vector2(0, 122 * (1 - val));
        m_LifeIndicator.SetSize(94, 122 * val);
		m_LifeIndicator.Transform();
	}
	
	public void setFuryPercent(int percent)
	{
		float val = percent/100.0f;

        m_FuryIndicator.lowerLeftUV = new Vector2(27, 22 + 122 * (1 - val));
        m_FuryIndicator.uvDimensions = m_FuryIndicator.builder.PixelSpaceToUVSpace(94, (int)(122 * val));
        m_FuryIndicator.SetSize(94, 122 * val);
        // Same vertical crop as life, with the offset kept at the right screen edge.
        m_FuryIndicator.offset = new Vector2(GUICamera.width - 94, 122 * (1 - val));
        m_FuryIndicator.Transform();
	}
	
	/// <summary>
	/// The boss bar is cropped in width only from a fixed source corner. For example, 50 gives a
	/// width of 121.5.
	/// </summary>
	public void setBossLifePercent(int percent)
	{		
		float val = percent/100.0f;

        m_BossLifeIndicator.lowerLeftUV = new Vector2(11, 153);
        m_BossLifeIndicator.uvDimensions = m_BossLifeIndicator.builder.PixelSpaceToUVSpace((int)(243 * val), 24);
        m_BossLifeIndicator.SetSize(243 * val, 24);
        m_BossLifeIndicator.Transform();
	}
	
	public void showBossLife()
	{
		m_BossLifeIndicator.hidden = false;
		GUIGame.instance.m_BossLife.hidden = false;
	}
	
	public void hideBossLife()
	{
		m_BossLifeIndicator.hidden = true;
		GUIGame.instance.m_BossLife.hidden = true;
	}

	// Update is called once per frame
	void Update () 
	{
		
	}
}
