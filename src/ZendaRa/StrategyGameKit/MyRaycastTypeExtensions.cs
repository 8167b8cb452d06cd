/*
 * True when every bit set in type is also set in container.
 */
using UnityEngine;

namespace ZendaRa.StrategyGameKit
{
	public static class MyRaycastTypeExtensions
	{
		public static bool Contains(this MyRaycastType container, MyRaycastType type)
		{
			if ((container & type) == type) return true;
			return false;
		}
	}
}
