/*
 * Keeps one CharacterStats in memory, loaded from profile.sav under the persistent data path on
 * the first GetCurrentProfile call; SaveCurrentProfile writes that same instance back. A missing
 * file gives a fresh profile, and a load that throws is logged and replaced by a fresh one, so
 * callers never get null.
 */
using System;
using System.IO;
using UnityEngine;

namespace App
{
	/// <summary>
	/// The player's profile: loaded on first use from the data folder, saved on request.
	/// </summary>
	internal class ProfileManager
	{
		private const string ProfileFileName = "profile.sav";

		private CharacterStats currentProfile;

		private static string ProfilePath
		{
			get { return Path.Combine(Application.persistentDataPath, ProfileFileName); }
		}

		internal CharacterStats GetCurrentProfile()
		{
			if (currentProfile == null)
			{
				currentProfile = LoadProfile();
			}
			return currentProfile;
		}

		internal void SaveCurrentProfile()
		{
			CharacterStats profile = GetCurrentProfile();
			// Creates the data folder if it is absent, before the writer opens the file inside it.
			Directory.CreateDirectory(Application.persistentDataPath);
			TinyXmlWriter writer = new TinyXmlWriter(ProfilePath, false);
			profile.Save(writer);
			writer.Flush(false);
		}

		private static CharacterStats LoadProfile()
		{
			CharacterStats profile = new CharacterStats();
			if (File.Exists(ProfilePath))
			{
				try
				{
					profile.Load(new TinyXmlReader(ProfilePath, false));
				}
				catch (Exception e)
				{
					Debug.Log("ProfileManager: unreadable profile, a new one is used (" + e.Message + ")");
					profile = new CharacterStats();
				}
			}
			return profile;
		}
	}
}
