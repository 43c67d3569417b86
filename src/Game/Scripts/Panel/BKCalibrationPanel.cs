/*
 * Displays calibration feedback. The selector focuses the entry matching the current step type, a
 * label shows the localized instruction, the body slider's thumb shifts from wrongColor to
 * rightColor, and a row of fill sprites shows progress for one target at a time. GreyOutSliders
 * and RestoreSliderColors switch the slider between a grey look and a white look.
 */
using UnityEngine;
using App;

class BKCalibrationPanel : BKPanel
{
    public SingleSelectionGroup selector;
    public UISlider bodyXSlider;
    public UILabel directiveLabel;
    public UISprite[] spritesToFill;
    public HotSpot hotspotLeft;
    public HotSpot hotspotRight;
    public HotSpot hotspotTop;
    public HotSpot hotspotTargetTop;
    public HotSpot hotspotTargetBot;
    
    public Color wrongColor = Color.red;
    public Color rightColor = Color.green;

    internal virtual void GreyOutSliders()
    {
        if(bodyXSlider != null)
        {
            bodyXSlider.backgroundWidget.color = Color.grey;
            bodyXSlider.thumb.GetComponent<UIWidget>().color = Color.grey;
        }

        ClearSpriteFills();
    }

    internal void SetSliderValue(float value)
    {
        if(bodyXSlider != null)
        {
            bodyXSlider.value = value;
        }
    }

    internal void ShowCalibrationStep(CalibrationStep step)
    {
        // Step types past the selector's widget count leave focus unchanged, but the directive
        // still updates.
        if((int)step.type < selector.widgets.Length)
            selector._SetFocusByIndex((int)step.type);
        SetDirective(Localization.Get(step.LocalizationKey));
    }

    internal void UpdateThumbColor(float lerpVal)
    {
        if(bodyXSlider != null)
        {
            // A lerpVal of 0 gives wrongColor, 1 gives rightColor, and 0.5 gives an even mix.
            bodyXSlider.thumb.GetComponent<UIWidget>().color = Color.Lerp(wrongColor, rightColor, lerpVal);
        }
    }

    internal void SetDirective(string directive)
    {
        if(!directiveLabel.enabled)
            directiveLabel.enabled = true;
        directiveLabel.text = directive;
    }

    internal void SetSpriteFill(CalibrationSprite sprite, float value)
    {
        // Sprites are matched by the enum's integer value: for value 1 and amount 0.4 over three
        // sprites, the fills become 0, 0.4, 0.
        for(int i = 0; i < spritesToFill.Length; ++i)
        {
            if(i == (int)sprite)
                spritesToFill[i].fillAmount = value;
            else
                spritesToFill[i].fillAmount = 0;
        }
        
    }

    internal void ClearSpriteFills()
    {
        for(int i = 0; i < spritesToFill.Length; ++i)
        {
            spritesToFill[i].fillAmount = 0;
        }
    }

    internal void RestoreSliderColors()
    {
        if(bodyXSlider != null)
        {
            bodyXSlider.backgroundWidget.color = Color.white;
            bodyXSlider.thumb.GetComponent<UIWidget>().color = Color.white;
        }
    }
}
