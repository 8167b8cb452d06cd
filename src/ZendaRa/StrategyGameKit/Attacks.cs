/*
 * Gives a character its attacks. Init reads the '|'-separated attack ids from the character's
 * data, fires passive attacks at once, and keeps the rest with per-attack cooldown timers that
 * Update counts down each frame. The calls must come in this order: WantsAttack picks the nearest
 * enemy, steers toward range and selects the first ready attack; then Attack; then FinishAttack,
 * which restarts that attack's cooldown and clears the selection. DoAttack turns an attack's
 * segment ids into timed damage boxes with effects, or projectiles, through coroutines on this
 * component, and currentAttack is -1 whenever nothing is selected.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

namespace ZendaRa.StrategyGameKit
{				
		public class Attacks : Movement 
		{
				public const float MaxYGap = 1f;
				public const float MaxScreenBoundGap = 0.2f;
				public List<AttackData> attacks;

				/// <summary>
				/// Index into attacks of the selected attack, or -1 when none is; AnimationState,
				/// CurrentAttackData, Attack and FinishAttack all key off it.
				/// </summary>
				protected int currentAttack;

				/// <summary>
				/// Seconds left, by index in attacks, before each attack may be used again; a value
				/// at or below zero means ready.
				/// </summary>
				protected float[] cooldownTimers;

				/// <summary>
				/// Full cooldown per attack, copied from AttackData so FinishAttack can restart a
				/// timer.
				/// </summary>
				protected float[] coolDownTimes;

				protected List<Character> targetTeamList;

				protected List<Character> playerTeamList;

				protected Character currentTarget;	

				protected CharacterData characterData;

				public float[] CooldownTimers {
						get{
								return cooldownTimers;
						}
				}

				public float[] CoolDownTimes{
						get{
								return coolDownTimes;
						}
				}

				public override AnimationState AnimationState {
						get { 
								if(currentAttack != -1){
										return attacks[currentAttack].animation;
								}
								return character.defaultAnimationState;
						}
				}

				public virtual AttackData CurrentAttackData {
						get {
								if(currentAttack != -1){
										return attacks[currentAttack];
								}
								return null;
						}
				}

				public override Movement Init (Character character)
				{
						base.Init(character);

						characterData = character.CharacterData;

						// Ids are walked from last to first, so attacks holds them reversed and
						// WantsAttack, which takes the first ready entry, prefers ids listed
						// later: "a|b" gives attacks [b, a]. Unknown ids are skipped.
						string[] attackArray = characterData.attacks.Split("|"[0]);

						for(int i = attackArray.Length - 1; i >= 0; i --){
								if(!StrategyGameData.Instance.attackDataConfig.attackDataDictionary.ContainsKey(attackArray[i])){
									continue;
								}

								var attackData = StrategyGameData.Instance.attackDataConfig.attackDataDictionary[attackArray[i]];	

								if(attackData.attackType == AttackType.PassiveAttack)
								{
										// Passive attacks fire once here and never enter attacks,
										// so they get no cooldown slot.
										DoAttack(attackData);
								}
								else
								{
										attacks.Add(attackData);
								}
						}

						cooldownTimers = new float[attacks.Count];	
						coolDownTimes = new float[attacks.Count];	
						
						for(int i = 0; i < coolDownTimes.Length; i ++){
								coolDownTimes[i] = attacks[i].coolDownTime;
								// startActive makes an attack usable at once; otherwise it waits a
								// full cooldown, so coolDownTime 3 means first use after 3
								// seconds.
								if(attacks[i].startActive){
										cooldownTimers[i] = 0f;	
								}else{
										cooldownTimers[i] = coolDownTimes[i];	
								}
						}

						currentAttack = -1;

						currentTarget = null;

						// An opponent targets the player team and counts the opponent team as its
						// own; every other character type gets the reverse.
						if(character.CharacterType == CharacterType.Opponent){
								targetTeamList = CharacterLoader.Instance.PlayerTeamList;
								playerTeamList = CharacterLoader.Instance.OpponentTeamList;
						}else{
								targetTeamList = CharacterLoader.Instance.OpponentTeamList;
								playerTeamList = CharacterLoader.Instance.PlayerTeamList;
						}
				
						return this;
				}
				

				void Update(){					
						// The arrays stay null until Init runs. Timers stop once at or below zero
						// and may undershoot by one frame's deltaTime, which still reads as ready.
						if(cooldownTimers != null){
								for(int i = 0; i < cooldownTimers.Length; i ++){
										if(cooldownTimers[i] > 0f){
												cooldownTimers[i] -= Time.deltaTime;
										}
								}
						}
				}
				
				/// <summary>
				/// Returns true and sets currentAttack only when the component is enabled, the
				/// character is grounded, no attack is selected, a target is within range and some
				/// active attack's timer has run out. FindAttackPosition also sets the character
				/// walking toward an out-of-range target, so a false result can still move it.
				/// </summary>
				public virtual bool WantsAttack(){				
						if(!enabled || !character.Grounded){
								return false;		
						}	
						
						if(currentAttack != -1) {
								return false;
						}

						FindCandidateTarget();

						if(currentTarget == null || !FindAttackPosition()){
							return false;			
						}

						for(int i = 0; i < attacks.Count; i ++){
								if(cooldownTimers[i] <= 0f && attacks[i].isActive){	
										currentAttack = i;
										return true;
								}
						}
						
						return false;
				}

				/// <summary>
				/// Chooses the nearest living enemy by straight-line distance whose vertical offset
				/// is within MaxYGap (1 unit). currentTarget is left null when none qualify.
				/// </summary>
				public virtual void FindCandidateTarget(){
						float minDistance = float.MaxValue;
						currentTarget = null;
						for(int i = 0; i < targetTeamList.Count; i ++){
								if(targetTeamList[i].State == CharacterState.DEAD){
										continue;
								}
								
								Vector3 targetPosition = targetTeamList[i].transform.position;			

								if(Mathf.Abs(transform.position.y - targetPosition.y) > MaxYGap){
										continue;
								}
								
								float distance = Vector3.Distance(transform.position,targetPosition);
								if(distance < minDistance){
										minDistance = distance;
										currentTarget = targetTeamList[i];
								}
						}
				}

				public virtual bool FindAttackPosition(){		
						Vector3 targetSidePosition = currentTarget.RightSidesPosition;						
						Vector3 characterSidePosition = character.RightSidesPosition;
						
						// The gap is taken between RightSidesPosition points, not transforms: side
						// x at 2 and 5 with attackRange 2.5 gives 3, so the character walks
						// instead of attacking.
						float gapX = Mathf.Abs(character.RightSidesPosition.x - currentTarget.RightSidesPosition.x);

						if(gapX > characterData.attackRange){			
								character.State = CharacterState.GROUND;	

								if(characterSidePosition.x > targetSidePosition.x){					
										character.moveDirection.horizontalDirection = Direction.Left;						
								}else{	
										character.moveDirection.horizontalDirection = Direction.Right;					
								}			
								return false;		
						}

						character.moveDirection.horizontalDirection = Direction.None;

						// When the transforms lie in one order but the side points in the other,
						// the character has crossed the target and is pushed 0.5 units away from
						// it along x.
						if(character.transform.position.x < currentTarget.transform.position.x && characterSidePosition.x > targetSidePosition.x){
								character.transform.position += new Vector3(-0.5f,0,0);
						}else if(character.transform.position.x > currentTarget.transform.position.x && characterSidePosition.x < targetSidePosition.x){
								character.transform.position += new Vector3(0.5f,0,0);
						}


						return true;
				}
				
				public virtual void Attack(){				
						// Cancels damage box, particle or projectile coroutines still pending from
						// an earlier attack on this component. currentAttack must have been set by
						// WantsAttack, since -1 is out of range for the list.
						StopAllCoroutines();
						DoAttack(attacks[currentAttack]);	
				}
				
				public void FinishAttack(){
						// The cooldown restarts only when an attack is selected and the timer
						// arrays exist.
						if(cooldownTimers != null && currentAttack != -1){
								cooldownTimers[currentAttack] = coolDownTimes[currentAttack];	
						}

						currentAttack = -1;
						character.FinishedAttack();
				}
		
				protected virtual void DoAttack(AttackData attackData){			
						if(currentTarget != null){
								Vector3 targetSidePosition = currentTarget.RightSidesPosition;						
								Vector3 characterSidePosition = character.RightSidesPosition;
								
								// Turns the character to face the current target first;
								// LastFacedDirection is 1 for right and -1 for left, and
								// SwitchDirection flips it.
								if((targetSidePosition.x > characterSidePosition.x && character.LastFacedDirection == -1)
								   ||(targetSidePosition.x < characterSidePosition.x && character.LastFacedDirection == 1)){
										character.SwitchDirection();	
								}	
						}					

						switch(attackData.attackType){
						case AttackType.NormalAttack:
								break;
						case AttackType.Skill:
								break;
						case AttackType.PassiveAttack:
								// Passive attacks finish through the character's Attacks component
								// straight away, before their segments run.
								character.Attacks.FinishAttack();
								break;
						}
						
						// Segment ids are keys into the damage box or projectile dictionary,
						// chosen by propType.
						var attckArray = attackData.segments.Split("|"[0]);
						
						
						switch(attackData.propType){
						case PropType.DamageBox:
								// The two coroutines run side by side with separate delay fields,
								// so a hit and its effect can be timed apart.
								StartCoroutine(LauchDamageBox(attckArray));	
								StartCoroutine(PlayDamageBoxParticle(attckArray));	
								break;
						case PropType.Projectile:
								StartCoroutine(LauchProjectile(attckArray));	
								break;
						}			
				}

				/// <summary>
				/// Spawns each segment's box in order, with delays waited one after another so they
				/// add up: delays 0.2 and 0.3 spawn boxes at 0.2 s and 0.5 s. Each box is placed
				/// from the character's side position at spawn time, so it follows movement during
				/// the wait; a missing id throws KeyNotFoundException from the dictionary indexer.
				/// </summary>
				protected virtual IEnumerator LauchDamageBox(string[] segmentArray){
						for(int i = 0; i < segmentArray.Length; i ++){
								string damageBoxId = segmentArray[i];
								
								DamageBoxData damageBoxData = StrategyGameData.Instance.attackDataConfig.damageBoxDataDictionary[damageBoxId];	
								
								if(damageBoxData.delayTime > 0f){
										yield return new WaitForSeconds(damageBoxData.delayTime);
								}

								if(damageBoxData.parentShift > 0f){
										// A positive parentShift pushes the attacker along its
										// facing for parentShiftTime before the box appears.
										character.PushCharacter(damageBoxData.parentShift,damageBoxData.parentShiftTime, character.LastFacedDirection);
								}
								
								DamageBox.CreateDamageBox(damageBoxData,character,character.RightSidesPosition,character.LastFacedDirection);			
						}	
				}

				/// <summary>
				/// Walks the same segment list as LauchDamageBox but waits effectDelayTime and
				/// plays each effect parented to the character.
				/// </summary>
				protected virtual IEnumerator PlayDamageBoxParticle(string[] segmentArray){
						for(int i = 0; i < segmentArray.Length; i ++){
								string damageBoxId = segmentArray[i];
								
								DamageBoxData damageBoxData = StrategyGameData.Instance.attackDataConfig.damageBoxDataDictionary[damageBoxId];	
								
								if(damageBoxData.effectDelayTime > 0f){
										yield return new WaitForSeconds(damageBoxData.effectDelayTime);
								}
								
								ParticleManager.Instance.PlayEffect(damageBoxData.effectId, character.RightSidesPosition, character.transform, character.LastFacedDirection);			
						}	
				}

				/// <summary>
				/// For each segment: wait, optionally push the attacker, play the launch effect,
				/// then spawn the projectile. Delays add up as in LauchDamageBox.
				/// </summary>
				protected virtual IEnumerator LauchProjectile(string[] segmentArray){
						for(int i = 0; i < segmentArray.Length; i ++){
								string projectileId = segmentArray[i];
								
								ProjectileData projectileData = StrategyGameData.Instance.attackDataConfig.projectileDataDictionary[projectileId];	

							if(projectileData.delayTime > 0f){
								yield return new WaitForSeconds(projectileData.delayTime);
							}

							if(projectileData.parentShift > 0f){
								character.PushCharacter(projectileData.parentShift, projectileData.parentShiftTime, character.LastFacedDirection);
							}
								
							ParticleManager.Instance.PlayEffect(projectileData.launchEffectId, character.RightSidesPosition, character.transform, character.LastFacedDirection);

							Projectile.CreateProjectile(projectileData,character,character.RightSidesPosition,character.LastFacedDirection);			
						}	

				}
		}
}
