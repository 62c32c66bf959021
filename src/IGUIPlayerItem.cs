/*
 * Contract for a player item: hit testing, description, lock state, purchase, and applying skin
 * and weapon IDs by reference.
 */
using UnityEngine;

public interface IGUIPlayerItem
{
	bool HitTest(Vector3 _point);
	string Descr { get; }
	bool Locked { get; }
	bool hasCode();
	void checkLocked();
	void updateCheck(int _skinID, int _weaponID);
	void Apply(ref int _skinID, ref int _weaponID, ArmoryDemonessa _player);
	void buyProcess();
}
