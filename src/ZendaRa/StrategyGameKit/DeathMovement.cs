/*
 * On taking control in the DEAD state, hides the character, posts a CHARACTER_DEAD event and plays
 * its death effect.
 */
using UnityEngine;

namespace ZendaRa.StrategyGameKit
{
		public class DeathMovement : Movement
		{
				public override Movement Init (Character character)
				{
						return base.Init(character);
				}
				
				void Start(){
						characterState = CharacterState.DEAD;
				}

				public override void GainingControl()
				{
						character.gameObject.SetActive(false);	

						Singleton<XJEventManager>.Instance.PostNotification(XJEventType.CHARACTER_DEAD,character,System.EventArgs.Empty);
						// The effect has no parent, so it stays visible though the character is
						// now inactive.
						ParticleManager.Instance.PlayEffect(character.CharacterData.deathEffeckId, character.transform.position, null, character.LastFacedDirection);

				}
		}
}
