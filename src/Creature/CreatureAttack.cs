using UnityEngine;

/// <summary>
/// Read-only description of one combo step: animations, timeouts, break flag, hit animation, effect
/// and foot flag.
/// </summary>
public class UnitAttack {
	private string m_animName;
	private string m_animNameEnd;
	private bool m_breakAttack;
	private float m_timeout;
	private float m_timeoutEnd;
	private bool m_setEndPosition;
	private HitAnim m_hitAnim;
	private AttackEffect m_Effect;
	private bool m_isFootAttack;


	public UnitAttack(string animName, string animNameEnd, float timeout, float timeoutEnd, bool breakAttack, bool setEndPosition, AttackEffect effect, HitAnim hitAnim, bool isFootAttack) {
		m_animName = animName;
		m_breakAttack = breakAttack;
		m_animNameEnd = animNameEnd;
		m_timeout = timeout;
		m_timeoutEnd = timeoutEnd;
		m_setEndPosition = setEndPosition;
		m_hitAnim = hitAnim;
		m_Effect = effect;
		m_isFootAttack = isFootAttack;
	}
	
	public string getName() {
		return m_animName;
	}
	
	public string getNameEnd() {
		return m_animNameEnd;
	}
	
	public bool isBreakAttack() {
		return m_breakAttack;
	}
	
	public float getTimeout() {
		return m_timeout;
	}
	
	public float getTimeoutEnd() {
		return m_timeoutEnd;
	}
	
	public bool isSetEndPosition() {
		return m_setEndPosition;
	}
	
	public HitAnim getHitAnim() {
		return m_hitAnim;
	}
	
	public AttackEffect getEffect() {
		return m_Effect;
	}
	
	public bool isFootAttack() {
		return m_isFootAttack;
	}
}

/**
 * Класс описывает комбинацию атак
 */
public class UnitCombo {
	// если true - используется ваниш в конце анимации
	private bool m_enableEndAnim;
	
	// список атак, их анимаций и кнопок нажатия
	private System.Collections.Generic.List<UnitAttack> m_listAttack = new System.Collections.Generic.List<UnitAttack>();
	/// <summary>
	/// Kept parallel to m_listAttack: entry i is the button for attack i; addAttackAndButton is the
	/// only writer.
	/// </summary>
	private System.Collections.Generic.List<ComboButtons> m_listButtons = new System.Collections.Generic.List<ComboButtons>();
	

	public UnitCombo(UnitAttack attack, ComboButtons button) {
		addAttackAndButton(attack, button);
	}
	
	/// <summary>
	/// Проверка использования кнопки для удара в комбинации
	/// </summary>
	/// <returns>
	/// true - разрешен удар
	/// </returns>
	/// <param name='button'>
	/// Button.
	/// </param>
	public bool useButton(ComboButtons button, int index) {
		// An index past the end of the combo matches no button.
		if (m_listButtons.Count > index) {
			return m_listButtons[index] == button;
		} else {
			return false;
		}
	}
	
	/// <summary>
	/// Получение атаки по индексу
	/// </summary>
	/// <param name='indexHit'>
	/// индекс
	/// </param>
	public UnitAttack getAttack(int indexHit) {
		// No bounds check; indexHit must be below the number of attacks.
		return m_listAttack[indexHit];
	}
		
	/// <summary>
	/// Добавление в список новой атаки и кнопки
	/// </summary>
	/// <param name='attack'>
	/// Attack.
	/// </param>
	/// <param name='button'>
	/// Button.
	/// </param>
	public void addAttackAndButton(UnitAttack attack, ComboButtons button) {
		m_listAttack.Add(attack);
		m_listButtons.Add(button);
	}
	
	/// <summary>
	/// Получение таймаута для анимации атаки
	/// </summary>
	/// <param name='index'>
	/// Индекс.
	/// </param>
	public float getTimeout(int index) {
		// Cumulative: timeouts of attacks 0..index are summed, e.g. 0.4, 0.5, 0.3 give 0.9 for
		// index 1.
		float timeout = 0;
		for (int i=0; i<=index; i++) {
			timeout += m_listAttack[i].getTimeout();
		}
		return timeout;
	}
	
	/// <summary>
	/// Получение времени для ваниша в конце последней атаки
	/// </summary>
	/// <param name='index'>
	/// Индекс.
	/// </param>
	public float getTimeoutEnd(int index) {
		// Zero unless the end animation is enabled.
		float time = 0;
		if (m_enableEndAnim) {
			// время вывода оружия из комбо через анимацию
			time += m_listAttack[index].getTimeoutEnd();
		}
		return time;
	}
	
	/// <summary>
	/// Поиск индекса комбинации в списке удара по времени
	/// </summary>
	/// <returns>
	/// The index from time.
	/// </returns>
	/// <param name='time'>
	/// Время между нажатиями.
	/// </param>
	public int getIndex(float time) {
		// First attack whose cumulative timeout exceeds time: with 0.4, 0.5 and time 0.6, index 1.
		// Later times clamp to the last index; the constructor always adds one attack, so the
		// result is never negative.
		int index=0;
		float curTime = 0f;
		foreach(UnitAttack attack in m_listAttack) {
			curTime += attack.getTimeout();
			if (curTime>time) {
				return index;
			}
			index ++;
		}
		return m_listAttack.Count-1;
	}
	
	// if true used end anim
	public bool enableEndAnim {
		get { return m_enableEndAnim; }
		set { m_enableEndAnim = value; }
	}
}
