/*
 * Language carousel listing every known localization language with its flag sprite. Once the list
 * is built, it switches the active language to whichever entry lands on the center button.
 */
using System.Collections.Generic;

internal class ITSettingsPanel : CarouselBase 
{
	bool m_needToNotify = false;
	
	protected override void Awake ()
	{
		m_needToNotify = false;
		base.Awake ();
	}
	
	List<LanguageSelectionButtonData> m_languages = new List<LanguageSelectionButtonData>();
	
	protected override void InitializeElementList()
	{
		m_languages.Clear();
		
		string currentLanguage = Localization.language;
		
		LanguageSelectionButtonData languageData = null;
		
		for(int i = 0; i < Localization.knownLanguages.Length;++i)
		{
			languageData = new LanguageSelectionButtonData();
			if(Localization.knownLanguages[i].Equals(currentLanguage))
			{
				currentIndex = i;
			}
			// The language is switched for a moment so Localization.Get returns each language's
			// own "Flag" entry; the original is restored after the loop.
			Localization.language = Localization.knownLanguages[i];
			
			languageData.LanguageName = Localization.knownLanguages[i];
			languageData.FlagSpriteName = Localization.Get("Flag");
			
			m_languages.Add(languageData);
		}
		
		Localization.language = currentLanguage;
		
		// Set only after the list is built, so SetButton calls made before then leave the language
		// alone.
		m_needToNotify = true;
	}

	protected override int GetElementCount ()
	{
		return m_languages.Count;
	}
	
	protected override void SetButton(int ButtonIndex, int CurrentElement)
	{
		if(CurrentElement >= m_languages.Count)
			return;
		
		// Only the center button changes the language; side buttons just show their data.
		if(ButtonIndex == centerButtonIndex && m_needToNotify)
		{
			Localization.language = m_languages[CurrentElement].LanguageName;
		}
		
		((LanguageSelectionButton)Buttons[ButtonIndex]).ApplyData(m_languages[CurrentElement]); 
	}
}
