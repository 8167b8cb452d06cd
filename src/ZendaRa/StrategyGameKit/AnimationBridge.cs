using Spine.Unity;
using System.Collections;
using UnityEngine;

namespace ZendaRa.StrategyGameKit
{
	/// <summary>
	/// Sits on the model beside its SkeletonAnimation. It plays the Spine animation named by each new
	/// AnimationState of the character, and ends each attack once its animation has played through,
	/// so that the next attack can start.
	/// </summary>
	public class AnimationBridge : MonoBehaviour
	{
		protected Character character;

		protected SkeletonAnimation skeletonAnimation;

		protected bool attackPlaying;

		void Awake()
		{
			character = GetComponentInParent<Character>();
			skeletonAnimation = GetComponent<SkeletonAnimation>();
			character.AnimationBridge = this;
			character.ChangeAnimationState += OnChangeAnimationState;
		}

		void OnDestroy()
		{
			character.ChangeAnimationState -= OnChangeAnimationState;
		}

		protected virtual void OnChangeAnimationState(object sender, AnimationEventArgs e)
		{
			skeletonAnimation.AnimationName = e.State.ToString();
		}

		void Update()
		{
			if (character.Attacks == null)
			{
				return;
			}
			// An attack ended from outside (hit reactions stop this bridge's coroutines) clears the
			// flag, and an attack that starts again with the same animation is still played out.
			AttackData attack = character.Attacks.CurrentAttackData;
			if (attack == null)
			{
				attackPlaying = false;
			}
			else if (!attackPlaying)
			{
				attackPlaying = true;
				StartCoroutine(PlayAttack(attack.animation));
			}
		}

		protected virtual IEnumerator PlayAttack(AnimationState state)
		{
			skeletonAnimation.AnimationName = state.ToString();
			yield return new WaitForSeconds(AnimationLength(state.ToString()));
			attackPlaying = false;
			character.Attacks.FinishAttack();
		}

		/// <summary>
		/// The length of the skeleton's animation of that name, 0 when it has none.
		/// </summary>
		public virtual float AnimationLength(string animationName)
		{
			if (skeletonAnimation.skeletonDataAsset == null)
			{
				return 0f;
			}
			Spine.Animation animation = skeletonAnimation.skeletonDataAsset.GetSkeletonData(true).FindAnimation(animationName);
			return animation == null ? 0f : animation.Duration;
		}
	}
}
