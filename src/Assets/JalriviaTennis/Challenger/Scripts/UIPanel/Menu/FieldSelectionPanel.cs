/*
 * Carousel of courts whose element count comes from PlayerContext.FieldCount and whose start
 * position is the saved active stage index. SelectedIndex exposes the current index to
 * FieldSelectionState.
 */
using UnityEngine;

using App;

internal class FieldSelectionPanel : CarouselBase
{
	#region Public Methods
    public FieldSelectionPanel()
    {
    }

    protected override void Awake()
    {
        // Set before base.Awake runs, so the saved stage is already in place during the base
        // setup.
        currentIndex = ServiceLocator<GameContext>.ServiceContainer.PlayerContext.ActiveStageIndex;

        base.Awake();
    }

    protected override int GetElementCount()
    {
        return ServiceLocator<GameContext>.ServiceContainer.PlayerContext.FieldCount;
    }

    protected override void InitializeElementList()
    {
        return;
    }

    protected override void SetButton(int ButtonIndex, int CurrentElement)
    {
        // Button slots past the last field are left untouched rather than asked to show a court.
        if(CurrentElement < GetElementCount())
            ((FieldSelectionButton)Buttons[ButtonIndex]).ShowCourt(CurrentElement);
    }

    internal int SelectedIndex
    {
        get {return currentIndex;}
    }

	#endregion Public Methods
}
