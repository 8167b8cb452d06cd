/*
 * Runs a timed effect on a character: Init stores its data and schedules this component's removal
 * after duration, while Update calls DoBuff every interval seconds.
 */
using UnityEngine;
using System.Collections;

namespace ZendaRa.StrategyGameKit
{		
		public class Buff : MonoBehaviour
		{
				protected float intervalTimer;
				protected BuffData buffData;
				protected Character character;
				
				public virtual void Init(BuffData buffData, Character character){
						this.buffData = buffData;
						this.character = character;
						
						StartCoroutine(Remove(buffData.duration));
				}
				
				void Update(){
						// intervalTimer starts at zero, so DoBuff fires on the first frame.
						if(intervalTimer <= 0f){
								DoBuff();
								intervalTimer = buffData.interval;
						}else{
								intervalTimer -= Time.deltaTime;
						}
				}
				
				protected virtual void DoBuff(){}		
				
				private IEnumerator Remove(float duration){
						yield return new WaitForSeconds(duration);
						// Removes only this component, not the character.
						Destroy(this);		
				}
		}
}
