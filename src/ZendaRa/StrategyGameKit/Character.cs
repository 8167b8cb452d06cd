/*
 * Drives one character each frame. Initialize loads its stats by id, sets its team layer and
 * side-collision mask, and then InitMovement gathers the child Movement components and builds the
 * foot and side raycasts. On each Update, unless the character is standing still,
 * TransitionMovementControl picks which Movement or attack holds control, the feet and side casts
 * correct position and velocity, the active Movement moves the character and supplies the
 * animation state, and any pending push is applied. Movements share Velocity, State, facing and
 * moveDirection through this object, and every position change here goes through Translate, which
 * clamps x to the camera's screen limits. Initialize must run before the first Update, because
 * movements and activeMovement are filled only there.
 */
using UnityEngine;
using System.Linq;

namespace ZendaRa.StrategyGameKit
{
	/// <summary>
	/// This class is meant to be attached to each
	/// character in your game. It stores reference
	/// to all movement components, axes, and the
	/// animation controllers.
	/// </summary>
	public class Character : MonoBehaviour, IMob, IStrategy
	{

		/// <summary>
		/// Copied into the current facing by InitMovement; its sign matters because facing is
		/// flipped by negation and compared with zero.
		/// </summary>
		[Range(-1f, 1f)]
		public int startFacingDirection = 1;

		#region Fields
		[Header("Interactions")]
		public bool continueMovementOnFall = false; // False will make moving platforms cause characters to fall off
		public bool switchCollidersOnDirectionChange = false;

		[Space(10), Header("Collisions")]
		public LayerMask geometryLayerMask;

		// Side Collisions
		public LayerMask sideLayerMask;
 
		public AnimationState defaultAnimationState;

		// Falling Info
		[HideInInspector]
		public bool characterCanFall = false;
		/// <summary>
		/// These are read only when characterCanFall is set before InitMovement runs.
		/// groundedLookAhead is both the foot cast's extra reach and the largest gap that still
		/// counts as grounded.
		/// </summary>
		[HideInInspector]
		public float feetHeight, groundedLookAhead, feetWidth;
		/// <summary>
		/// AddVelocity and SetVelocityY raise any y velocity below terminalVelocity up to it, and
		/// customGravity is added per second while airborne.
		/// </summary>
		[HideInInspector]
		public float terminalVelocity = -15f, customGravity = -15f;

		// Sideways Collisions
		[HideInInspector]
		public bool detectSideCollisions = false;
		[HideInInspector]
		public float sideHeight,  sideWidth;
		/// <summary>
		/// Extra reach of both side casts beyond their length.
		/// </summary>
		protected const float DefaultSideLookAhead = 0.05f;

		/// <summary>
		/// InitMovement replaces this with a fresh instance, and a used side hit sets its
		/// horizontal direction to None.
		/// </summary>
		public CharacterMoveDirection moveDirection;		

		/// <summary>
		/// Cached in InitMovement and used by Translate for every move.
		/// </summary>
		protected Transform myTransform;
		protected AnimationState animationState;
		protected string overrideState;

		protected AnimationEventArgs animationEventArgs;
		protected DamageInfoEventArgs damageEventArgs;

		/// <summary>
		/// LastFacedDirection reports zero as 1, and a zero facing makes the side checks look both
		/// ways.
		/// </summary>
		protected int currentFacingDirection = 0;

		/// <summary>
		/// Holds the transforms of every child Collider2D, filled only when
		/// switchCollidersOnDirectionChange is set; SwitchColliders mirrors their x scale.
		/// </summary>
		protected Transform[] collidersForSwitching;

		// Raycast for Grounded Checking
		protected NoAllocationSmartcast footCollider;
		protected NoAllocationSmartcast rightSideCollider, leftSideCollider;

		// Physics Stats
		protected bool grounded = false;

		// Auto-Attack Variables
		protected Character currentTarget;		
		protected int animationPriority;

		protected bool Active = true;

