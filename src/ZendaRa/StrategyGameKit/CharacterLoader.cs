/*
 * Spawns a team of characters from an array of id strings and tracks both teams in lists. Players
 * are placed in a row at x values above a base x, and opponents in a row below it. Each spawned
 * prefab is initialized as a Character and its blood panel is set to full. Init must be called
 * before GenerateOneTeam, because the lists are created there. PositionRegression later packs the
 * living players against the lowest allowed screen x.
 */
using UnityEngine;

using System.Collections.Generic;

namespace ZendaRa.StrategyGameKit
{
	/// <summary>
	/// Spawns and positions the player and opponent teams.
	/// </summary>
	public class CharacterLoader : MonoBehaviour
	{

		#region Fields
		/// <summary>
		/// Set in Awake and cleared in OnDestroy, so it is null before this loader wakes and after
		/// it is destroyed.
		/// </summary>
		public static CharacterLoader Instance;
		/// <summary>
		/// Spacing between neighbours, and the fixed y at which every character stands.
		/// </summary>
		private const float CHARACTER_GAP = 1f;
		private const float CHARACTER_POSITION_Y = -1.78f;
		#endregion

		void Awake()
		{		
            CharacterLoader.Instance = this;
		}
	
		void OnDestroy()
		{	
			CharacterLoader.Instance = null;
		}

        public List<Character> OpponentTeamList { get; protected set; }
        public List<Character> PlayerTeamList { get;  protected set; }

        /// <summary>
        /// Counts of ids that are not "-1", set when each team is generated.
        /// </summary>
        public int ActivePlayer { get;  set; }
        public int ActiveOpponent { get;  set; }

		#region Properties

		#endregion

		#region Methods
        public void Init()
        {
            PlayerTeamList = new List<Character>();
            OpponentTeamList = new List<Character>();        
        }

        /// <summary>
        /// Entries equal to "-1" are left out of the count. During spawning any id that parses
        /// below zero is skipped, and a non-numeric id throws from int.Parse. For example,
        /// ["3","-1","5"] counts 2 and spawns two characters.
        /// </summary>
        public void GenerateOneTeam(string[] teamArray, float basePositionX, CharacterType characterType)
        {
            Dictionary<string, CharacterData> dataDictionary = null;

            if (characterType == CharacterType.Player)
            {
                int aliveCount = 0;
                for (int i = 0; i < teamArray.Length; i++)
                {
                    if (!teamArray[i].Equals("-1")) aliveCount++;                  
                }
                ActivePlayer = aliveCount;                
                dataDictionary = StrategyGameData.Instance.characterDataConfig.characterDataDictionary;
            }
            else if (characterType == CharacterType.Opponent)
            {
                int aliveCount = 0;
                for (int i = 0; i < teamArray.Length; i++)
                {
                    if (!teamArray[i].Equals("-1")) aliveCount++;
                }
                ActiveOpponent = aliveCount;
                dataDictionary = StrategyGameData.Instance.characterDataConfig.opponentDataDictionary;
            }

            for (int i = 0; i < teamArray.Length; i++)
            {
                string roleId = teamArray[i];

                if (int.Parse(roleId) < 0)
                    continue;
            
                // The prefab path comes from the team's data table. The prefab root must carry
                // Character and BloodPanel, with a MeshRenderer on its second child.
                string resourcePath = dataDictionary[roleId].resourcePath;

                GameObject roleIdTemplate = Resources.Load (resourcePath) as GameObject;
                GameObject roleIdGo = Object.Instantiate(roleIdTemplate);
                roleIdGo.transform.localScale = Vector3.one;
                Character character = roleIdGo.GetComponent<Character>();

                if (characterType == CharacterType.Player)
                {
                    // Players line up at base + (length - i) gaps, so with length 3, index 0 sits
                    // 3 gaps from the base and index 2 one gap away; higher indices draw on top
                    // through sortingOrder i.
                    roleIdGo.transform.localPosition = new Vector3(basePositionX + (teamArray.Length - i) * CHARACTER_GAP, CHARACTER_POSITION_Y, 0f);

                    roleIdGo.transform.GetChild(1).GetComponent<MeshRenderer>().sortingOrder = i;
                    character.SortingOrder = i;
                }
                else
                {
                    // Opponents go the other way, with index i at base - i gaps, and their sorting
                    // order 7 - i puts the first opponent on top.
                    roleIdGo.transform.localPosition = new Vector3(basePositionX - i * CHARACTER_GAP, CHARACTER_POSITION_Y, 0f);
                    roleIdGo.transform.GetChild(1).GetComponent<MeshRenderer>().sortingOrder = 7 - i;
                    character.SortingOrder = 7 - i;
                }
            
                // Runs after SortingOrder is set and before the panel is initialized, since the
                // panel reads MaxBlood loaded here.
                character.Initialize(characterType, roleId);
                if (characterType == CharacterType.Player)             
                {
                    PlayerTeamList.Add(character);  
                    // The panel starts full, with both current and maximum set to MaxBlood; the
                    // last flag marks the player side.
                    roleIdGo.GetComponent<BloodPanel>().Init(character.SortingOrder, character.MaxBlood, character.MaxBlood, true);
                }
                else if (characterType == CharacterType.Opponent)
                {
                    OpponentTeamList.Add(character);
                    roleIdGo.GetComponent<BloodPanel>().Init(character.SortingOrder, character.MaxBlood, character.MaxBlood, false);
                }

            }        
        }

        /// <summary>
        /// Walks players from last to first, so the last living player, spawned nearest the base,
        /// lands on the lowest allowed x and the others follow one gap apart in the same order.
        /// Dead players are neither moved nor counted.
        /// </summary>
        public void PositionRegression()
        {
            int pos = 0;
            for (int i = PlayerTeamList.Count - 1; i > -1; i--)
            {               
                if (PlayerTeamList[i].State != CharacterState.DEAD)
                {
                    PlayerTeamList[i].transform.localPosition = new Vector3(CameraMove.Instance.ScreenLimitation.x + pos * CHARACTER_GAP, CHARACTER_POSITION_Y, 0f);
                    pos++;
                }
            }
          
        }

		#endregion
	}
}
