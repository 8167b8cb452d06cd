/*
 * Pooled hit area that, each frame of its life, overlaps a box or circle against the layers picked
 * by its owner's team and target type, and damages the new hurt boxes it finds. Each hurt box is
 * hit once per lifetime, tracked in targetHashSet, which is cleared whenever the object returns to
 * the pool. The nearest-opponent type damages a single target and retires the box at once. Hit
 * targets may also get the box's buff, and CreateDamageBox fetches, places and initialises an
 * instance.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace ZendaRa.StrategyGameKit
{
		public class DamageBox: PoolObject
		{
				/// <summary>
				/// Overlaps beyond ten in one frame are dropped by the non-alloc casts.
				/// </summary>
				private const int MAX_HIT = 10;

				protected float duration;
				
				/// <summary>
				/// Instance ids of hurt boxes already damaged, so a box lasting many frames hits
				/// each one only once.
				/// </summary>
				protected HashSet<int> targetHashSet;

				protected DamageBoxData damageBoxData;

				protected Character character;
				
				protected RaycastHit2D[] raycastHit2DArray;
				
				protected CharacterHurtBox[] targetCharacterHurBoxArray;
				
				protected int layerMask;

				public DamageBoxData DamageBoxData {
						get {
								return damageBoxData;
						}
				}

				public Character Character {
						get {
								return character;
						}
				}
				
				public virtual void Init(DamageBoxData damageBoxData, Character parent){	
						raycastHit2DArray = new RaycastHit2D[MAX_HIT];			
						targetCharacterHurBoxArray = new CharacterHurtBox[MAX_HIT];
						
						character = parent;
						this.damageBoxData = damageBoxData;
						duration = damageBoxData.duration;
						
						if(targetHashSet == null){
								targetHashSet = new HashSet<int>();		
						}
						
						// Opponent targets map to the other team's layer, Myself and Teammate to
						// the owner's own, All to both. An owner of any other type leaves
						// layerMask as it was.
						if(character.CharacterType == CharacterType.Player){
								switch(damageBoxData.targetType){
								case TargetType.Opponent:
								case TargetType.NearestOpponent:
										layerMask = 1 << LayerMask.NameToLayer("Opponent");
										break;
								case TargetType.Myself:
								case TargetType.Teammate:
										layerMask = 1 << LayerMask.NameToLayer("Player");
										break;
								case TargetType.All:
										layerMask = 1 << LayerMask.NameToLayer("Player") | 1 << LayerMask.NameToLayer("Opponent");
										break;
								}
						}else if(character.CharacterType == CharacterType.Opponent){
								switch(damageBoxData.targetType){
								case TargetType.Opponent:
								case TargetType.NearestOpponent:
										layerMask = 1 << LayerMask.NameToLayer("Player");
										break;
								case TargetType.Myself:
								case TargetType.Teammate:
										layerMask = 1 << LayerMask.NameToLayer("Opponent");
										break;
								case TargetType.All:
										layerMask = 1 << LayerMask.NameToLayer("Player") | 1 << LayerMask.NameToLayer("Opponent");
										break;
								}
						}

						AudioManager.Instance.PlayTone(damageBoxData.toneId);
						
						StartCoroutine(Remove());
				}
				
				/// <summary>
				/// Ends the box after its duration and clears the set so the pooled object starts
				/// fresh on reuse.
				/// </summary>
				private IEnumerator Remove(){
						yield return new WaitForSeconds(duration);
						ResourceManager.Instance.ReturnObjectToPool(gameObject);

						targetHashSet.Clear();		
				}
				
				private void Update(){		
						int hitCount = 0;
						
						switch(damageBoxData.boxType){
						case BoxType.Square:
								// Zero direction and zero distance make the cast a pure overlap
								// test at the current position; the circle's radius is half of
								// boxSize.x.
								hitCount = Physics2D.BoxCastNonAlloc(new Vector2(transform.position.x,transform.position.y), damageBoxData.boxSize, 0, Vector2.zero, raycastHit2DArray, 0, layerMask);

								break;
						case BoxType.Circle:
								hitCount = Physics2D.CircleCastNonAlloc(new Vector2(transform.position.x,transform.position.y), damageBoxData.boxSize.x / 2f, Vector2.zero, raycastHit2DArray, 0, layerMask);
								
								break;
						}		
						
						if(hitCount <= 0){					
								return;							
						}
						
						int instanceId = 0;
						
						int targetCount = 0;
						
						for(int i = 0; i < hitCount; i ++){							
								CharacterHurtBox characterHurtBox = raycastHit2DArray[i].collider.gameObject.GetComponent<CharacterHurtBox>();								

								if(characterHurtBox == null){
										continue;
								}

								// Myself boxes count only the owner's own hurt box.
								if(damageBoxData.targetType == TargetType.Myself
								   &&characterHurtBox != null && characterHurtBox.Character != character){
										continue;		
								}
								
								instanceId = characterHurtBox.GetInstanceID();
								if(targetHashSet.Contains(instanceId)){
										continue;
								}								
								
								targetHashSet.Add(instanceId);
								
								// Surviving hurt boxes are packed to the front of the array, and
								// targetCount says how many.
								targetCharacterHurBoxArray[targetCount ++] = characterHurtBox;
						}

						if(targetCount <= 0){
								return;
						}
						
						// One DamageInfo, built from this box, goes to every target hit this
						// frame.
						DamageInfo damageInfo = new DamageInfo(this);

						//截止到目前为止被损击中的作为最近角色
						if(damageBoxData.targetType == TargetType.NearestOpponent){
								float minDistance = float.MaxValue;
								float characterX = character.transform.position.x;
								int index = 0;
								float acceptGap = 0.03f;
								int topLayerIndex = -1;

								// Keeps every target within 0.03 of the smallest horizontal
								// distance, then picks the highest SortingOrder among them:
								// distances 1.00, 1.02 and 1.50 keep the first two, and the one
								// drawn on top is hit.
								for(int i = 0; i < targetCount; i ++){
										float distance = Mathf.Abs(characterX - targetCharacterHurBoxArray[i].transform.position.x);
										if(minDistance > distance){											
												minDistance = distance;				
										}
								}

								for(int i = 0; i < targetCount; i ++){
										float distance = Mathf.Abs(characterX - targetCharacterHurBoxArray[i].transform.position.x);
										if(Mathf.Abs(distance - minDistance) < acceptGap ){
												// Compacts the kept targets in place; index never
												// passes i, so no unread entry is overwritten.
												targetCharacterHurBoxArray[index ++] = targetCharacterHurBoxArray[i];
										}
								}

								int maxSortOrder = int.MinValue;

								for(int i = 0; i < index; i ++){
										int sortOrder = targetCharacterHurBoxArray[i].Character.SortingOrder;
										if(maxSortOrder < sortOrder){
												maxSortOrder = sortOrder;
												topLayerIndex = i;
										}
								}

								if(topLayerIndex != -1){
										// Only one target takes damage, and the box goes back to
										// the pool right away so it can't hit again.
										targetCharacterHurBoxArray[topLayerIndex].Damage(damageInfo);	

										ResourceManager.Instance.ReturnObjectToPool(gameObject);

										targetHashSet.Clear();
										DealWithBuffIfExist(targetCharacterHurBoxArray[topLayerIndex].Character);
								}
						}else{
								for(int i = 0; i < targetCount; i ++){
										targetCharacterHurBoxArray[i].Damage(damageInfo);	

										DealWithBuffIfExist(targetCharacterHurBoxArray[i].Character);
								}	
						}
				}
				
				/// <summary>
				/// Looks up the box's buffId and, for a Cure buff, adds a BuffCure to the hit
				/// character and plays its effect there; other buff types and unknown ids do
				/// nothing. The character parameter is the target, not the box's owner.
				/// </summary>
				protected void DealWithBuffIfExist(Character character){
						Buff buff = null;

						string buffId = damageBoxData.buffId;
						var dict = StrategyGameData.Instance.attackDataConfig.buffDataDictionary;
						if(dict.ContainsKey(buffId)){
								BuffData data = dict[buffId];
								
								switch(data.buffType){
								case BuffType.Cure:
										buff = character.gameObject.AddComponent<BuffCure>();
										buff.Init(data, character);
										// flipX is 1 when the box lies right of the target, else
										// -1.
										int flipX = transform.position.x > character.transform.position.x ? 1 : -1;
										ParticleManager.Instance.PlayEffect(data.effectId, character.transform.position, character.transform, flipX);
										
										break;
								}
						}
				}
				
				/// <summary>
				/// Fetches a box from the "damage_box" pool and places it at basePosition plus
				/// offset, with x mirrored by direction: offset.x 0.5 and direction -1 put it 0.5
				/// units left. Nothing happens if the pool returns null.
				/// </summary>
				public static void CreateDamageBox(DamageBoxData damageBoxData, Character character, Vector3 basePosition, int direction){					
						var damageBox = ResourceManager.Instance.GetObjectFromPool("damage_box",true,5,typeof(DamageBox),true);
						if(damageBox != null){
								damageBox.transform.position = basePosition + new Vector3(direction * damageBoxData.offset.x,damageBoxData.offset.y,damageBoxData.offset.z);
								
								damageBox.GetComponent<DamageBox>().Init(damageBoxData, character);
						}			

				}
		}
}
