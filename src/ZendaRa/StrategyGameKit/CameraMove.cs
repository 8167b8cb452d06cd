using UnityEngine;

namespace ZendaRa.StrategyGameKit
{
	/// <summary>
	/// Sits on the battle camera and tells how far the characters may walk.
	/// </summary>
	public class CameraMove : MonoBehaviour
	{
		public static CameraMove Instance;

		protected Camera battleCamera;

		void Awake()
		{
			Instance = this;
			battleCamera = GetComponent<Camera>();
		}

		/// <summary>
		/// x is the left and y the right bound of the view in world space.
		/// </summary>
		public Vector2 ScreenLimitation
		{
			get
			{
				float halfWidth = battleCamera.orthographicSize * battleCamera.aspect;
				return new Vector2(transform.position.x - halfWidth, transform.position.x + halfWidth);
			}
		}
	}
}
