/*
 * Shows a "New Wave Incoming" banner. ShowNewWaveMessage only restarts a timer; OnGUI works out
 * the time since then and, for 3.5 s, draws the label in GUIWrapper's scaled screen space. The
 * label slides up from the bottom edge, shakes in place, then slides back down.
 */
using UnityEngine;

public class Message {
	public Message() {
	}
}
	
public class MessageSystem : MonoBehaviour {
	public static MessageSystem instance;
	
	// Выбиваемые предметы
	private GUIElement m_NewWeapon;
	private GUIElement m_NewOutfit;

	// Таймаут мигания для нового оружия и костюма
	private float m_FlickeringTimeout = 10;
	private float m_FlickeringStartTime;
	
	// Таймаут вывода отладочной информации
	private float m_MessageTimeout = 3.5f;
	private float m_MessageStartTime;

	public Font MessageFont;
	private GUIStyle m_MessageStyle;
	
	private void Awake() {
		instance = this;
	}
	
	void Start () {
		// Setting the start one timeout in the past keeps the banner hidden until the first
		// ShowNewWaveMessage.
		m_MessageStartTime = Time.realtimeSinceStartup - m_MessageTimeout;
	}
	
	private void CreateElement ( GUIBuilder _builder ) {
	}
	
	public void ShowNewWeapon(bool show) {
	}
	
	public void ShowNewOutfit(bool show) {
	}
	
	public void ShowNewWaveMessage() {
		m_MessageStartTime = Time.realtimeSinceStartup;
	}
	
	private void OnGUI() {
		GUIWrapper.setupScreenMatrix();
		
		// Генерируем тут, т.к. camera.aspect ставится не позже Start/Awake
		if (m_MessageStyle == null) {
			m_MessageStyle = new GUIStyle(GUI.skin.label);
			m_MessageStyle.font = MessageFont;
			m_MessageStyle.alignment = TextAnchor.UpperCenter;
		}
		
		// Время с начала показа сообщения
		float dt = Time.realtimeSinceStartup - m_MessageStartTime;
		
		float inAnimationDuration = 0.2f;
		// The resting line is 108 units above the bottom of the virtual screen, and the 624-wide
		// label is centred horizontally.
		float messageBaseline = GUIWrapper.screenHeight - 108;
	
		// По умолчанию, не видна
		float labelY = messageBaseline;
		float labelX = (GUIWrapper.screenWidth - 624) * 0.5f;
		
		if(dt < m_MessageTimeout) {
			// The phase runs from 0 to 1; the first 20% slides in and the last 20% slides out. For
			// example, dt = 0.35 s gives phase 0.1, so the label is halfway: baseline + 108 × 0.5.
			float phase = dt / m_MessageTimeout;
			
			// Слайдинг вниз
			if(phase < inAnimationDuration) {
				labelY = messageBaseline + (GUIWrapper.screenHeight - messageBaseline) * (1 - phase / inAnimationDuration);
			}
			// Слайдинг вверх
			else if(phase > 1 - inAnimationDuration) {
				labelY = GUIWrapper.screenHeight - (GUIWrapper.screenHeight - messageBaseline) * (1 - phase) / inAnimationDuration;
			}
			// Постоянное колебание
			else {
				// Between the slides, the label is moved by a random 0 to 3 units on each axis
				// every frame.
				labelY += Random.value * 3f;
				labelX += Random.value * 3f;	
			}
			
			GUI.contentColor = new Color(156/255f, 0, 0);
			Utils.DrawOutline(new Rect(labelX, labelY, 624, 100), "New Wave Incoming", m_MessageStyle, Color.black, Color.white);	
		}
				
		// Resets the matrix so that other OnGUI drawing is not affected by this scaling.
		GUIWrapper.resetScreenMatrix();
	}
}
