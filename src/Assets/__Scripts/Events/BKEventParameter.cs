/// <summary>
/// What an event carries to its listeners.
/// </summary>
public class BKEventParameter
{
	/// <summary>
	/// The object that fired the event.
	/// </summary>
	internal object Sender;

	/// <summary>
	/// The event's value (a Player, an ActionType, a WorldAnchor...).
	/// </summary>
	internal object Data;

	/// <summary>
	/// The event's text argument.
	/// </summary>
	internal string StringValue = string.Empty;

	internal BKEventType eventType;
}
