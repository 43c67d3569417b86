using System;
using UnityEngine;

// The player's profile: level, XP toward the next level and the snapshot photo.
internal class CharacterStats : Saveable
{
	// XP needed to leave each level (index 0 = level 1); app data, set by the scene. Past its end the last step repeats.
	internal static float[] LevelXpTable = { 100f, 150f, 200f, 300f, 400f, 500f };

	internal float EarnedXP;

	private int level = 1;

	private Texture2D capture;

	internal float NextLevelMinimumXP
	{
		get
		{
			// With no table, each level costs 100 times the level, so level 3 needs 300.
			if (LevelXpTable == null || LevelXpTable.Length == 0)
				return 100f * level;
			// Levels past the table reuse its last entry, so level 9 needs 500.
			return LevelXpTable[Mathf.Clamp(level - 1, 0, LevelXpTable.Length - 1)];
		}
	}

	internal int GetLevel()
	{
		return level;
	}

	// Adds earned XP, levels up while the threshold is reached; returns the number of levels gained.
	internal int UpXp(float earned)
	{
		int gained = 0;
		EarnedXP += earned;
		// A threshold of zero or below stops the loop. Several levels can be gained at once: 260
		// XP at level 1 gives level 3 with 10 left.
		while (NextLevelMinimumXP > 0f && EarnedXP >= NextLevelMinimumXP)
		{
			EarnedXP -= NextLevelMinimumXP;
			level++;
			gained++;
		}
		return gained;
	}

	internal Texture2D GetCapture()
	{
		return capture;
	}

	internal void SetSnapShot(Texture2D image)
	{
		capture = image;
	}

	public void Load(TinyXmlReader reader)
	{
		if (!reader.MatchTag("Profile"))
			return;
		int value;
		if (reader.ReadInt("Level", out value))
			level = Mathf.Max(1, value);
		float xp;
		if (reader.ReadFloat("EarnedXP", out xp))
			EarnedXP = xp;
		string snapShot;
		if (reader.ReadString("SnapShot", out snapShot))
		{
			SnapShotCapturer size = new SnapShotCapturer();
			// The raw data must match this size and the default format. A mismatch throws, and
			// ProfileManager then starts a new profile.
			capture = new Texture2D(size.width, size.height);
			capture.name = "SnapShot";
			capture.LoadRawTextureData(Convert.FromBase64String(snapShot));
			capture.Apply();
		}
		reader.ReachedEnd("Profile");
	}

	public void Save(TinyXmlWriter writer)
	{
		writer.WriteOpenTag("Profile");
		writer.WriteInt("Level", level);
		writer.WriteFloat("EarnedXP", EarnedXP);
		// Unity's bool test: with no snapshot there is no tag, so Load leaves capture null.
		if (capture)
			writer.WriteString("SnapShot", Convert.ToBase64String(capture.GetRawTextureData()));
		writer.WriteCloseTag("Profile");
	}
}
