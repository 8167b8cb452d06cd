/*
 * Walks a grounded character left or right at speed according to its moveDirection, or stands it
 * still, turning it to face the way it walks and reporting WALK or IDLE to match.
 */
using UnityEngine;

namespace ZendaRa.StrategyGameKit
{		
		public class GroundMovement : Movement
		{

				[HideInInspector]
				public float speed;
				
				public override Movement Init (Character character)
				{
						return base.Init(character);
				}
		
				void Start(){
						characterState = CharacterState.GROUND;
				}

				public override void GainingControl ()
				{
						
				}
				
				public override bool LosingControl ()
				{
						return false;
				}

				public override AnimationState AnimationState {
					get {
							switch(character.moveDirection.horizontalDirection){
							case Direction.Right:
							case Direction.Left:
									return AnimationState.WALK;
							default:
									return AnimationState.IDLE;
							}				
					}
				}

				public override bool DoMove(){

						switch(character.moveDirection.horizontalDirection){
						case Direction.Right:
								character.SetVelocityX(speed);
								
								// Moves by speed times FrameTime each call: speed 3 at FrameTime
								// 0.02 moves 0.06 units.
								character.Translate(speed * TimeManager.FrameTime,0,false);
				
								// LastFacedDirection 1 means right and -1 left; SwitchDirection
								// runs only when the facing differs.
								if(character.LastFacedDirection != 1){
										character.SwitchDirection();
								}
								break;
						case Direction.Left:
								character.SetVelocityX(-speed);
								
								character.Translate(-speed * TimeManager.FrameTime,0,false);
				
								if(character.LastFacedDirection != -1){
										character.SwitchDirection();
								}
								break;
						// Any other direction stops horizontal motion without moving.
						default:
								character.SetVelocityX(0);
								break;
						}
						
						return true;
				}
		}

}
