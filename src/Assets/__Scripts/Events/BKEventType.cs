/// <summary>
/// The events of the game; an event's key on the EventBus is its name (ToString()).
/// </summary>
public enum BKEventType
{
	Next,
	Back,
	BackToMenu,
	PlayAgain,
	Continue,
	CarouselNext,
	CarouselPrevious,
	Confirm,
	Decline,
	Custom,
	PanelShown,
	PanelHiden,
	PanelTransitionInComplete,
	PanelTransitionOutComplete
}
