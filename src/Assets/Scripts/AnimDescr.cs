/*
 * Holds one unit's animation clip names and playback speeds. Init applies them to a Unity
 * Animation, and initEvents builds per-attack timing tables from AnimEventConfig. Idle and walk
 * clips loop on layer 0. Attack, hit and ready clips go on layer 1, so they take precedence over
 * the base motion while they play.
 */
using UnityEngine;
using System.Collections.Generic;

// ********************************************************
// Класс описывает поведение одного юнита в целом
// Оживляяжь/Атка/Ходьба/скорость - и т.п. 
[System.Serializable()]
public class AnimDescr
{
	public		string						IdleName;	
	public		string						ReadyName;

	public	 	float						IdleSpeed = 1.0f;
	/// <summary>
	/// Walk, attack and hit are parallel name and speed arrays: entry i of a speeds array applies
	/// to entry i of its names array, so the two must keep the same length. The constructor fills
	/// only slot 0.
	/// </summary>
	public		string[]					WalkNames = new string[1];
	public		float[]						WalkSpeeds = new float[1];
	public 		string[]					AttackNames = new string[1];
	public		float[]						AttackSpeeds = new float[1];
	public 		float 						ReadySpeed = 1.0f;
	public 		string[]					HitNames = new string[1];
	public		float[]						HitSpeeds = new float[1];
		
	/// <summary>
	/// Keyed by attack clip name and filled by initEvents, one table with effect windows and one
	/// with hit windows. A value may be null for a name that AnimEventConfig has no branch for.
	/// </summary>
	public		Dictionary<string, EventEx> dicAnimEvent = new Dictionary<string, EventEx>(5);
	public		Dictionary<string, EventEx> dicAnimEventHit = new Dictionary<string, EventEx>(5);
	
	// ***********************************************
	public AnimDescr(string _IdleName, float _IdleSpeed, 
					string _WalkName, float _WalkSpeed, 
					string _FireName, float _FireSpeed, 
					string _ReadyName, float _ReadySpeed,
					string _HitName, float _HitSpeed)
	{
		IdleName = _IdleName;
		IdleSpeed = _IdleSpeed;	
		WalkNames[0] = _WalkName;
		WalkSpeeds[0] = _WalkSpeed;
		AttackNames[0] = _FireName;
		AttackSpeeds[0] = _FireSpeed;
		ReadyName = _ReadyName;
		ReadySpeed = _ReadySpeed;
		HitNames[0] = _HitName;
		HitSpeeds[0] = _HitSpeed;		
	}
	
	// ***********************************************	
	// Инициализация анимированного визуального представления юнита
	public void Init(Animation _animation)
	{
		AnimationState State;
				
		// A clip name missing from the Animation gives a null state and is skipped, so a
		// descriptor may list clips that the model lacks.
		State = _animation[IdleName];
		if(null != State)
		{
			State.layer = 0;
			State.wrapMode = WrapMode.Loop;
			State. speed = IdleSpeed;
		}
		
		for(int i=0; i<WalkNames.Length; i++)
		{
			State = _animation[WalkNames[i]];
			if(null != State)
			{
				State.layer = 0;
				State.wrapMode = WrapMode.Loop;
				State. speed = WalkSpeeds[i];
			}
		}
		
		for(int i=0; i<AttackNames.Length; i++)
		{
			State = _animation[AttackNames[i]];
			if(null != State)
			{
				// Layer 1 outranks layer 0 in Unity's blending, and WrapMode.Once stops the attack
				// after a single pass.
				State.layer = 1;
				State.wrapMode = WrapMode.Once;
				State. speed = AttackSpeeds[i];
			}		
		}
		
		for(int i=0; i<HitNames.Length; i++)
		{
			State = _animation[HitNames[i]];
			if(null != State)
			{
				State.layer = 1;
				State.wrapMode = WrapMode.Once;
				State. speed = HitSpeeds[i];
			}		
		}
		
		State = _animation[ReadyName];
		if(null != State)
		{
			State.layer = 1;
			// ClampForever holds the ready pose on its last frame until another clip replaces it.
			State.wrapMode = WrapMode.ClampForever;
			State. speed = ReadySpeed;
		}	 
	}
	
	// ***********************************************
	// Инициализация структур описывающих атакующие имеведения юнитов => расчеты сдедаются по типу анимационных эффектов
	public 	void	initEvents(MobileType type, int regime)
	{
		// Clearing first lets initEvents run more than once without keys left from an earlier
		// call. Dictionary.Add still throws on a repeated attack name, so AttackNames must hold
		// distinct names.
		dicAnimEvent.Clear();
		dicAnimEventHit.Clear();
		
		foreach(string attackName in AttackNames)
		{		
			dicAnimEvent.Add(attackName, AnimEventConfig.getEffectEvent(type, attackName, regime));			
		}
		
		foreach(string attackName in AttackNames)
		{
			dicAnimEventHit.Add(attackName, AnimEventConfig.getHitEvent(type, attackName, regime));
		}		
	}
}
