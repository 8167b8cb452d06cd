using UnityEngine;

namespace ZendaRa.StrategyGameKit
{
	public static class Utility
	{
		/// <summary>
		/// Puts the transform and everything below it on the layer.
		/// </summary>
		public static void SetLayerId(Transform root, int layer)
		{
			root.gameObject.layer = layer;
			for (int i = 0; i < root.childCount; i++)
			{
				SetLayerId(root.GetChild(i), layer);
			}
		}
	}
}