		/** Movement Controllers **/
		protected Movement deathMovement;
		protected GroundMovement groundMovement;
		protected Movement airMovement;
		protected BlastUpMovement blastUpMovement;
		protected DamageMovement damageMovement;
		/// <summary>
		/// activeMovement is whichever Movement runs DoMove. activeAttack is non-null from the
		/// moment an attack takes control until FinishedAttack, and it blocks new attacks during
		/// that time.
		/// </summary>
		protected Movement activeMovement, activeAttack;
		protected Movement[] movements;

		protected Attacks attacks;

        public BlastUpMovement BlastUpMovement
        {
            get { return blastUpMovement; }
        }

        public DamageMovement DamageMovement
        {
            get { return damageMovement; }
        }

        public Attacks Attacks
        {
            get { return attacks; }
        }

		public event System.EventHandler<AnimationEventArgs> ChangeAnimationState;        
		public event System.EventHandler<System.EventArgs> SwitchFaceDireciton;

		/** Simply Invoke the Animation State change event **/
		public virtual void OnChangeAnimationState()
		{
			// Raises the event again with the last stored arguments, without updating them.
			if(ChangeAnimationState != null)
				ChangeAnimationState(this, animationEventArgs);
		}

		/// <summary>
		/// Passes null event args, so handlers must not dereference them.
		/// </summary>
		public virtual void OnSwitchDirection()
		{
			if(SwitchFaceDireciton != null)
				SwitchFaceDireciton(this, null);
		}

		/** Event method to invoke when we have a change in animation state **/
		protected virtual void OnChangeAnimationState(AnimationState state, AnimationState previousState)
		{
			// Refills the single shared args object before raising, so handlers should read it
			// during the call rather than keep it.
			if(ChangeAnimationState != null)
			{
				animationEventArgs.UpdateAnimationEventArgs(state, previousState);
				ChangeAnimationState(this, animationEventArgs);
			}
		}

		public virtual Transform Transform
		{ 
			get { return myTransform; } 
		}

		/// <summary>
		/// Reports the active movement's facing, which can differ from LastFacedDirection, the
		/// character's own field.
		/// </summary>
		public virtual int FacingDirection
		{ 
			get { return activeMovement.FacingDirection; } 
		}

		/** Assigning the correct animation content **/
		public virtual AnimationState AnimationState {
			get { return animationState; }
			set {
				// The event is raised only on a real change, and before the new value is stored,
				// so a handler reading AnimationState still sees the previous value.
				if (value != animationState) {
					OnChangeAnimationState(value, animationState);
					animationState = value;
				}
			} 
		}

		/** Some basic movement information for the character **/
		public virtual Vector2 Velocity { get; set; }

		public virtual Vector2 PreviousVelocity { get; set; }

		public virtual CharacterState State { get; set; }

		/// <summary>
		/// Reports 1 while the stored facing is 0, so a character that has never faced either way
		/// counts as facing +1.
		/// </summary>
		public virtual int LastFacedDirection {
			get { return currentFacingDirection == 0 ? 1 : currentFacingDirection; }
			set {
				currentFacingDirection = value;
			}
		}

		/// <summary>
		/// World-space side anchor, offset by sideWidth toward the facing side. Facing -1 with
		/// sideWidth 0.5 and sideHeight 1 gives position + (-0.5, 1, 0).
		/// </summary>
		public virtual Vector3 RightSidesPosition {
			get { 
				return transform.position + new Vector3 (LastFacedDirection * sideWidth, sideHeight, 0f); 
			}
		}

		public virtual bool Grounded {
			get { return grounded; }
		}

		/// <summary>
		/// Layer of the ground last hit by the foot cast, or -1 when the last check found no
		/// ground.
		/// </summary>
		public virtual int GroundLayer { get; protected set; }

		public virtual float Gravity
		{
			get { return customGravity; }				
		}

		public virtual Movement CurrentMovement
		{
			get { return activeMovement; }
		}

		public virtual float Friction { get; set; }

		/** Tell the enemy scanner who we're after **/
		public virtual Transform CurrentTargetTransform {
			// Null when no target is set.
			get { 
				if(currentTarget == null)
					return null;
				return currentTarget.transform; 
			}
		}

		public virtual Character CurrentTarget {
			get { return currentTarget; }
		}

