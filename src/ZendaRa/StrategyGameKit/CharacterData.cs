/*
 * One character's stats. The same type serves as the configured template, keyed by modelId, and as
 * an owned character, keyed by its row id in the character table. Assigning MaxBlood, AttackValue
 * or DefenceValue writes that column for this id through dbAccess. The matching Set methods change
 * only the field, for loading values that are already stored.
 */
using LitJson;
using Mono.Data.Sqlite;
using System;
using UnityEngine;

namespace ZendaRa.StrategyGameKit
{
    [Serializable]
    public class CharacterData
    {
        public string id;
        public string modelId;
        public string attacks;

		[SerializeField] 
        private float maxBlood;
        public float bloodStars;

		[SerializeField] 
		private float	attackValue;
        public float attackStars;

		[SerializeField]
		private float   defenceValue = 1;
        public string	resourcePath;
        public float	attackRange;
	    public string	icon;

        public int		gold;
        public float	speed;
        public string	name;
        public string	destription;
	    public string	specialDescription;

        public int		quality;

        public float	crit;

        public ParticleType		deathEffeckId;

        /// <summary>
        /// Clone does not copy this, so each owned character needs it assigned before a
        /// write-through setter or RemoveFromDatabase is used.
        /// </summary>
        public DbAccess dbAccess;

        public void RemoveFromDatabase()
        {
            dbAccess.Delete("character", new string[] { "id" }, new string[] { id });
        }

        public float MaxBlood
        {
            get
            {
                return maxBlood;
            }
            set
            {
                maxBlood = value;
                // The float is stored as its string form, and only this one column is updated.
                dbAccess.UpdateInto("character", new string[] { "blood" }, new string[] { maxBlood + string.Empty }, " id=" + id);
            }
        }

        /// <summary>
        /// Does not write to the database; used when the value has just been read from it.
        /// </summary>
        public void SetMaxBlood(float blood)
        {
            maxBlood = blood;
        }

        public float AttackValue
        {
            get
            {
                return attackValue;
            }

            set
            {
                attackValue = value;
                dbAccess.UpdateInto("character", new string[] { "attack_value" }, new string[] { attackValue + string.Empty }, " id=" + id);
            }
        }

        public void SetAttackValue(float value)
        {
            attackValue = value;
        }

        public float DefenceValue
        {
            get
            {
                return defenceValue;
            }

            set
            {
                defenceValue = value;
                dbAccess.UpdateInto("character", new string[] { "defence_value" }, new string[] { defenceValue + string.Empty }, " id=" + id);
            }
        }

        public void SetDefenceValue(float value)
        {
            defenceValue = value;
        }

        /// <summary>
        /// Copies every stat and text field, id included, but not dbAccess. A caller that needs a
        /// different id must overwrite it afterwards.
        /// </summary>
        public void Clone(CharacterData source)
        {
            id = source.id;
            modelId = source.modelId;
            attacks = source.attacks;
            maxBlood = source.maxBlood;
            bloodStars = source.bloodStars;
            attackValue = source.attackValue;
            attackStars = source.attackStars;
            defenceValue = source.defenceValue;
            resourcePath = source.resourcePath;
            attackRange = source.attackRange;
            icon = source.icon;
            gold = source.gold;
            speed = source.speed;
            crit = source.crit;
            name = source.name;
	        specialDescription = source.specialDescription;
            destription = source.destription;
            quality = source.quality;
			deathEffeckId = source.deathEffeckId;
        }
    }
}
