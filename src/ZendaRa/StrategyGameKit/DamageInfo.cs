/*
 * Wraps the DamageBox behind a hit. DamageInfoEventArgs carries it in events. Its setter is
 * protected, so one args object can be reused through UpdateDamageInfoEventArgs or by subclasses.
 */
using LitJson;
using System;
using UnityEngine;
using UnityEngine.UI;
using ZendaRa.StrategyGameKit;

namespace ZendaRa.StrategyGameKit
{
	public class DamageInfo {

		private DamageBox damageBox;

		public DamageInfo(DamageBox damageBox)
		{
			this.damageBox = damageBox;
		}

		public DamageBox DamageBox
		{
			get{ return damageBox; }	
		}
	}

	public class DamageInfoEventArgs : EventArgs 
	{
		public DamageInfoEventArgs()
		{
		}

		public DamageInfoEventArgs(DamageInfo damageInfo)
		{
			DamageInfo = damageInfo;
		}

		public DamageInfo DamageInfo
		{
			get;
			protected set;
		}

		public virtual void UpdateDamageInfoEventArgs(DamageInfo damageInfo)
		{
			DamageInfo = damageInfo;
		}
	}
}
