/*
 * Carries a hit's damage and its source. Critical hits and hit animations are allowed only for
 * Player, FeverMissile and Blaster, and a damage scroll only for Player.
 */
using UnityEngine;

public struct DamageInfo
{
	public BigInt dmg;
	public Who owner;

	public bool changedCriticalDamage;          //dmg를 강제조정하였는지 확인용

	public DamageInfo(BigInt dmg, Who owner) {
		this.dmg = dmg;
		this.owner = owner;
		this.changedCriticalDamage = false;
	}

	public bool canHitAnim {
		get { return canCritical; }
	}

	public bool canCritical {
		get {
			if (owner == Who.Player || owner == Who.FeverMissile || owner == Who.Blaster) {
				return true;
			}
			return false;
		}
	}

	public bool needDamageScroll {
		get { return owner == Who.Player; }
	}
}