        public virtual string CharacterId { get;  set; }

        public virtual float MaxBlood { get;  set;}

        protected float blood;
        /// <summary>
        /// Each assignment pushes the new value and MaxBlood to the blood panel when one is
        /// attached; no clamping is done here.
        /// </summary>
        public virtual float Blood
        {
            get { return blood; }
            set 
            {
                blood = value;
                if (bloodPanel)
                {
                    bloodPanel.ChangeBlood(blood, MaxBlood);
                }
            }
        }

        public virtual CharacterType CharacterType { get; set; }

        public virtual float DefenceValue { get; set; }
        public virtual float AttackValue { get; set; }

        public virtual CharacterData CharacterData { get; set; }

        public virtual AnimationBridge AnimationBridge { get; set; }

        public virtual int SortingOrder { get; set; }
		
		#endregion

		#region Inherited Methods

		/// <summary>
		/// Unity calls this each frame; overrides belong in DoUpdate.
		/// </summary>
		private void Update() {
			DoUpdate ();
		}

        private BloodPanel bloodPanel;

        /// <summary>
        /// Looks the id up in the player or opponent table, where a missing id throws from the
        /// dictionary indexer. It then aims side collisions at the other team's layer, copies the
        /// stats, moves the whole hierarchy onto its own team layer, names the object and builds
        /// the movements.
        /// </summary>
        public virtual void Initialize(CharacterType characterType, string characterId)
        {
            CharacterType = characterType;
            CharacterId = characterId;
            if (characterType == CharacterType.Player)
            {
                CharacterData = StrategyGameData.Instance.characterDataConfig.characterDataDictionary[CharacterId];
                // This is a one-bit mask of the opponent layer, so side casts stop a player only
                // at opponents.
                sideLayerMask = 1 << LayerMask.NameToLayer("Opponent");
            }
            else if (characterType == CharacterType.Opponent)
            {
                CharacterData = StrategyGameData.Instance.characterDataConfig.opponentDataDictionary[CharacterId];
                sideLayerMask = 1 << LayerMask.NameToLayer("Player");
            }
            MaxBlood = CharacterData.MaxBlood;

            // bloodPanel is looked up only further down, so on the first call this fill reaches no
            // panel; CharacterLoader initializes the panel itself afterward.
            Blood = MaxBlood;
            DefenceValue = CharacterData.DefenceValue;
            AttackValue = CharacterData.AttackValue;

            if (CharacterType == CharacterType.Player)
            {
                Utility.SetLayerId(transform, LayerMask.NameToLayer("Player"));
                gameObject.name = "Player" + CharacterId;
            }
            else
            {
                Utility.SetLayerId(transform, LayerMask.NameToLayer("Opponent"));
                gameObject.name = "Opponent" + CharacterId;
            }
         
                                
            bloodPanel = GetComponent<BloodPanel>();
            InitMovement();            
        }


