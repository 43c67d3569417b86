// Stand-in for NGUI's Localization: the texts of the game by key, in the current language. They are read from
// Localization.txt, a plain file shipped beside the program (Resources/Localization.txt in the output folder):
// a first line "KEY,English,French,..." naming the languages, then one line per key: "KEY,text,text,..." (no comma in a text).
using System;
using System.Collections.Generic;
using System.IO;

public static class Localization
{
	private static Dictionary<string, string[]> mTexts;
	private static string[] mLanguages;
	private static int mIndex;

	public static string[] knownLanguages
	{
		get
		{
			Load();
			return mLanguages;
		}
	}

	// The current language; setting an unknown language keeps the current one. A change is told to every active object
	// ("OnLocalize", as NGUI's UIRoot.Broadcast does), so that the labels on screen follow (UILocalize).
	public static string language
	{
		get { return knownLanguages.Length > 0 ? mLanguages[mIndex] : ""; }
		set
		{
			int index = Array.IndexOf(knownLanguages, value);
			if (index < 0 || index == mIndex)
				return;
			mIndex = index;
			foreach (UnityEngine.GameObject go in UnityEngine.PlayerLoop.LiveObjects())
				if (go.activeInHierarchy)
					go.SendMessage("OnLocalize", null, UnityEngine.SendMessageOptions.DontRequireReceiver);
		}
	}

	// The text of the key in the current language; the key itself when it has none.
	public static string Get(string key)
	{
		Load();
		string[] texts;
		if (key != null && mTexts.TryGetValue(key, out texts) && mIndex < texts.Length && texts[mIndex].Length > 0)
			return texts[mIndex];
		return key;
	}

	private static void Load()
	{
		if (mTexts != null)
			return;
		mTexts = new Dictionary<string, string[]>();
		mLanguages = new string[0];
		string path = Path.Combine(AppContext.BaseDirectory, "Resources", "Localization.txt");
		if (!File.Exists(path))
			return;
		string[] lines = File.ReadAllLines(path);
		for (int i = 0; i < lines.Length; i++)
		{
			if (lines[i].Trim().Length == 0)
				continue;
			// Plain split: NGUI's CSV reader also accepts quoted cells with commas, but here every
			// comma starts a new cell.
			string[] cells = lines[i].Split(',');
			string[] texts = new string[cells.Length - 1];
			Array.Copy(cells, 1, texts, 0, texts.Length);
			if (mLanguages.Length == 0)
				mLanguages = texts;
			else
				mTexts[cells[0].Trim()] = texts;
		}
	}
}
