using UnityEngine;

// Игровая камера: следует за игроком, проигрывает свои клипы, тряска и замедление
[AddComponentMenu("Scripts/CameraControl")]
public class CameraControl : MonoBehaviour
{
	public static CameraControl instance;

	public Vector3 m_offset = new Vector3(0, 8, -8);	// положение относительно игрока
	public bool animRegime;								// камерой управляет клип

	ECameraEffect m_effect = ECameraEffect.None;
	float m_effectEnd;
	Transform m_actionPoint;

	void Awake()
	{
		instance = this;
	}

	public void animCamera(CameraAnim _anim)
	{
		AnimationState state = animation != null ? animation[_anim.ToString()] : null;
		if (state == null)
			return;

		animation.Play(state.name);
		animRegime = true;
		CancelInvoke("endAnimCamera");
		Invoke("endAnimCamera", state.length);
	}

	void endAnimCamera()
	{
		animRegime = false;
	}

	public void BeginQuakeEffect(float _seconds)
	{
		if (m_effect == ECameraEffect.ActionCam)
			return;

		m_effect = ECameraEffect.Quake;
		m_effectEnd = Time.time + _seconds;
	}

	public void BeginSlowMotion(Transform _point, float _seconds)
	{
		m_effect = ECameraEffect.ActionCam;
		m_actionPoint = _point;
		Time.timeScale = 0.5f;
		m_effectEnd = Time.time + _seconds;
	}

	void LateUpdate()
	{
		if (Player.instance == null)
			return;

		Vector3 target = Player.instance.Position;

		if (m_effect == ECameraEffect.ActionCam)
		{
			if (Time.time >= m_effectEnd)
			{
				m_effect = ECameraEffect.None;
				Time.timeScale = 1;
			}
			else if (m_actionPoint != null)
			{
				transform.position = m_actionPoint.position;
				return;
			}
		}

		if (animRegime)
			return;

		transform.position = target + m_offset;
		transform.LookAt(target);

		if (m_effect == ECameraEffect.Quake)
		{
			if (Time.time >= m_effectEnd)
				m_effect = ECameraEffect.None;
			else
				transform.position += new Vector3(Random.Range(-0.1f, 0.1f), Random.Range(-0.1f, 0.1f), 0);
		}
	}
}
