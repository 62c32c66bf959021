/*
 * Hard-coded lookup of timing windows for attack clips, used by AnimDescr.initEvents.
 * getEffectEvent and getHitEvent first branch on MobileType, then compare the clip name against
 * fixed strings. Each match returns a new EventEx whose window bounds are frame counts multiplied
 * by Utils.AnimTimeFrame. getHitEvent also branches on regime for creatures. Any type, name or
 * regime with no matching branch yields null, which initEvents stores unchanged.
 */
using UnityEngine;


public class AnimEventConfig
{
	public AnimEventConfig()
	{
	}
	
	/// <summary>
	/// Returns the effect window for a clip. For example, Player with "attack0" gives one window
	/// from 8*Utils.AnimTimeFrame to 15*Utils.AnimTimeFrame. A new EventEx is built on every call,
	/// so no two callers share a result object.
	/// </summary>
	public	static	EventEx getEffectEvent(MobileType type, string attackName, int regime)
	{
		// String == is ordinal and case-sensitive, so these literals must match the names in
		// AnimDescr.AttackNames exactly, or the lookup returns null.
		switch(type)
		{
			case MobileType.Player:
				// регим работы для меча.				
				if (attackName == "attack0")
				{
					EventEx evt = new EventEx();
					
					evt.addAnimEvent(new AnimEvent(8*Utils.AnimTimeFrame, 15*Utils.AnimTimeFrame));
					
					return evt;					
				}
				if (attackName == "attack0_1")
				{
					EventEx evt = new EventEx();
					
					evt.addAnimEvent(new AnimEvent(5*Utils.AnimTimeFrame, 10*Utils.AnimTimeFrame));
					
					return evt;					
				}
				if (attackName == "attack0_1_2")
				{
					EventEx evt = new EventEx();
					
					evt.addAnimEvent(new AnimEvent(14*Utils.AnimTimeFrame, 22*Utils.AnimTimeFrame));
					
					return evt;					
				}
				if (attackName == "attack3")
				{
					EventEx evt = new EventEx();
					
					evt.addAnimEvent(new AnimEvent(8*Utils.AnimTimeFrame, 13*Utils.AnimTimeFrame));
					
					return evt;					
				}
				if (attackName == "attack3_4_5")
				{
					EventEx evt = new EventEx();
					
					evt.addAnimEvent(new AnimEvent(22*Utils.AnimTimeFrame, 32*Utils.AnimTimeFrame));
					
					return evt;					
				}
				if (attackName == "attack6")
				{
					EventEx evt = new EventEx();
					
					evt.addAnimEvent(new AnimEvent(8*Utils.AnimTimeFrame, 14*Utils.AnimTimeFrame));
					
					return evt;					
				}
				if (attackName == "attack6_7_8")
				{
					EventEx evt = new EventEx();
					
					evt.addAnimEvent(new AnimEvent(14*Utils.AnimTimeFrame, 20*Utils.AnimTimeFrame));
					
					return evt;					
				}			
				if (attackName == "attack9")
				{
					EventEx evt = new EventEx();
					
					evt.addAnimEvent(new AnimEvent(9*Utils.AnimTimeFrame, 11*Utils.AnimTimeFrame));
					
					return evt;					
				}
				if (attackName == "attack9_10")
				{
					EventEx evt = new EventEx();
					
					evt.addAnimEvent(new AnimEvent(13*Utils.AnimTimeFrame, 16*Utils.AnimTimeFrame));
					
					return evt;					
				}
				if (attackName == "attack9_10_11")
				{
					EventEx evt = new EventEx();
					
					evt.addAnimEvent(new AnimEvent(19*Utils.AnimTimeFrame, 23*Utils.AnimTimeFrame));
					
					return evt;					
				}
				
				if (attackName == "attack_fury")
				{
					EventEx evt = new EventEx();
					
					evt.addAnimEvent(new AnimEvent(55*Utils.AnimTimeFrame, 67*Utils.AnimTimeFrame));
					
					return evt;					
				}
				// A Player name with no branch leaves the switch here and reaches the final return
				// null.
				break;
			case MobileType.Creature:
				if (attackName == "mage_attack")
				{
					EventEx evt = new EventEx();
					
					// This window starts at frame 0 and ends at frame 75, so it covers the clip
					// from its first frame.
					evt.addAnimEvent(new AnimEvent(0*Utils.AnimTimeFrame, 75*Utils.AnimTimeFrame));
					
					return evt;					
				}
				break;
			// Any type other than Player and Creature returns null at once.
			default: 
				return null;
		}	
		return null;
	}
	
