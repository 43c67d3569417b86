/*
 * Fills the carousel with the game mode names reported by the game manager, leaving out the mode
 * that was current when the panel woke. Each shown name goes to its button's label and into its
 * sprite name.
 */
using System.Collections.Generic;
using UnityEngine;
using App;

internal class GameModeSelectionPanel : CarouselBase
{
    private List<string> modes = new List<string>();
    
    private string previousMode = string.Empty;

    protected override void Awake()
    {
        base.Awake();
        // Recorded after base.Awake. The filter in InitializeElementList compares against this
        // value each time the list is rebuilt.
        previousMode = ServiceLocator<GameContext>.ServiceContainer.GameManager.GetCurrentGameModeName();
    }
    
    protected override void InitializeElementList()
    {
        modes.Clear();
        
        string[] matchModes = ServiceLocator<GameContext>.ServiceContainer.GameManager.GetGameModeNames();
        for (int i = 0; i < matchModes.Length; i++)
        {
            var mode = matchModes[i];
            // With modes A, B and C where B is current, the carousel holds A and C.
            if (mode != previousMode) modes.Add(mode);
        }
    }

    protected override int GetElementCount()
    {
        return modes != null ? modes.Count : 0;
    }
    
    protected override void SetButton(int buttonIndex, int currentElement)
    {
        if (Buttons[buttonIndex].label != null) Buttons[buttonIndex].label.text = modes[currentElement];
        // The sprite name is built from the mode name; a mode named Classic gives
        // Menu_Button_Classic.
        if (Buttons[buttonIndex].sprite != null) Buttons[buttonIndex].sprite.spriteName = "Menu_Button_" + modes[currentElement];
    }
}
