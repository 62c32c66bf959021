using UnityEngine;

// Бонусы, выпадающие из убитых: жизнь и ярость
public class BonusesSystem
{
	public static int BONUS_VALUE = 25;

	public void addBonus(BonusType _type, Vector3 _position, Quaternion _rotation)
	{
		if (_type == BonusType.RANDOM)
			_type = Random.value < 0.5f ? BonusType.LIFE : BonusType.RAGE;

		GameObject bonus = new GameObject("Bonus " + _type);
		bonus.transform.position = _position;
		bonus.transform.rotation = _rotation;
		bonus.AddComponent<Bonus>().m_type = _type;
		bonus.transform.parent = RoundManager.instance.m_gameLevel.transform;
	}
}

// Бонус на земле: подбирается, когда игрок наступает на него
public class Bonus : MonoBehaviour
{
	public BonusType m_type;

	void Update()
	{
		Player player = Player.instance;
		if (player == null || player.getState() == MobileState.DEATH || !player.Controller.bounds.Contains(transform.position))
			return;

		if (m_type == BonusType.LIFE)
		{
			player.Hp = Mathf.Min(player.Hp + BonusesSystem.BONUS_VALUE, 100);
			GameManager.instance.Stats.OnHPCollect();
		}
		else
		{
			player.furyValue += BonusesSystem.BONUS_VALUE;
			GameManager.instance.Stats.OnFuryCollect();
		}

		player.m_soundSystem.PlayBonus();
		Destroy(gameObject);
	}
}