		/** Construction method for the character to gather all movement controllers and assign references **/
		protected virtual void InitMovement()
		{
			// Only the first movement of each kind fills its named slot, so duplicates are ignored
			// for the slots. Children are walked in GetComponentsInChildren order.
			moveDirection = new CharacterMoveDirection();
		 
			myTransform = transform;
			movements = GetComponentsInChildren<Movement>();
			for(int i = 0; i < movements.Length; i++)
			{				
				if(movements[i] is Attacks && attacks == null)
					attacks = (Attacks)movements[i];								
				if(movements[i] is DeathMovement && deathMovement == null)
					deathMovement = movements[i];				
				if(movements[i] is GroundMovement && groundMovement == null)
					groundMovement = (GroundMovement)movements[i];				
				if(movements[i] is AirMovement && airMovement == null)
					airMovement = movements[i];				
				if(movements[i] is BlastUpMovement && blastUpMovement == null)
					blastUpMovement = (BlastUpMovement)movements[i];				
				if(movements[i] is DamageMovement && damageMovement == null)
					damageMovement = (DamageMovement)movements[i];

				// Init runs for every movement, including duplicates that got no slot, so all of
				// them can take control in TransitionMovementControl.
				movements[i].Init(this);					
			}


			// Starting Movement is Ground
			activeAttack = null;
			// Control starts with the ground movement, so a GroundMovement child is required, and
			// its speed comes from the character data.
			activeMovement = groundMovement;			
            groundMovement.speed = CharacterData.speed;

            //Set NONE AnimationState
			animationEventArgs = new AnimationEventArgs(AnimationState.NONE, AnimationState.NONE);

			// Create a holder for damage information
			damageEventArgs = new DamageInfoEventArgs();
			
			// Facing restarts from the inspector value, not from any earlier flip.
			currentFacingDirection = startFacingDirection;

			// Extras
			if(switchCollidersOnDirectionChange)
			{
				// GetComponentsInChildren also searches this object, so colliders on the root are
				// flipped too.
				collidersForSwitching = GetComponentsInChildren<Collider2D>().Select(c => c.transform).ToArray();
            }

			// Raycasting Setup
			if(characterCanFall)
			{
				// Built only when characterCanFall is set, and DoUpdate checks the same flag, so
				// the foot cast exists whenever it is used. Its look-ahead equals
				// groundedLookAhead.
				footCollider = new NoAllocationSmartcast();
				footCollider.Mob = this;
				footCollider.RaycastType = MyRaycastType.FOOT;
				footCollider.Extent = new Vector3 (feetWidth, feetHeight);
				footCollider.Transform = transform;			
				footCollider.LayerMask = geometryLayerMask;
				footCollider.LookAhead = groundedLookAhead;				
			}

			// The two side casts share layer mask and look-ahead and differ only in the sign of
			// their x extent.
			if(detectSideCollisions)
			{
				rightSideCollider = new NoAllocationSmartcast();
				rightSideCollider.Mob = this;
				rightSideCollider.RaycastType = MyRaycastType.SIDE_RIGHT;
				rightSideCollider.Extent = new Vector3 (sideWidth, 0);
				rightSideCollider.Transform = transform;
				rightSideCollider.LayerMask = sideLayerMask;
				rightSideCollider.LookAhead = DefaultSideLookAhead;

				leftSideCollider = new NoAllocationSmartcast ();
				leftSideCollider.Mob = this;
				leftSideCollider.RaycastType = MyRaycastType.SIDE_LEFT;
				leftSideCollider.Extent = new Vector3 (-sideWidth, 0);
				leftSideCollider.Transform = transform;
				leftSideCollider.LayerMask = sideLayerMask;
				leftSideCollider.LookAhead = DefaultSideLookAhead;
			}
		}

		/** Update for logic **/
		protected virtual void DoUpdate()
		{
			// A standstill character only resets its animation; velocity, physics and control stay
			// frozen until State changes.
			if(this.State == CharacterState.STANDSTILL)
			{
				this.AnimationState = AnimationState.NONE;
				return;
			}
			// Saved before any movement, so PreviousVelocity holds last frame's value for the
			// whole update.
			PreviousVelocity = Velocity;
			// Order matters: control is settled first, then collisions adjust position and
			// velocity, and then the chosen movement acts on the corrected values.
			TransitionMovementControl ();

			// Apply our Feet Collision and Gravity Checks	
			if(characterCanFall)
				DoFeetCollisions();

			// Apply our Side Collision Checks
			if(detectSideCollisions)
				ApplySideCollisions ();

			// Run our active controller's Physics/Movement Updates
			activeMovement.DoMove ();
			animationPriority = activeMovement.AnimationPriority;

			// Assign the current animationState
			this.AnimationState = activeMovement.AnimationState;	

			// The push runs after movement, and any used side hit cancels it by zeroing
			// pushDistance.
			if (pushDistance > 0f) {
				DoPush ();
			}			
		}
		#endregion	

