namespace App
{
	/// <summary>
	/// How the player controls the game.
	/// </summary>
	internal enum InputType
	{
		/// <summary>
		/// Touch is the first value, so SettingsInput reads Touch until it is set. Both bools start
		/// false.
		/// </summary>
		Touch,
		Motion
	}

	/// <summary>
	/// The player's control settings.
	/// </summary>
	internal class LoginManager
	{
		/// <summary>
		/// Buttons may be pressed by a hand seen by the camera.
		/// </summary>
		internal bool SettingsAllowMotion { get; set; }

		/// <summary>
		/// The menus are driven by keys (remote, keyboard) instead of touches.
		/// </summary>
		internal bool SettingsUseKeyNavigation { get; set; }

		/// <summary>
		/// The chosen input.
		/// </summary>
		internal InputType SettingsInput { get; set; }
	}
}
