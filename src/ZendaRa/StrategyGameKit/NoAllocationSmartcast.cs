/*
 * Raycasts used for character collision checks. A disabled cast skips work and returns a shared
 * empty hit; otherwise it casts one ray, turned by the transform's rotation, against the layer
 * mask.
 */
using UnityEngine;

namespace ZendaRa.StrategyGameKit
{
	public class NoAllocationRaycast : BasicRaycast
	{
		public static RaycastHit2D EmptyRaycastHit = new RaycastHit2D();

		public override int LayerMask
		{
			get { return layerMask; }
			set { layerMask = value; }
		}
	}

	public class NoAllocationSmartcast : NoAllocationRaycast, IRaycastColliderWithIMob
	{
		#region Fields / Properties


		protected const float minFeetLength = 0.33f;

		protected IMob character;
		#endregion


		public IMob Mob 
		{ 
			get { return character; }
			set { character = value; }
		}


		/// <summary>
		/// Always reads 0.33 whatever is assigned, so every cast spans 0.33 plus LookAhead.
		/// </summary>
		public override float Length
		{
			get { return minFeetLength; }
			set { length = value; }
		}

		#region Normal Collider Methods

		public override RaycastHit2D GetRaycastHit()
		{
			if (Disabled)
                return EmptyRaycastHit;
		
			Vector3 position	= WorldPosition;			
			Vector3 direction	= Transform.rotation * GetDirection();
			float length 		= Length + LookAhead;

            return Physics2D.Raycast(position, direction, length, LayerMask);
		}
        #endregion
	}
}