		/// <summary>
		/// Hands over control in two passes. First, while no attack is running and State is GROUND
		/// or DEFAULT, the first enabled Attacks that wants to attack resets the character and
		/// takes control. Then, unless the active movement insists on keeping control, each
		/// non-attack movement whose characterState matches State takes over; a later match in the
		/// array overrides an earlier one.
		/// </summary>
		protected virtual void TransitionMovementControl()
		{			
			for (int i = 0; i < movements.Length; i++)
			{
				if(movements[i].enabled)
				{
					if(movements[i] is Attacks && activeAttack == null && (State == CharacterState.GROUND || State == CharacterState.DEFAULT))
					{ // If New Attack has priority
						if(((Attacks)movements[i]).WantsAttack())
						{					
							// Reset sets State to DEFAULT, zeroes velocity and re-enables the hurt
							// box collider before the attack starts.
							Reset ();
							((Attacks)movements[i]).Attack();
							// If the attack already holds control, activeAttack is left unset
							// here.
							if(activeMovement != movements[i])
							{
								activeMovement.LosingControl();
								movements[i].GainingControl();
								activeMovement = movements[i];
								activeAttack = movements[i];
							}
							break;
						}
					}
				}
			}			

			// If already in control of a Movement that doesn't allow transitions, continue					
			if(activeMovement != null && activeMovement.enabled && activeMovement.ForceMaintainControl())
			{
				return;
			}

			for (int i = 0; i < movements.Length; i++)
			{
				// If new movement gets priority, handoff control
				if (State == movements[i].characterState && !(movements[i] is Attacks)) 
				{
					if (activeMovement != movements[i]) 
					{
						// A true return means the current movement refuses to let go, so the
						// handoff and the rest of the pass are skipped this frame.
						if (activeMovement.LosingControl()) {
							return;
						}

						movements[i].GainingControl();
						activeMovement = movements[i];
					}
				} 
			}

			if (activeMovement == null) 
			{
				if (grounded && Velocity.y <= 0f)
				{
					if (activeMovement == groundMovement)
					{
						return;
					}
					activeMovement.LosingControl();
					groundMovement.GainingControl();
					activeMovement = groundMovement;
				}
				else
				{
					if (activeMovement == airMovement) 
					{
						return;
					}
					activeMovement.LosingControl();
					airMovement.GainingControl();
					activeMovement = airMovement;
				}
			}
		}

		protected virtual void SwitchColliders()
		{
			// Negating x scale twice restores it, so colliders stay in step with facing as long as
			// every flip goes through SwitchDirection.
			for(int i = 0; i < collidersForSwitching.Length; i++)
			{
				collidersForSwitching[i].localScale = new Vector3(collidersForSwitching[i].localScale.x * -1, 
				                                                  collidersForSwitching[i].localScale.y, 
				                                                  collidersForSwitching[i].localScale.z);
			}
		}

		/// <summary>
		/// Gravity is applied only when the foot cast found no ground this frame.
		/// </summary>
		protected virtual void DoFeetCollisions()
		{
			if(characterCanFall)
			{
				ApplyFeetCollisions ();
				if (!grounded)
				{
					ApplyGravity ();
				}
			}
		}

		public virtual void SwitchDirection()
		{
			// A damaged or dead character keeps its facing, so the facing, the colliders and the
			// movements always flip together.
			if(State == CharacterState.DAMAGED || State == CharacterState.DEAD || movements == null)
				return;
			// Negation leaves 0 at 0, so a character whose facing is 0 stays at 0 here.
			currentFacingDirection = -1 * currentFacingDirection;

			if(switchCollidersOnDirectionChange)
				SwitchColliders();
			for(int i = 0; i < movements.Length; i++)
			{			
				movements[i].SwitchDirection();
			}
			OnSwitchDirection ();
		}

		public virtual void Reset()
		{
			moveDirection.Reset();
			State = CharacterState.DEFAULT;
			SetVelocityX(0);
			SetVelocityY(0);
			// The hurt box is searched on each call, and it must carry a Collider2D to be
			// re-enabled.
			CharacterHurtBox hurtBox = gameObject.GetComponentInChildren<CharacterHurtBox>( );
			if( hurtBox != null && hurtBox.GetComponent<Collider2D>( ) != null)
				hurtBox.GetComponent<Collider2D>( ).enabled = true;
		}

