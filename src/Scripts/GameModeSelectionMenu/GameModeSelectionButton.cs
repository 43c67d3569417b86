using UnityEngine;


class GameModeSelectionButton : CarouselButton
{
    protected override void BroadcastEvent(BKEventParameter args)
    {
        if (label)
        {
            args._strArg = label.text;
        }
        base.BroadcastEvent(args);

    }
}
