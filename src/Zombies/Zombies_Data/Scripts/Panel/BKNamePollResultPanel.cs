using UnityEngine;

/// <summary>
/// Poll result view; callers pass ready-made text for the title and score.
/// </summary>
class BKNamePollResultPanel : BKPanel
{ 
    public UILabel nameLabel;
    public UILabel scoreLabel;
    public UILabel titleLabel;

    internal void SetTitle(string title)
    {
        titleLabel.text = title;
    }
    
    internal void SetScore(string score)
    {
        scoreLabel.text = score;
    }
}
