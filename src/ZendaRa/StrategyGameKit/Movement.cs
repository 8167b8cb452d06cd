using UnityEngine;

namespace ZendaRa.StrategyGameKit
{
	/// <summary>
	/// Base of the character's movements and of Attacks. Character hands control to the movement
	/// whose characterState matches its State, and runs DoMove on the one in control each frame.
	/// </summary>
	public class Movement : MonoBehaviour
	{
		/// <summary>
		/// The state this movement takes control in; each movement sets it in Start.
		/// </summary>
		[HideInInspector]
		public CharacterState characterState;

		protected Character character;

		public virtual Movement Init(Character character)
		{
			this.character = character;
			return this;
		}

		/// <summary>
		/// Moves the character for this frame; true when it did anything.
		/// </summary>
		public virtual bool DoMove()
		{
			return false;
		}

		public virtual void GainingControl()
		{
		}

		/// <summary>
		/// True keeps control, refusing the handoff.
		/// </summary>
		public virtual bool LosingControl()
		{
			return false;
		}

		public virtual AnimationState AnimationState
		{
			get { return AnimationState.IDLE; }
		}

		public virtual int AnimationPriority
		{
			get { return 0; }
		}

		public virtual int FacingDirection
		{
			get { return character.LastFacedDirection; }
		}

		/// <summary>
		/// True keeps control even when the character's state changes.
		/// </summary>
		public virtual bool ForceMaintainControl()
		{
			return false;
		}

		public virtual bool ShouldSnapToGround
		{
			get { return true; }
		}

		/// <summary>
		/// Called after the character turned around.
		/// </summary>
		public virtual void SwitchDirection()
		{
		}
	}
}
