using UnityEngine;

using App;

/// <summary>
/// Carousel button of the court selection: shows the preview of one court.
/// </summary>
class FieldSelectionButton : CarouselButton
{
    internal void ShowCourt(int stageIndex)
    {
        FieldData field = ServiceLocator<GameContext>.ServiceContainer.PlayerContext.LookForFieldData(stageIndex);
        if (field != null && sprite)
        {
            sprite.spriteName = field.previewSpriteName;
        }
    }
}
