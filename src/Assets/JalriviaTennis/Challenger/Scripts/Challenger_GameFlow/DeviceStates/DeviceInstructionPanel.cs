/// <summary>
/// Phone-side waiting screen ("DeviceWaitPanel"): one instruction line.
/// </summary>
internal class DeviceInstructionPanel : BKMenuPanel
{
    public UILabel instructionLabel;

    internal void SetText(string text)
    {
        instructionLabel.text = text;
    }
}
