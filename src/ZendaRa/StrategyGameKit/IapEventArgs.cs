using System;
using UnityEngine;
using UnityEngine.UI;

namespace ZendaRa.StrategyGameKit
{
	/// <summary>
	/// Result of an in-app purchase attempt together with the product concerned.
	/// </summary>
	public class IapEventArgs : EventArgs
	{

		public IapEventArgs(bool success, IapProduct product)
		{
			Success = success;
			this.IapProduct = product;
		}

		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="IapEventArgs"/> success.
		/// </summary>
		/// <value><c>true</c> if success; otherwise, <c>false</c>.</value>
		public virtual bool Success
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the product.
		/// </summary>
		/// <value>The product.</value>
		public virtual IapProduct IapProduct
		{
			get;
			set;
		}

	}
}
