/*
 * Holds game setup state such as flags, score, round, field and character lists, and an
 * integer-keyed content map.
 */
using System.Collections.Generic;

namespace App
{
	internal partial class GameSetup : RoomBase
	{
		internal bool IsReady;
		internal bool IsPaused;
		internal bool IsFinished;
		internal int Score;
		internal int Round;
		internal int currentDifficulty;
		internal float[] Values;
		private AGameDesignDatas gameDesignDatas;
		private bool checkMaxScoreBounds;
		internal FieldData Field;

		protected Dictionary<int, List<TennisContent>> ContentMap;

		private ERadioState currentState = ERadioState.Ready;
		private List<FieldData>     fieldDatas           = new List<FieldData>();
		private List<CharacterData> characterDatas       = new List<CharacterData>();
		private float maxScore = -1f;


		public GameSetup ()
		{
			ContentMap = new Dictionary<int, List<TennisContent>> ();
		}

		internal float PauseTime
		{
			get
			{
				return maxScore;
			}
			// Writes are gated: 0 enables and stores 0, -1 disables and is not stored, other
			// values store only while enabled.
			set{
				// maxScore bounds check
				if (value == 0){
					checkMaxScoreBounds = true;
				}
				
				if (value == -1){
					checkMaxScoreBounds = false;
				}
				
				if (checkMaxScoreBounds == true)
				{
					maxScore = value;
				}
			}
		}

		internal ERadioState Level
		{
			get
			{
				return currentState;
			}
		}

		internal FieldData CurrentField {
			get {
				// With no field assigned, falls back to LookForFieldData(0) without storing it.
				return Field != null ? Field : LookForFieldData (0);
			}
			set {
				// Keeps currentDifficulty in step with the assigned field.
				currentDifficulty = value.associatedDifficulty;
				Field = value;
			} 
		}

		internal int FieldCount
		{
			get {
				// Counts fieldDatas entries, regardless of whether Field is set.
				return fieldDatas.Count;
			}
		}

	}
}
