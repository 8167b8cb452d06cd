using UnityEngine;

namespace ZendaRa.StrategyGameKit
{
	/// <summary>
	/// Sits on the model and mirrors it to the character's facing each time the character turns.
	/// </summary>
	public class UnitySpriteDirectionFacer : MonoBehaviour
	{
		protected Character character;

		void Awake()
		{
			character = GetComponentInParent<Character>();
			character.SwitchFaceDireciton += OnSwitchFaceDirection;
		}

		void OnDestroy()
		{
			character.SwitchFaceDireciton -= OnSwitchFaceDirection;
		}

		protected virtual void OnSwitchFaceDirection(object sender, System.EventArgs e)
		{
			Vector3 scale = transform.localScale;
			transform.localScale = new Vector3(Mathf.Abs(scale.x) * character.LastFacedDirection, scale.y, scale.z);
		}
	}
}
