/// <summary>
/// The navigation buttons of InputManager.
/// </summary>
internal enum InputButton
{
	/// <summary>
	/// Each value keys a Button made in the InputManager constructor; add one there too, or
	/// indexing Buttons throws.
	/// </summary>
	Up,
	Down
}
