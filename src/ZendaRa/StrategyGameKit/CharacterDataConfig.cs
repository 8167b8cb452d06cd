/*
 * Holds the character templates and the player's owned characters. Init indexes templates by
 * modelId. It then rebuilds each owned character from the character table by cloning its template
 * and applying any stored stat columns. Finally it groups template model ids into four quality
 * buckets. AddCharacter and RemoveCharacter keep the owned dictionary and the table in step, so
 * both require Init to have run.
 */
using Mono.Data.Sqlite;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace ZendaRa.StrategyGameKit
{
	[Serializable]
	public class CharacterDataConfig
	{
		private DbAccess dbAccess;

		[HideInInspector]
		public Dictionary<string, CharacterData>	characterDataDictionary;
		[HideInInspector]
		public Dictionary<string, CharacterData>	opponentDataDictionary;
		public List<CharacterData>					characterDataModelList;
		public Dictionary<string, CharacterData>	characterDataModelDictionary;
		public List<List<string>>					characterQualityList;
		private const int MAX_QUALITY_LENGTH = 4;

		public void Init(DbAccess dbAccess)
		{
			this.dbAccess = dbAccess;

			// A repeated modelId in the template list throws here.
			characterDataModelDictionary = characterDataModelList.ToDictionary(cd => cd.modelId, cd => cd);
			// Holds the same template objects as characterDataModelDictionary, not copies.
			opponentDataDictionary = characterDataModelList.ToDictionary(cd => cd.modelId, cd => cd);

			characterDataDictionary = new Dictionary<string, CharacterData>();
			using (SqliteDataReader sqReader = dbAccess.ReadFullTable("character", string.Empty))
			{
				while (sqReader.Read())
				{
					string id = sqReader.GetInt32(sqReader.GetOrdinal("id")) + string.Empty;
					string modelId = sqReader.GetString(sqReader.GetOrdinal("model_id"));
				    if (!characterDataModelDictionary.ContainsKey(modelId))
				    {
				        Debug.LogError("角色模板表配置错误");
				    }
					CharacterData cd = new CharacterData();
					cd.Clone(characterDataModelDictionary[modelId]);
					// The template's id is replaced by the row id, which becomes the dictionary
					// key.
					cd.id = id;
					// A stat column that no setter has written is NULL and keeps the template's value.
					int blood = sqReader.GetOrdinal("blood");
					int attackValue = sqReader.GetOrdinal("attack_value");
					int defenceValue = sqReader.GetOrdinal("defence_value");
					if (!sqReader.IsDBNull(blood))
					{
						cd.SetMaxBlood(sqReader.GetFloat(blood));
					}
					if (!sqReader.IsDBNull(attackValue))
					{
						cd.SetAttackValue(sqReader.GetFloat(attackValue));
					}
					if (!sqReader.IsDBNull(defenceValue))
					{
						cd.SetDefenceValue(sqReader.GetFloat(defenceValue));
					}
					characterDataDictionary.Add(cd.id, cd);
					cd.dbAccess = dbAccess;
				}
			}

			// Four buckets indexed directly by quality. A template quality outside 0 to 3 throws
			// when it is added below.
			characterQualityList = new List<List<string>>();
			for(int i = 0; i < MAX_QUALITY_LENGTH; ++i)
			{
                characterQualityList.Add(new List<string>());
			}
			for (int i = 0; i < characterDataModelList.Count; i++)
			{
				CharacterData characterData = characterDataModelList[i];
				characterQualityList[characterData.quality].Add(characterData.modelId);
			}
		}

		public string AddCharacter(string modelId)
		{
			// Only model_id is written, so the new row's stat columns stay NULL and later loads
			// use the template values.
			using(dbAccess.InsertIntoSpecific("character", new string[]{ "model_id" }, new string[] { modelId }))
			{
			}
			// The id comes from the row just inserted, so it must be read before any other insert
			// on this connection.
			string id = dbAccess.GetLastInsertRowId();
            if (!characterDataModelDictionary.ContainsKey(modelId))
            {
                Debug.LogError("角色模板表配置错误");
            }
			CharacterData cd = new CharacterData();
			cd.Clone(characterDataModelDictionary[modelId]);
			cd.id = id;
			characterDataDictionary.Add(cd.id, cd);
			cd.dbAccess = dbAccess;

			return id;
		}

		public void RemoveCharacter(string characterId)
		{
			// The row is deleted before the entry is dropped. An unknown id throws before either
			// happens.
			characterDataDictionary[characterId].RemoveFromDatabase();
            characterDataDictionary.Remove(characterId);
		}
	}
}
