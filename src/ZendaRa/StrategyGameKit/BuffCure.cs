/*
 * Heals a living character by buffData.value each tick, clamped between 0 and MaxBlood.
 */
using UnityEngine;

namespace ZendaRa.StrategyGameKit
{		
		public class BuffCure : Buff
		{
				protected override void DoBuff ()
				{

						if(character.State != CharacterState.DEAD){
							character.Blood = Mathf.Clamp(character.Blood + buffData.value,0,character.CharacterData.MaxBlood);
						}
				}
		}
}
