using UnityEngine;

namespace ZendaRa.StrategyGameKit
{
	/// <summary>
	/// One ray of a character. The foot ray starts Length above the feet (Extent.y) and points down;
	/// a side ray starts Length inside the side at Extent.x and points out of it. A hit closer than
	/// Length therefore means the character overlaps what it hit.
	/// </summary>
	public abstract class BasicRaycast
	{
		protected int layerMask;

		protected float length;

		public abstract int LayerMask { get; set; }

		public virtual float Length
		{
			get { return length; }
			set { length = value; }
		}

		public float LookAhead { get; set; }

		public Vector3 Extent { get; set; }

		public Transform Transform { get; set; }

		public MyRaycastType RaycastType { get; set; }

		public bool Disabled { get; set; }

		public virtual Vector2 GetDirection()
		{
			if (RaycastType.Contains(MyRaycastType.FOOT))
			{
				return Vector2.down;
			}
			return RaycastType.Contains(MyRaycastType.SIDE_LEFT) ? new Vector2(-1, 0) : new Vector2(1, 0);
		}

		public virtual Vector2 WorldPosition
		{
			get
			{
				Vector2 direction = GetDirection();
				Vector3 edge = RaycastType.Contains(MyRaycastType.FOOT) ? new Vector3(0, Extent.y) : Extent;
				return Transform.position + edge - (Vector3)(direction * Length);
			}
		}

		public virtual RaycastHit2D GetRaycastHit()
		{
			return Physics2D.Raycast(WorldPosition, GetDirection(), Length + LookAhead, LayerMask);
		}
	}
}
