/*
 * Settings panel that hides the restore-purchases object on wake and sets the preview toggle's
 * state.
 */
using UnityEngine;

class BKSettingsPanel : BKMenuPanel
{
    public BKToggle previewToggle;
    public SpinnerRange difficultySpinner;
    public UISlider musicSlider;
    public UISlider sfxSlider;
    public GameObject RestorePurchasedButton;

    protected override void Awake()
    {
        base.Awake();
        RestorePurchasedButton.SetActive(false);
    }

    internal void SetPreviewMode(bool show)
    {
        if(previewToggle != null)
        {
            // Once the toggle has started, its Selected property is assigned; before that,
            // SetSelected is called instead.
            if(previewToggle.Started)
            {
                previewToggle.Selected = show;
            }
            else
            {
                previewToggle.SetSelected(show);
            }
        }
    }
}
