/*
 * Puts the label's text, when a label is set, into the event's StringValue before broadcasting.
 */
using UnityEngine;


class GameModeSelectionButton : CarouselButton
{
    protected override void BroadcastEvent(BKEventParameter args)
    {
        if (label)
        {
            args.StringValue = label.text;
        }
        base.BroadcastEvent(args);

    }
}
