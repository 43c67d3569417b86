using System.Collections.Generic;

namespace App
{
	internal partial class GameSetup
	{
		/// <summary>
		/// The deep link the game was started with, if any (set at start).
		/// </summary>
		internal string DeepLink;

		internal int SelectedCharacterIndex { get; set; }

		internal int ActiveStageIndex { get; set; }

		internal float SecondsInMainMenus { get; set; }

		/// <summary>
		/// Fills the courts and characters the player can choose and the contents unlocked by level (scene data).
		/// </summary>
		internal void SetDatabase(List<FieldData> fields, List<CharacterData> characters, Dictionary<int, List<TennisContent>> contents = null)
		{
			// Null arguments become empty collections, so after this call the lookups never see a
			// null list.
			fieldDatas = fields ?? new List<FieldData>();
			characterDatas = characters ?? new List<CharacterData>();
			ContentMap = contents ?? new Dictionary<int, List<TennisContent>>();
		}

		/// <summary>
		/// Started through a deep link: the game goes straight to the match.
		/// </summary>
		internal bool IsInstantAccess()
		{
			// Null and empty both mean no deep link.
			return !string.IsNullOrEmpty(DeepLink);
		}

		internal CharacterData GetSelectedCharacter()
		{
			return GetCharacterFromIndex(SelectedCharacterIndex);
		}

		internal CharacterData GetCharacterFromIndex(int index)
		{
			// An out-of-range index, -1 included, gives null instead of throwing.
			return index >= 0 && index < characterDatas.Count ? characterDatas[index] : null;
		}

		internal List<CharacterData> GetCharacterDatabase()
		{
			return characterDatas;
		}

		internal FieldData LookForFieldData(int index)
		{
			return index >= 0 && index < fieldDatas.Count ? fieldDatas[index] : null;
		}

		/// <summary>
		/// The contents unlocked at that level (none when the level unlocks nothing).
		/// </summary>
		internal List<TennisContent> GetNewContentsThings(int level)
		{
			List<TennisContent> contents;
			// A level with no entry gives a new empty list. A stored list is returned itself, so
			// changing it changes the map.
			return ContentMap.TryGetValue(level, out contents) ? contents : new List<TennisContent>();
		}

		internal RoomSlot GetSlot(int index)
		{
			return Slots.GetSlot(index);
		}
	}
}
