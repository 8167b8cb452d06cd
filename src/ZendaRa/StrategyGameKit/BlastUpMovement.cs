/*
 * Launches a character up by blastHeight while it drifts sideways at speed, as the movement for
 * the BEATUP state. The first DoMove after a control change computes take-off speed and peak
 * height. Later calls steer velocity toward that peak, then let gravity pull the character down
 * until it lands and returns to GROUND.
 */
using UnityEngine;

namespace ZendaRa.StrategyGameKit
{		
		public class BlastUpMovement : Movement
		{
		
				[HideInInspector]		
				public float speed;

				[HideInInspector]		
				public float blastHeight;

				[HideInInspector]		
				public Direction direction;

				/// <summary>
				/// Cleared on gaining or losing control, so each new blast recomputes its start.
				/// </summary>
				protected bool jumpStart;

				protected float initialVelocity;

				protected float expectedJumpPeak;

				public override Movement Init (Character character){
						return base.Init(character);
				}
		
				void Start(){
						characterState = CharacterState.BEATUP;
				}

				public override bool DoMove(){
						if(!jumpStart){
								// From v² = -2·g·h with Gravity negative: Gravity -20 and
								// blastHeight 2 give about 8.94 units per second.
								initialVelocity = Mathf.Sqrt(-2 * character.Gravity * blastHeight);
								jumpStart = true;

								expectedJumpPeak = character.transform.position.y + blastHeight;
				
								character.SetVelocityY(initialVelocity);
						}
				
						MoveInX();
						
						MoveInY();
				
						return true;
				}

				protected void MoveInX(){
						switch(direction){
						case Direction.Left:				
								character.SetVelocityX(-speed);					
								character.Translate(-speed * TimeManager.FrameTime, 0, false);		
								break;
						case Direction.Right:				
								character.SetVelocityX(speed);					
								character.Translate(speed * TimeManager.FrameTime, 0, false);			
								break;
						default:					
								character.SetVelocityX(0);					
								break;
						}

				}
		
				protected void MoveInY(){					
						// Landing needs both ground contact and no upward speed, so the take-off
						// frame doesn't count as a landing; a dead character keeps its state.
						if(character.Grounded && character.Velocity.y <= 0){									
								character.SetVelocityY(0);		

								if(character.State != CharacterState.DEAD){
										character.State = CharacterState.GROUND;			
								}			
						}else{						
								// While rising below the peak, velocity is recomputed from the
								// remaining height, so the arc stops at the peak instead of
								// overshooting through frame error.
								if(character.Velocity.y > 0 && expectedJumpPeak - character.transform.position.y > 0){								
										float velocityY = Mathf.Sqrt(-2 * (expectedJumpPeak - character.transform.position.y)* character.Gravity);						

										// Keeps at least 0.001 units of rise per frame so the
										// approach never stalls; at FrameTime 0.02 that floor is
										// 0.05 units per second.
										if(velocityY * TimeManager.FrameTime < 0.001f){							
												velocityY = 0.001f / TimeManager.FrameTime;					
										}						
										
										character.SetVelocityY(velocityY);				
								}else{											
										// At or past the peak, or when falling, gravity is added
										// each frame.
										character.AddVelocity(0,TimeManager.FrameTime * character.Gravity);							
								}					
						}				

						character.Translate(0, character.Velocity.y * TimeManager.FrameTime, true);				
				}

				public override AnimationState AnimationState {
						get { return AnimationState.BLASTUP;}
				}
		
				public override bool LosingControl(){
						jumpStart = false;
						return false;
				}
				
				public override void GainingControl(){		
						jumpStart = false;
				}
		}
}
