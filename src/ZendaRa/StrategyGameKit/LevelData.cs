/*
 * Serializable level layout. A stage lists waves as string arrays and has a spawn chance and a
 * gold reward. Hunt stages give four per-quality monster counts and a reward. MissionConfig keeps
 * the current mode outside the inspector.
 */
using System;
using UnityEngine;

namespace ZendaRa.StrategyGameKit
{
    [Serializable]
    public class WaveData
    {
        public string[] oneWaveArray;
    }

    [Serializable]
    public class StageData
    {
        public int stageId;
		public float chance;
        public WaveData[] allWaveArray;
	    public int goldReward;
    }

    [Serializable]
    public class HuntStageData
    {
        public int stageId;
        public int qualityMonster0;
        public int qualityMonster1;
        public int qualityMonster2;
        public int qualityMonster3;
	    public int goldReward;
    }

    [Serializable]
    public class MissionConfig
    {
		[HideInInspector]
		public GameMode	currentGameMode;
    }
}
