/*
 * Shows a flag sprite and broadcasts the stored language name as the event's StringValue.
 * ApplyData must run first, or the value sent is null.
 */
using UnityEngine;


class LanguageSelectionButton : CarouselButton
{
    string _languageKey;
    UISprite _countrySprite;

    protected override void BroadcastEvent(BKEventParameter args)
    {
        args.StringValue = _languageKey;
        base.BroadcastEvent(args);
    }

    internal void ApplyData(LanguageSelectionButtonData data)
    {
        if (sprite)
        {
            sprite.spriteName = data.FlagSpriteName;
        }
        _languageKey = data.LanguageName;
    }
}
