/*
 * Serializable record pairing a character id with two compose ids, gold costs and a success rate.
 */
using System;
using UnityEngine;

namespace ZendaRa.StrategyGameKit
{
    [Serializable]
    public class CharacterComposeData
    {
        public string characterId;
        public string characterCompose1;
        public string characterCompose2;
        public int gold;
        public float successRate;
        public int successNeedGold;
    }
}
