/// <summary>
/// One entry of the language carousel: the language name (Localization key) and the sprite of its flag.
/// </summary>
class LanguageSelectionButtonData
{
    internal string LanguageName;
    internal string FlagSpriteName;
}
