/*
 * Turns the four serialized lists into id-keyed dictionaries. Init must run after the lists are
 * filled and before any lookup. Each list must be non-null, and an id that is repeated or null
 * makes ToDictionary throw.
 */
using LitJson;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace ZendaRa.StrategyGameKit
{
	[Serializable]
	public class AttackDataConfig
	{
		public List<AttackData>	attackDataList;
		public Dictionary<string, AttackData>	attackDataDictionary;
		public List<ProjectileData>	projectileDataList;
		public Dictionary<string, ProjectileData>	projectileDataDictionary;
		public List<DamageBoxData> damageBoxDataList;
		public Dictionary<string, DamageBoxData>	damageBoxDataDictionary;
		public List<BuffData>			buffDataList;
		public Dictionary<string, BuffData>			buffDataDictionary;

		public void Init()
		{
			attackDataDictionary = attackDataList.ToDictionary(ad => ad.id, ad => ad);
			projectileDataDictionary = projectileDataList.ToDictionary(pd => pd.id, pd => pd);
			damageBoxDataDictionary = damageBoxDataList.ToDictionary(dd => dd.id, dd => dd);
			buffDataDictionary = buffDataList.ToDictionary(bd => bd.id, bd => bd);
		}
	}

}
