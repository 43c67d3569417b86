using System;

// Something unlocked at a profile level (PlayerContext.GetNewContentsThings); shown by the result panel.
[Serializable]
internal class TennisContent
{
}
