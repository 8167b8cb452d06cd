using System;

namespace ZendaRa.StrategyGameKit
{
	/// <summary>
	/// The new and the previous animation state of a character; one instance is reused for each
	/// change.
	/// </summary>
	public class AnimationEventArgs : EventArgs
	{
		public AnimationEventArgs(AnimationState state, AnimationState previousState)
		{
			UpdateAnimationEventArgs(state, previousState);
		}

		public AnimationState State { get; protected set; }

		public AnimationState PreviousState { get; protected set; }

		public virtual void UpdateAnimationEventArgs(AnimationState state, AnimationState previousState)
		{
			State = state;
			PreviousState = previousState;
		}
	}
}