		/// <summary>
		/// Clears the attack lock set in TransitionMovementControl and hands control straight back
		/// to ground movement, without calling LosingControl or GainingControl.
		/// </summary>
		public virtual void FinishedAttack()
		{
			activeAttack = null;
			activeMovement = groundMovement;
		}

		public virtual void Heal(int amount)
		{

		}

		/** Moving the character while keeping it within the screen limits **/
		public virtual void Translate(float x, float y, bool applyYTransformsInWorldSpace)
		{
            // ScreenLimitation.x is the lowest allowed world x and .y the highest, and a step that
            // would cross either is shortened to land exactly on it. With position.x 9.5, x 1 and
            // an upper limit of 10, x becomes 0.5.
            Vector2 screenLimitation = CameraMove.Instance.ScreenLimitation;
            if (myTransform.position.x + x <= screenLimitation.x)
            {
                x = screenLimitation.x - myTransform.position.x;
            }
            else if (myTransform.position.x + x >= screenLimitation.y)
            {
                x = screenLimitation.y - myTransform.position.x;
            }

			// With the flag set, y moves along world axes and x along the character's local axes,
			// so rotation affects only x.
			if(applyYTransformsInWorldSpace)
			{
				myTransform.Translate(new Vector3(0, y, 0), Space.World);
				myTransform.Translate(new Vector3(x, 0, 0), Space.Self);
			}
			else
			{
				myTransform.Translate(new Vector3(x, y, 0), Space.Self);
			}
		}		

		/// <summary>
		/// Example: Velocity.y -14 plus y -3 gives -17, which is raised to terminalVelocity, -15 by
		/// default.
		/// </summary>
		public virtual void AddVelocity(float x, float y)
		{
			Velocity = new Vector2(Velocity.x + x, Velocity.y + y);
			if(Velocity.y < terminalVelocity)
				Velocity = new Vector2(Velocity.x, terminalVelocity);
		}
		
		public virtual void SetVelocityX(float x)
		{
			Velocity = new Vector2(x, Velocity.y);
		}
	
		public virtual void SetVelocityY(float y)
		{
			Velocity = new Vector2(Velocity.x, y);
			if(Velocity.y < terminalVelocity)
				Velocity = new Vector2(Velocity.x, terminalVelocity);
		}		

		public virtual void AddAnimationState(AnimationState state)
		{
			this.AnimationState = state;
		}

                  
		#region Controller Logic
		/** Brief: Adds the current velocity to the y position of the object. **/
		public virtual void ApplyGravity()
		{
			// Each frame adds FrameTime times customGravity, so 0.02 times -15 adds -0.3. The
			// clamped speed then moves the character by Velocity.y times FrameTime.
			AddVelocity(0, TimeManager.FrameTime * customGravity);
			if(Velocity.y < terminalVelocity)
				SetVelocityY(terminalVelocity);

			Translate(0, Velocity.y * TimeManager.FrameTime, false);
		}

		/** Brief: Applies simple grounding checks. If raycast hits floor, clamps Y position. **/
		public virtual void ApplyFeetCollisions()
		{
			// Starts at 0, so only negative penetration, meaning the feet are inside geometry, is
			// recorded.
			float mostPenetratingFraction = 0;
			float closestContactWithGround = float.MaxValue;			
			GroundLayer = -1;

			// Reset our Grounded boolean 
			grounded = false;

			// Penetration is hit distance minus cast length, and NoAllocationSmartcast fixes the
			// length at 0.33. With LookAhead 0.1 and fraction 0.5 it is 0.5 × 0.43 − 0.33 =
			// −0.115, so the feet are 0.115 deep; fraction 0.9 gives a gap of 0.057.
			RaycastHit2D hit = footCollider.GetRaycastHit ();

			// Did we collide with any collider?
			if(hit.collider != null)
			{
				// Compute how much are we embedded into the object
				float penetration = hit.fraction * (footCollider.Length + footCollider.LookAhead) - footCollider.Length;
				if(penetration < mostPenetratingFraction)
				{
					mostPenetratingFraction = penetration;
				}

				// Gaps up to groundedLookAhead still count as ground, so small bumps don't break
				// grounding.
				if(penetration <= groundedLookAhead) // We are on ground
				{
					grounded = true;
					if(penetration < closestContactWithGround)
					{
						closestContactWithGround = penetration;
					}
					GroundLayer = hit.collider.gameObject.layer;
				}
			}

			// Grounded - we are moving downwards
			if(grounded)
			{
				// Upward velocity survives a ground hit, so a jump that starts on the ground is
				// not cancelled.
				if(Velocity.y <= 0) 
				{ 					
					SetVelocityY(0);
				}
			}

			// Embedded feet are pushed straight up by the depth. Otherwise a small gap is closed
			// only if the active movement asks to snap, by moving down the gap along world y.
			if (mostPenetratingFraction < 0)
			{
				Translate(0, -mostPenetratingFraction, false);
			}
			else if(grounded)
			{
				// Snap to ground and unregister our count.
				if(activeMovement.ShouldSnapToGround)
					Translate(0, -closestContactWithGround, true);
			}
		}		

