/*
 * Turns a damage box hit into its effect on one character. Damage reads the attacker and the box's
 * DamageBoxData and pushes the target away from the box. It then plays the hit effect, applies
 * defence and a possible critical, and lowers Blood. The target either dies, is blasted up, or is
 * held in the DAMAGED state. The owning Character is looked up from parents in Start unless a
 * subclass has set it already.
 */
using LitJson;
using UnityEngine;
using ZendaRa;

namespace ZendaRa.StrategyGameKit
{
	public class CharacterHurtBox : MonoBehaviour, IHurtable
	{
		protected Character		character;
		private	BloodPanel		bloodPanel;

		public virtual Character Character
		{
			get{ return character; }
		}

		void Awake()
		{
			// The panel must exist in a parent, because Damage writes to it on every hit.
			bloodPanel = GetComponentInParent<BloodPanel> ();
		}

		void Start()
		{
			if(character == null)
			{
				character = gameObject.GetComponentInParent<Character>();
			}

			if(character == null)
			{
				Debug.LogError("Unable to find Enemy for EnemyHurtBox");
			}
		}
			
		public virtual void Damage(DamageInfo info)
		{
			Character attacker = info.DamageBox.Character;
			DamageBoxData dbData = info.DamageBox.DamageBoxData;
			Vector3 damageBoxPosition = info.DamageBox.transform.position;
			Vector3 characterPosition = character.transform.position;
			// -1 when the box is to the right of the target, so the push and the effect point away
			// from it. Boxes level with or to the left give +1.
			int dir = damageBoxPosition.x > characterPosition.x ? -1 : 1;
			if(dbData.targetShift > 0)
			{
				character.PushCharacter(dbData.targetShift, dbData.targetShiftTime, dir);
			}
			ParticleManager.Instance.PlayEffect(dbData.targetEffectId, damageBoxPosition, character.transform, -dir);
			// Damage is attack times rate minus defence; with attack 10, rate 1.5 and defence 3 it
			// is 12. A defence above that makes it 0, so a hit never raises Blood.
			float attack = Mathf.Max(0f, attacker.AttackValue * dbData.damageRate - character.DefenceValue);

			// critical

			if(attacker.CharacterData.crit > 0 && Random.Range (0, 1.0f) < attacker.CharacterData.crit)
			{
				attack *= 2;
				bloodPanel.critical = true;
			}
			else
			{
				bloodPanel.critical = false;
			}
			// Blood is kept between 0 and MaxBlood. critical stays true only while Blood is
			// assigned, then it is reset.
			character.Blood = Mathf.Clamp(character.Blood - attack, 0, character.MaxBlood);
			bloodPanel.critical =  false;
			// dead
			if(character.Blood <= 0f)
			{
				character.State = CharacterState.DEAD;
			}
			else
			{//伤害 处理
				// be blast up
				if(dbData.canBlastUp && character.BlastUpMovement != null)
				{
					// A blast-up cancels any running attack and its animation coroutines before
					// BlastUpMovement takes control.
					character.Attacks.FinishAttack();
					character.AnimationBridge.StopAllCoroutines();
					character.State = CharacterState.BEATUP;
					character.BlastUpMovement.GainingControl();
					character.BlastUpMovement.speed = dbData.targetShift / dbData.targetShiftTime;
					character.BlastUpMovement.blastHeight = dbData.blastUpHeigh;
					character.BlastUpMovement.direction = dir == 1 ? Direction.Right : Direction.Left;
				}
				else
				// be damage
				{
					// A hold needs a positive duration and a DamageMovement, and only applies when
					// the target is idle or in an ACTIVE attack. Other attack types keep running.
					if(dbData.targetHoldDuration > 0 && character.DamageMovement != null && (character.Attacks.CurrentAttackData == null
						|| character.Attacks.CurrentAttackData.attackType == AttackType.ACTIVE))
					{
						if(character.Attacks.CurrentAttackData != null)
						{
							character.Attacks.FinishAttack();
							character.AnimationBridge.StopAllCoroutines();
						}
						character.State = CharacterState.DAMAGED;
						character.DamageMovement.holdTime = dbData.targetHoldDuration;
					}
				}
			}
		}
	}
}
