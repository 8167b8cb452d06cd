/*
 * Drives a character while it is in the AIR state. It starts at most one jump per control period
 * and moves the character each frame from its horizontal direction and its vertical velocity.
 * DoMove runs jump detection, then horizontal and then vertical movement. jumpStart links these
 * steps: DoJump sets it, WantsJump and MoveInY read it, and only LosingControl clears it.
 */
using UnityEngine;

namespace ZendaRa.StrategyGameKit
{
    public class AirMovement : Movement
    {

        public float speed;
        public float jumpHeight;

        protected float initialVelocity;
        /// <summary>
        /// Set by DoJump and cleared only in LosingControl, so a second grounded frame in the same
        /// control period does not jump again.
        /// </summary>
        protected bool jumpStart;
        /// <summary>
        /// World height the current jump aims for. MoveInY shapes the rise so the character slows
        /// to a stop at it.
        /// </summary>
        protected float expectedJumpPeak;
        protected bool showJumpStartedAnimation;

        public AirMovement()
        {
        }

        public override Movement Init(Character character)
        {
            return base.Init(character);
        }


        void Start()
        {
            // Tags this movement with the state it serves.
            characterState = CharacterState.AIR;
        }

        public override bool DoMove()
        {
            if (WantsJump())
            {
                DoJump();
            }

            MoveInX();
            MoveInY();
            return true;
        }

        public override void GainingControl()
        {
        }

        public override bool LosingControl()
        {
            jumpStart = false;
            return false;
        }

        private bool WantsJump()
        {
            if (!enabled)
            {
                return false;
            }

            // Requires the character to be in AIR, touching the ground, and to have no jump
            // started yet.
            if (character.State == CharacterState.AIR && character.Grounded && !jumpStart)
            {
                return true;
            }

            return false;
        }

        public void DoJump()
        {
            // Gravity is negative, so -2 * g * h is positive. With gravity -20 and jumpHeight 2.5,
            // the take-off speed is sqrt(100) = 10, enough to rise exactly 2.5 units.
            initialVelocity = Mathf.Sqrt(-2 * character.Gravity * jumpHeight);

            jumpStart = true;
            expectedJumpPeak = character.transform.position.y + jumpHeight;
            character.SetVelocityY(initialVelocity);
        }

        protected void MoveInX()
        {
            switch (character.moveDirection.horizontalDirection)
            {
                // Velocity is set and the character is also translated directly by speed times
                // frame time. With no horizontal direction only the velocity is zeroed.
                case (Direction.Left):
                    character.SetVelocityX(-speed);
                    character.Translate(-speed * TimeManager.FrameTime, 0, false);
                    break;
                case (Direction.Right):
                    character.SetVelocityX(speed);
                    character.Translate(speed * TimeManager.FrameTime, 0, false);
                    break;
                default:
                    character.SetVelocityX(0);
                    break;
            }
        }

        protected void MoveInY()
        {
            // Applies while airborne, or while still rising from a jump that began on the ground.
            if (!character.Grounded || character.Velocity.y > 0)
            {
                // Normal gravity applies once the character is falling or has reached the peak.
                // Below the peak, the rise is recomputed each frame instead.
                if (character.Velocity.y <= 0 || expectedJumpPeak - character.transform.position.y <= 0)
                {
                    character.AddVelocity(0, TimeManager.FrameTime * character.Gravity);
                }
                else
                {
                    // speed needed to reach the expected peak from the current height
                    float velocityY = Mathf.Sqrt(-2 * (expectedJumpPeak - character.transform.position.y) * character.Gravity);
                    // The per-frame step is kept at least 0.001 so the character cannot stall just
                    // under the peak. At a frame time of 0.02, any speed below 0.05 becomes 0.05.
                    if (velocityY * TimeManager.FrameTime < 0.001f)
                    {
                        velocityY = 0.001f / TimeManager.FrameTime;
                    }
                    character.SetVelocityY(velocityY);
                }
            }
            else if (!jumpStart)
            {
                // Resting on the ground with no jump in progress, vertical speed is cleared so the
                // character does not sink.
                character.SetVelocityY(0);
            }
            character.Translate(0, character.Velocity.y * TimeManager.FrameTime, true);
        }

        public override AnimationState AnimationState
        {
            get
            { 
                // Reports JUMP only while showJumpStartedAnimation is true; otherwise it reports
                // IDLE.
                if (showJumpStartedAnimation)
                {
                    return AnimationState.JUMP;
                }
                return AnimationState.IDLE;
            }
        }
    }
}
