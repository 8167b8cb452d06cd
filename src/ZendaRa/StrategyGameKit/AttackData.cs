/*
 * Serializable configuration records for attacks, projectiles, damage boxes and buffs. Each
 * record's id is its key in the lookups that AttackDataConfig builds. The string fields segments,
 * damageBoxs and buffId hold references to other records by text. CharacterHurtBox reads the
 * damage box fields when a hit lands.
 */
using System;
using UnityEngine;

namespace ZendaRa.StrategyGameKit
{
    [Serializable]
    public class AttackData
    {
        public string id;
        public AttackType attackType;
        public PropType propType;
        public bool startActive;
        public string name;
        public string description;
	    public string skillDescription;
        public string icon;
        public AnimationState animation;
        public string segments;
        public float coolDownTime;
        public bool isActive;
    }

    [Serializable]
    public class ProjectileData
    {
        public string id;
        public TargetType targetType;
        public PassThroughType passThroughType;
        public Vector3 offset;
        public BoxType boxType;
        public Vector2 startOffset;
        public Vector2 boxSize;
        public float delayTime;
        public float distance;
        public float speed;
        public string resourcePath;
        public string damageBoxs;
        public ToneType toneId;
        public ParticleType launchEffectId;
        public float parentShiftTime;
        public float parentShift;
        public string remark;
    }

    [Serializable]
    public class DamageBoxData
    {
        public string id;
        /// <summary>
        /// Multiplier on the attacker's AttackValue before the target's defence is subtracted.
        /// </summary>
        public float damageRate;
        public TargetType targetType;
        public BoxType boxType;
        public Vector3 offset;
        public Vector2 boxSize;
        public ParticleType effectId;
        public float effectDelayTime;
        public float delayTime;
        public float duration;
        public float parentShiftTime;
        public float parentShift;
        /// <summary>
        /// Works only together with a target that has a BlastUpMovement; otherwise the hit falls
        /// through to the hold logic.
        /// </summary>
        public bool canBlastUp;
        public float blastUpHeigh;
        /// <summary>
        /// targetShift divided by targetShiftTime gives the blast-up speed: a shift of 3 over 0.5
        /// moves at 6.
        /// </summary>
        public float targetShiftTime;
        public float targetShift;
        /// <summary>
        /// A value above 0 is needed for the target to enter the DAMAGED state and be held.
        /// </summary>
        public float targetHoldDuration;
        public ParticleType targetEffectId;
        public string buffId;
        public ToneType toneId;
    }

    [Serializable]
    public class BuffData
    {
	    public string id;
        public BuffType buffType;
        public float duration;
        public float value;
        public float interval;
        public ParticleType effectId;
	    public int skillLevel;
    }
}
