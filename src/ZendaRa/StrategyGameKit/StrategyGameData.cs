/*
 * Central data asset. Init sets the static Instance before initializing the profile, the character
 * configuration and the attack lookups, in that order.
 */
using System.Collections.Generic;
using UnityEngine;
using ZendaRa;

namespace ZendaRa.StrategyGameKit
{
    [System.Serializable]
    public class ColliderBoxConfig
    {
        public string       squreBoxPrefabPath;
        public string       circleBoxPrefabPath;
    }

    public class StrategyGameData : WriteableScriptableObject
    {
        public static StrategyGameData	Instance;

		public StrategyGameProfile		profile;

        public CharacterDataConfig      characterDataConfig;

		public AttackDataConfig			attackDataConfig;

        public List<CharacterComposeData>  characterComposeDataList;

        public List<StageData>            stageDataList;

        public List<HuntStageData>         huntStageDataList;

		public MissionConfig			missionConfig;

        public ColliderBoxConfig        colliderBoxConfig;

	    public override void Init()
	    {
		    base.Init();
            // Instance is set before profile.Init, and ResetData later reaches the profile through
            // it.
            Instance = this;
            // The profile and the character configuration share the inherited DatabaseAccess
            // connection.
            profile.Init(DatabaseAccess);
	        characterDataConfig.Init(DatabaseAccess);
	        attackDataConfig.Init();
	    }
    }
}
