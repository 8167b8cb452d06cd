/*
 * Pooled projectile that flies straight along its owner's facing at speed, carrying a trigger
 * collider sized and placed from ProjectileData. It lives for distance divided by speed, then
 * returns to the pool. Each new collider it touches launches its damage boxes at its current spot
 * through a coroutine on the framework object. A NotPass projectile then retires and a DamagePass
 * one keeps flying. CreateProjectile fetches an instance, places and mirrors it, picks its physics
 * layer from owner team and target type, and calls Init.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace ZendaRa.StrategyGameKit
{		
		public class Projectile : PoolObject
		{	
				/// <summary>
				/// GameObject instance ids of colliders already handled, so one collider triggers
				/// damage once per flight.
				/// </summary>
				protected HashSet<int> targetHashSet;
				
				protected float duration;
				
				protected Rigidbody2D rigidbody2D;

				protected Character character;
				
				protected ProjectileData projectileData;

				public LayerMask targetLayerMask;

				public Rigidbody2D Rigidbody2D {
						get {
								return rigidbody2D;
						}
				}

				public Character Character {
						get {
								return character;
						}
				}

				public ProjectileData ProjectileData {
						get {
								return projectileData;
						}
				}

				public virtual void Init(ProjectileData projectileData, Character parent){
						character = parent;
						this.projectileData = projectileData;				
						// Time to cover distance at speed: distance 10 and speed 5 give 2 s.
						duration = projectileData.distance / projectileData.speed;
						
						if(rigidbody2D == null){
								rigidbody2D = GetComponent<Rigidbody2D>();					
						}
						
						if(targetHashSet == null){
								targetHashSet = new HashSet<int>();
						}
						
						switch(projectileData.boxType){
						case BoxType.Square:
								// Colliders are fetched or added once and reused across pool
								// trips, then resized on each Init.
								BoxCollider2D boxCollider = gameObject.GetComponent<BoxCollider2D>();
								if(boxCollider == null){
										boxCollider = gameObject.AddComponent<BoxCollider2D>();							
								}
								boxCollider.size = projectileData.boxSize;
								boxCollider.isTrigger = true;
								// Offsetting by half the width puts the collider's leading edge at
								// startOffset.x in local space.
								boxCollider.offset = new Vector2(projectileData.startOffset.x - projectileData.boxSize.x / 2, projectileData.startOffset.y);
								break;
						case BoxType.Circle:
								CircleCollider2D circleCollider = gameObject.GetComponent<CircleCollider2D>();
								if(circleCollider == null){
										circleCollider = gameObject.AddComponent<CircleCollider2D>();							
								}
								circleCollider.radius = projectileData.boxSize.x / 2;
								circleCollider.isTrigger = true;
								circleCollider.offset = new Vector2(projectileData.startOffset.x - projectileData.boxSize.x / 2, projectileData.startOffset.y);
								break;
						}
						
						rigidbody2D.bodyType = RigidbodyType2D.Dynamic;			
						// The velocity's sign follows LastFacedDirection, so the projectile flies
						// the way its owner faces at launch.
						rigidbody2D.velocity = new Vector2(character.LastFacedDirection * projectileData.speed,0);
						
						AudioManager.Instance.PlayTone(projectileData.toneId);
						StartCoroutine(Remove());
						
				}
				
				private IEnumerator Remove(){
						yield return new WaitForSeconds(duration);
				
						ResourceManager.Instance.ReturnObjectToPool(gameObject);
						targetHashSet.Clear();					
				}
				
				private void OnTriggerEnter2D(Collider2D collider){
						// Repeated contacts with the same GameObject are ignored for the rest of
						// the flight.
						int instanceId = collider.gameObject.GetInstanceID();
						if(targetHashSet.Contains(instanceId)){
								return;
						}
						targetHashSet.Add(instanceId);			
						string[] damageBoxArray = projectileData.damageBoxs.Split("|"[0]);
						
						// Any other pass-through type records the hit but launches nothing.
						switch(projectileData.passThroughType){
						case PassThroughType.NotPass:
								// Runs on ZendaRaFramework.Instance so the delayed segments do not
								// depend on this object staying active after it is pooled.
								ZendaRaFramework.Instance.StartCoroutine(LauchDamageBox(damageBoxArray));	
								ResourceManager.Instance.ReturnObjectToPool(gameObject);
								targetHashSet.Clear();					
								break;
						case PassThroughType.DamagePass:
								ZendaRaFramework.Instance.StartCoroutine(LauchDamageBox(damageBoxArray));	
								break;
						}					
								
				}

				public static void CreateProjectile(ProjectileData projectileData, Character character, Vector3 basePosition, int direction){
						GameObject projectileObject = ResourceManager.Instance.GetObjectFromPool(projectileData.resourcePath,true,5,typeof(Projectile),false);
						// Subtracting startOffset makes the collider, placed at startOffset by
						// Init, land at offset: with direction 1, offset.x 1, startOffset.x 0.4
						// and boxSize.x 0.6, the object sits 0.6 ahead of basePosition and the
						// collider's leading edge at 1.0.
						projectileObject.transform.position = basePosition + new Vector3(direction * (projectileData.offset.x - projectileData.startOffset.x), projectileData.offset.y - projectileData.startOffset.y, projectileData.offset.z);
						// A negative x scale mirrors sprite and collider offsets for leftward
						// shots; LauchDamageBox reads this sign back.
						projectileObject.transform.localScale = new Vector3(direction, 1, 1);
						// Shots at enemies use the owner's side projectile layer, shots at its own
						// team use the other side's layer, and All uses a shared layer.
						if(character.CharacterType == CharacterType.Player){
							switch(projectileData.targetType){
							case TargetType.Opponent:
							case TargetType.NearestOpponent:
								projectileObject.layer = LayerMask.NameToLayer("PlayerProjectile");
								break;
							case TargetType.Myself:
							case TargetType.Teammate:
								projectileObject.layer = LayerMask.NameToLayer("OpponentProjectile");
								break;
							case TargetType.All:
								projectileObject.layer = LayerMask.NameToLayer("AllProjectile");
								break;
							}
						}else if(character.CharacterType == CharacterType.Opponent){
							switch(projectileData.targetType){
							case TargetType.Opponent:
							case TargetType.NearestOpponent:
								projectileObject.layer = LayerMask.NameToLayer("OpponentProjectile");
								break;
							case TargetType.Myself:
							case TargetType.Teammate:
								projectileObject.layer = LayerMask.NameToLayer("PlayerProjectile");
								break;
							case TargetType.All:
								projectileObject.layer = LayerMask.NameToLayer("AllProjectile");
								break;
							}
						}

						Projectile projectile = projectileObject.GetComponent<Projectile>();
						projectile.Init(projectileData, character);
				}
				
				protected virtual IEnumerator LauchDamageBox(string[] damageBoxArray){
						// Damage spawns at the collider point of the hit, read before any delay,
						// since the pooled object may fly again for another owner meanwhile.
						Vector3 basePosition = transform.position;
						int direction = transform.localScale.x > 0 ? 1 : -1;
						// Each box spawns at the saved position plus startOffset mirrored by
						// direction, with delays adding up segment after segment.
						for(int i = 0; i < damageBoxArray.Length; i ++){
								string damageBoxId = damageBoxArray[i];
								DamageBoxData damageBoxData = StrategyGameData.Instance.attackDataConfig.damageBoxDataDictionary[damageBoxId];	
								
								if(damageBoxData.delayTime > 0f){
										yield return new WaitForSeconds(damageBoxData.delayTime);
								}
								
								Vector3 colliderPosition = basePosition + new Vector3(direction * projectileData.startOffset.x, projectileData.startOffset.y, 0);
								// The effect is parented to the owner's transform, while the
								// damage box stays at the hit point.
								ParticleManager.Instance.PlayEffect(damageBoxData.effectId, colliderPosition, character.transform, direction);				
								DamageBox.CreateDamageBox(damageBoxData,character,colliderPosition,direction);			
						}
						
				}

		}
}