	/// <summary>
	/// Returns the hit window for a clip, in the same frames-times-Utils.AnimTimeFrame form as
	/// getEffectEvent. The Player list here also has attack3_4 and attack6_7, which getEffectEvent
	/// has no branch for. Those names get a hit window but a null effect entry.
	/// </summary>
	public	static EventEx getHitEvent(MobileType type, string attackName, int regime)
	{
		switch(type)
		{
			case MobileType.Player:
				if (attackName == "attack0")
				{
					EventEx evt = new EventEx();
					
					evt.addAnimEvent(new AnimEvent(5*Utils.AnimTimeFrame, 15*Utils.AnimTimeFrame));
					
					return evt;					
				}
				
				if (attackName == "attack0_1")
				{
					EventEx evt = new EventEx();
					
					evt.addAnimEvent(new AnimEvent(3*Utils.AnimTimeFrame, 8*Utils.AnimTimeFrame));
					
					return evt;					
				}
				if (attackName == "attack0_1_2")
				{
					EventEx evt = new EventEx();					
					
					evt.addAnimEvent(new AnimEvent(13*Utils.AnimTimeFrame, 18*Utils.AnimTimeFrame));
					
					return evt;					
				}
				if (attackName == "attack3")
				{
					EventEx evt = new EventEx();					
					
					evt.addAnimEvent(new AnimEvent(5*Utils.AnimTimeFrame, 15*Utils.AnimTimeFrame));
					
					return evt;					
				}
				if (attackName == "attack3_4")
				{
					EventEx evt = new EventEx();					
					
					evt.addAnimEvent(new AnimEvent(15*Utils.AnimTimeFrame, 23*Utils.AnimTimeFrame));
					
					return evt;					
				}
				if (attackName == "attack3_4_5")
				{
					EventEx evt = new EventEx();					
					
					evt.addAnimEvent(new AnimEvent(20*Utils.AnimTimeFrame, 27*Utils.AnimTimeFrame));
					
					return evt;					
				}
				if (attackName == "attack6")
				{
					EventEx evt = new EventEx();					
					
					evt.addAnimEvent(new AnimEvent(6*Utils.AnimTimeFrame, 12*Utils.AnimTimeFrame));
					
					return evt;					
				}
				if (attackName == "attack6_7")
				{
					EventEx evt = new EventEx();					
					
					evt.addAnimEvent(new AnimEvent(5*Utils.AnimTimeFrame, 9*Utils.AnimTimeFrame));
					
					return evt;					
				}
				if (attackName == "attack6_7_8")
				{
					EventEx evt = new EventEx();					
					
					evt.addAnimEvent(new AnimEvent(13*Utils.AnimTimeFrame, 17*Utils.AnimTimeFrame));
					
					return evt;					
				}				
				if (attackName == "attack9")
				{
					EventEx evt = new EventEx();					
					
					evt.addAnimEvent(new AnimEvent(8*Utils.AnimTimeFrame, 12*Utils.AnimTimeFrame));
					
					return evt;					
				}
				if (attackName == "attack9_10")
				{
					EventEx evt = new EventEx();					
					
					evt.addAnimEvent(new AnimEvent(9*Utils.AnimTimeFrame, 16*Utils.AnimTimeFrame));
					
					return evt;					
				}
				if (attackName == "attack9_10_11")
				{
					EventEx evt = new EventEx();					
					
					evt.addAnimEvent(new AnimEvent(19*Utils.AnimTimeFrame, 23*Utils.AnimTimeFrame));
					
					return evt;					
				}
				if (attackName == "attack_fury")
				{
					EventEx evt = new EventEx();					
					
					// A window can be just one frame wide, as here from frame 62 to frame 63.
					evt.addAnimEvent(new AnimEvent(62*Utils.AnimTimeFrame, 63*Utils.AnimTimeFrame));
					
					return evt;					
				}
				break;
			case MobileType.Creature:
				// For creatures the regime picks the name set. Regime 0 checks the names in this
				// block, regime 1 checks the th_attack names, and any other regime returns null.
				if (regime == 0) // пауки
				{
					if (attackName == "attack0")
					{
						EventEx evt = new EventEx();					
							
						evt.addAnimEvent(new AnimEvent(20*Utils.AnimTimeFrame, 23*Utils.AnimTimeFrame));
						
						return evt;					
					}
					if (attackName == "attack1")
					{
						EventEx evt = new EventEx();					
							
						evt.addAnimEvent(new AnimEvent(18*Utils.AnimTimeFrame, 22*Utils.AnimTimeFrame));
						
						return evt;					
					}
					if (attackName == "attack2")
					{
						EventEx evt = new EventEx();					
							
						evt.addAnimEvent(new AnimEvent(14*Utils.AnimTimeFrame, 18*Utils.AnimTimeFrame));
						
						return evt;					
					}
					
					if (attackName == "gun_attack0")
					{
						EventEx evt = new EventEx();					
							
						evt.addAnimEvent(new AnimEvent(8*Utils.AnimTimeFrame, 9*Utils.AnimTimeFrame));
						
						return evt;					
					}
					if (attackName == "gun_attack1")
					{
						EventEx evt = new EventEx();					
							
						evt.addAnimEvent(new AnimEvent(6*Utils.AnimTimeFrame, 7*Utils.AnimTimeFrame));
						
						return evt;					
					}
					if (attackName == "knight_attack")
					{
						EventEx evt = new EventEx();					
							
						// Two windows in one EventEx, here frames 14 to 35 and 69 to 74, give a
						// single clip two separate intervals, kept in list order.
						evt.addAnimEvent(new AnimEvent(14*Utils.AnimTimeFrame, 35*Utils.AnimTimeFrame));
						evt.addAnimEvent(new AnimEvent(69*Utils.AnimTimeFrame, 74*Utils.AnimTimeFrame));
						
						return evt;					
					}
					
					if (attackName == "fem_attack0")
					{
						EventEx evt = new EventEx();					
							
						// fem_attack0 and fem_attack1 share the same window, frames 5 to 15.
						evt.addAnimEvent(new AnimEvent(5*Utils.AnimTimeFrame, 15*Utils.AnimTimeFrame));
						
						return evt;					
					}
					if (attackName == "fem_attack1")
					{
						EventEx evt = new EventEx();					
							
						evt.addAnimEvent(new AnimEvent(5*Utils.AnimTimeFrame, 15*Utils.AnimTimeFrame));
						
						return evt;					
					}
					if (attackName == "exe_attack0")
					{
						EventEx evt = new EventEx();					
							
						evt.addAnimEvent(new AnimEvent(20*Utils.AnimTimeFrame, 30*Utils.AnimTimeFrame));
						
						return evt;					
					}
					if (attackName == "exe_attack1")
					{
						EventEx evt = new EventEx();					
							
						evt.addAnimEvent(new AnimEvent(22*Utils.AnimTimeFrame, 26*Utils.AnimTimeFrame));
						evt.addAnimEvent(new AnimEvent(50*Utils.AnimTimeFrame, 70*Utils.AnimTimeFrame));
						return evt;					
					}
					if (attackName == "but_attack")
					{
						EventEx evt = new EventEx();					
							
						evt.addAnimEvent(new AnimEvent(17*Utils.AnimTimeFrame, 22*Utils.AnimTimeFrame));
						evt.addAnimEvent(new AnimEvent(36*Utils.AnimTimeFrame, 45*Utils.AnimTimeFrame));
						return evt;					
					}
					if (attackName == "bl_attack")
					{
						EventEx evt = new EventEx();					
							
						evt.addAnimEvent(new AnimEvent(37*Utils.AnimTimeFrame, 60*Utils.AnimTimeFrame));
						
						return evt;					
					}
					
				}
				else if (regime == 1)
				{
					if (attackName == "th_attack0")
					{
						EventEx evt = new EventEx();					
							
						evt.addAnimEvent(new AnimEvent(20*Utils.AnimTimeFrame, 23*Utils.AnimTimeFrame));
						
						return evt;					
					}
					if (attackName == "th_attack1")
					{
						EventEx evt = new EventEx();					
							
						evt.addAnimEvent(new AnimEvent(19*Utils.AnimTimeFrame, 24*Utils.AnimTimeFrame));
						
						return evt;					
					}
					if (attackName == "th_attack2")
					{
						EventEx evt = new EventEx();					
							
						evt.addAnimEvent(new AnimEvent(14*Utils.AnimTimeFrame, 18*Utils.AnimTimeFrame));
						
						return evt;					
					}
				}
				// A creature name with no match in the chosen regime reaches this break and then
				// returns null.
				break;
			default: return null;
		}

		return null;
	}
}
