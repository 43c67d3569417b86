using System.Collections.Generic;
using UnityEngine;

namespace App
{
	/// <summary>
	/// The device's navigation buttons and what the device offers.
	/// </summary>
	internal class InputManager
	{
		/// <summary>
		/// One button: Pressed is raised with true on press, false on release.
		/// </summary>
		internal class Button
		{
			internal BoolChangedHandler Pressed;

			internal readonly KeyCode Key;

			internal Button(KeyCode key)
			{
				Key = key;
			}

			internal void Raise(bool isPressed)
			{
				if (Pressed != null)
				{
					Pressed(isPressed);
				}
			}
		}

		internal readonly Dictionary<InputButton, Button> Buttons = new Dictionary<InputButton, Button>();

		/// <summary>
		/// True when the device has the camera skeleton tracker (set at start by the platform).
		/// </summary>
		internal bool HasEyeTracker { get; set; }

		internal InputManager()
		{
			// Arrow keys drive Up and Down; change the KeyCode here to remap them.
			Buttons[InputButton.Up] = new Button(KeyCode.UpArrow);
			Buttons[InputButton.Down] = new Button(KeyCode.DownArrow);
		}

		/// <summary>
		/// Raises the buttons from the keys of this frame (called every frame by the context).
		/// </summary>
		internal void PollKeys()
		{
			foreach (Button button in Buttons.Values)
			{
				// Down and up are checked separately, so a key pressed and released in one frame
				// raises true, then false.
				if (UnityEngine.Input.GetKeyDown(button.Key))
				{
					button.Raise(true);
				}
				if (UnityEngine.Input.GetKeyUp(button.Key))
				{
					button.Raise(false);
				}
			}
		}
	}
}
