/*
 * A panel that only exposes a public list of DebugDisplay entries.
 */
using System.Collections.Generic;
internal class DebugPanel : BKPanel
{
    public List<DebugDisplay> displays;
}
