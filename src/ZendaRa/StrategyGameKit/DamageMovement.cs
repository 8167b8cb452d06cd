/*
 * Holds a character in the DAMAGED state for holdTime seconds after it gains control, then sets
 * the state back to DEFAULT; holdTime is set from outside.
 */
using UnityEngine;

namespace ZendaRa.StrategyGameKit
{		
		public class DamageMovement : Movement
		{
				[HideInInspector]		
				public bool startHold;

				[HideInInspector]		
				public float holdTime;

				public override Movement Init (Character character)
				{
						return base.Init(character);
				}

				void Start(){
						characterState = CharacterState.DAMAGED;
				}

				public override AnimationState AnimationState {
					get { return AnimationState.DAMAGE;}
				}

				public override bool DoMove(){
						// Until GainingControl runs, DoMove reports false and does not count down.
						if(!startHold){
								return false;		
						}

						holdTime -= Time.deltaTime;
						
						if(holdTime <= 0f){
								character.State = CharacterState.DEFAULT;	
						}
						
						return true;
				}

				public override void GainingControl ()
				{
						startHold = true;
				}
				
				public override bool LosingControl ()
				{
						startHold = false;
						return false;
				}
		}
}
