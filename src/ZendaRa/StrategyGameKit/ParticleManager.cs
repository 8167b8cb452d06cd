using System.Collections;
using UnityEngine;

namespace ZendaRa.StrategyGameKit
{
	/// <summary>
	/// Shows effects from the pool; the prefab of each ParticleType is Effects/&lt;type&gt;.
	/// </summary>
	public class ParticleManager
	{
		private const string EFFECT_PATH = "Effects/";

		/// <summary>
		/// Seconds an effect is shown before it goes back to the pool.
		/// </summary>
		private const float EFFECT_LIFETIME = 1f;

		public static ParticleManager Instance
		{
			get { return Singleton<ParticleManager>.Instance; }
		}

		/// <summary>
		/// Shows the effect at position under parent, mirrored when direction is -1. None shows
		/// nothing.
		/// </summary>
		public GameObject PlayEffect(ParticleType type, Vector3 position, Transform parent, int direction)
		{
			if (type == ParticleType.None)
			{
				return null;
			}
			GameObject effect = ResourceManager.Instance.GetObjectFromPool(EFFECT_PATH + type, true);
			if (effect == null)
			{
				return null;
			}
			effect.transform.SetParent(parent);
			effect.transform.position = position;
			Vector3 scale = effect.transform.localScale;
			effect.transform.localScale = new Vector3(Mathf.Abs(scale.x) * (direction < 0 ? -1 : 1), scale.y, scale.z);
			// The framework runs the return, so it happens even when the parent is hidden.
			ZendaRaFramework.Instance.StartCoroutine(ReturnEffect(effect));
			return effect;
		}

		private IEnumerator ReturnEffect(GameObject effect)
		{
			yield return new WaitForSeconds(EFFECT_LIFETIME);
			if (effect != null)
			{
				ResourceManager.Instance.ReturnObjectToPool(effect);
			}
		}
	}
}
