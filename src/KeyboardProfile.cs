/*
 * InControl device profile that makes the keyboard act as a gamepad: Z, X, C and V drive Action1
 * to Action4, Return drives Menu, and WASD and the arrow keys both drive the left stick.
 * GameGlobals.Initialize registers it by the name "KeyboardProfile".
 */
using InControl;
using UnityEngine;

public class KeyboardProfile : UnityInputDeviceProfile
{
	public KeyboardProfile() : base()
	{
		Name = "Keyboard";
		Meta = "A keyboard profile.";

		SupportedPlatforms = new[]
		{
			"Windows",
			"Mac",
			"Linux"
		};

		// Full sensitivity with dead zones of 0 and 1, so key-driven axis values are not trimmed.
		Sensitivity = 1.0f;
		LowerDeadZone = 0.0f;
		UpperDeadZone = 1.0f;

		ButtonMappings = new[]
		{
			new InputControlMapping
			{
				Handle = "Move",
				Target = InputControlType.Action1,
				Source = KeyCodeButton(KeyCode.Z)
			},
			new InputControlMapping
			{
				Handle = "Eat",
				Target = InputControlType.Action2,
				Source = KeyCodeButton(KeyCode.X)
			},
			new InputControlMapping
			{
				Handle = "Bite",
				Target = InputControlType.Action3,
				Source = KeyCodeButton(KeyCode.C)
			},
			new InputControlMapping
			{
				Handle = "Turn Around",
				Target = InputControlType.Action4,
				Source = KeyCodeButton(KeyCode.V)
			},
			new InputControlMapping
			{
				Handle = "Menu",
				Target = InputControlType.Menu,
				Source = KeyCodeButton(KeyCode.Return)
			}
		};

		// Each stick axis gets two mappings onto the same control, one from WASD and one from the
		// arrows.
		AnalogMappings = new[]
		{
			new InputControlMapping
			{
				// KeyCodeAxis takes the negative key first, so A and S push left and down.
				Handle = "Move X",
				Target = InputControlType.LeftStickX,
				Source = KeyCodeAxis(KeyCode.A, KeyCode.D)
			},
			new InputControlMapping
			{
				Handle = "Move Y",
				Target = InputControlType.LeftStickY,
				Source = KeyCodeAxis(KeyCode.S, KeyCode.W)
			},
			new InputControlMapping
			{
				Handle = "Move X Alternate",
				Target = InputControlType.LeftStickX,
				Source = KeyCodeAxis(KeyCode.LeftArrow, KeyCode.RightArrow)
			},
			new InputControlMapping
			{
				Handle = "Move Y Alternate",
				Target = InputControlType.LeftStickY,
				Source = KeyCodeAxis(KeyCode.DownArrow, KeyCode.UpArrow)
			}
		};
	}
}