		/// <summary>
		/// Both sides are cast each frame, but the left hit is used only when facing 0 or less or
		/// moving left, and the right hit only when facing 0 or more or moving right. Any used hit
		/// cancels horizontal input and any push, and the deeper hit wins, with the left hit kept
		/// on a tie.
		/// </summary>
		public virtual void ApplySideCollisions()
		{
			float mostPenetratingFraction = 0;
			int axis = 0;

			RaycastHit2D leftHit = leftSideCollider.GetRaycastHit ();
			RaycastHit2D rightHit = rightSideCollider.GetRaycastHit ();
			
			if(currentFacingDirection <= 0 || Velocity.x < 0)
			{
				if(leftHit.collider != null)
				{
					moveDirection.horizontalDirection = Direction.None;
					pushDistance = 0f;
					// Penetration is cast length minus hit distance. With length 0.33, look-ahead
					// 0.05 and fraction 0.5, that is 0.33 − 0.19 = 0.14 of overlap.
					float penetration = leftSideCollider.Length - leftHit.fraction * (leftSideCollider.Length + leftSideCollider.LookAhead);
					if(penetration > mostPenetratingFraction)
					{
						mostPenetratingFraction = penetration;
						axis = -1;
					}
				}
			}

			if (currentFacingDirection >= 0 || Velocity.x > 0) {
				if (rightHit.collider != null) {
					moveDirection.horizontalDirection = Direction.None;
					pushDistance = 0f;
					float penetration = rightSideCollider.Length - rightHit.fraction * (rightSideCollider.Length + rightSideCollider.LookAhead);
					if (penetration > mostPenetratingFraction) {
						mostPenetratingFraction = penetration;
						axis = 1;
					}
				}
			}

			// Check in each raycast if we did not collide
			if (mostPenetratingFraction > 0)
			{
				// Moves away from the hit side by the overlap, then stops velocity only if it
				// still points into the obstacle, so motion away from it is kept.
				Translate(-axis * mostPenetratingFraction, 0, false);

				if(axis > 0) // We are facing right
				{
					if(Velocity.x > 0)
					{
						SetVelocityX(0);
					}
				}
				if(axis < 0) // We are facing left
				{
					if(Velocity.x < 0)
					{
						SetVelocityX(0);
					}
				}
			}
		}

		#endregion

		#region Push Back

		float pushDistance = 0f;
		float pushSpeed = 0f;
		/// <summary>
		/// Example: distance 2, time 0.5 and direction -1 give pushSpeed -4 units per second.
		/// DoUpdate then moves the character by that speed each frame until the remaining distance
		/// reaches zero.
		/// </summary>
		public void PushCharacter(float distance, float time, int direction){			
			pushDistance = distance;
			pushSpeed = (direction * distance)/ time;			    
		}
		
		private void DoPush(){

			// With FrameTime 0.02 each step is -0.08, so the remaining 2 runs out after 25 frames.
			// The last step is not shortened and may overshoot slightly.
			float pushStep = pushSpeed * TimeManager.FrameTime;
			Translate(pushStep, 0f, false);
			pushDistance -= Mathf.Abs(pushStep);			
		}

		#endregion
	}

}
