/*
 * Lists every known localization language in the carousel. Each entry is paired with the flag
 * sprite name taken from that language's own Flag entry, and that data is handed to the matching
 * language button.
 */
using System.Collections.Generic;
using UnityEngine;

internal class LanguageSelectionPanel : CarouselBase
{
    private List<LanguageSelectionButtonData> languageDatas = new List<LanguageSelectionButtonData>();
    
    protected override void InitializeElementList()
    {
        languageDatas.Clear();
        
        string currentLocalizationName = Localization.language;
        LanguageSelectionButtonData data = null;
        for (int i = 0; i < Localization.knownLanguages.Length; i++)
        {
            data = new LanguageSelectionButtonData();
            
            // Temporarily set the localization to retrieve language data
            Localization.language = Localization.knownLanguages[i];
            
            data.LanguageName = Localization.knownLanguages[i];
            // Localization.Get reads from the language switched to just above, so each entry gets
            // its own language's Flag value.
            data.FlagSpriteName = Localization.Get("Flag");
            
            languageDatas.Add(data);
        }
        
        // Restoring the saved language leaves the active language as it was before the list was
        // built.
        Localization.language = currentLocalizationName;
    }

    protected override int GetElementCount()
    {
        return languageDatas.Count;
    }
    
    protected override void SetButton(int buttonIndex, int currentElement)
    {
        // Every button used here must be a LanguageSelectionButton for the cast to succeed. The
        // count check skips indexes past the list.
        if (currentElement < languageDatas.Count) ((LanguageSelectionButton)Buttons[buttonIndex]).ApplyData(languageDatas[currentElement]);
    }
}
