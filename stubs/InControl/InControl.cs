// Stand-in for the InControl input library (InControl): a device for each custom profile that
// supports this platform, whose buttons read their keys through UnityEngine.Input.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace InControl
{
	public enum InputControlType
	{
		Action1, Action2, Action3, Action4, Menu, LeftStickX, LeftStickY
	}

	public static class InputManager
	{
		/// <summary>
		/// In this stub, Devices is a plain public list that the manager fills and clears, whereas
		/// in InControl it is a read-only collection that the input manager keeps.
		/// </summary>
		public static readonly List<InputDevice> Devices = new List<InputDevice>();
	}

	public class InputControl
	{
		public bool IsPressed { get; private set; }

		// True for the update in which the button went down.
		public bool WasPressed { get; private set; }

		internal void Update(bool state)
		{
			WasPressed = state && !IsPressed;
			IsPressed = state;
		}
	}

	public class InputDevice
	{
		private readonly UnityInputDeviceProfile profile;
		private readonly Dictionary<InputControlType, InputControl> controls;

		public InputDevice(UnityInputDeviceProfile profile)
		{
			this.profile = profile;
			controls = Enum.GetValues<InputControlType>().ToDictionary(type => type, type => new InputControl());
		}

		public InputControl Action1 => controls[InputControlType.Action1];
		public InputControl Action2 => controls[InputControlType.Action2];
		public InputControl Action3 => controls[InputControlType.Action3];
		public InputControl Action4 => controls[InputControlType.Action4];
		public InputControl AnyButton { get; } = new InputControl();
		public bool MenuWasPressed => controls[InputControlType.Menu].WasPressed;

		// Reads the button mappings; nothing reads the sticks.
		public void Update()
		{
			foreach (InputControlMapping mapping in profile.ButtonMappings)
			{
				controls[mapping.Target].Update(mapping.Source.keys.Any(Input.GetKey));
			}
			AnyButton.Update(profile.ButtonMappings.Any(mapping => controls[mapping.Target].IsPressed));
		}
	}

	public class InputControlSource
	{
		internal KeyCode[] keys;
	}

	public class InputControlMapping
	{
		public string Handle;
		public InputControlType Target;
		public InputControlSource Source;
	}

	public class UnityInputDeviceProfile
	{
		public string Name;
		public string Meta;
		public string[] SupportedPlatforms;
		public float Sensitivity;
		public float LowerDeadZone;
		public float UpperDeadZone;
		public InputControlMapping[] ButtonMappings;
		public InputControlMapping[] AnalogMappings;

		protected static InputControlSource KeyCodeButton(params KeyCode[] keyCodes) => new InputControlSource { keys = keyCodes };

		/// <summary>
		/// This stores the two keys as a plain list with no sign, whereas InControl's key code axis
		/// reads -1 for the negative key and +1 for the positive one.
		/// </summary>
		protected static InputControlSource KeyCodeAxis(KeyCode negativeKeyCode, KeyCode positiveKeyCode) => new InputControlSource { keys = new[] { negativeKeyCode, positiveKeyCode } };
	}

	public class InControlManager : MonoBehaviour
	{
		public bool dontDestroyOnLoad;
		public List<string> customProfiles = new List<string>();

		private void OnEnable()
		{
			if (dontDestroyOnLoad)
			{
				DontDestroyOnLoad(this);
			}
			string platform = OperatingSystem.IsWindows() ? "Windows" : OperatingSystem.IsMacOS() ? "Mac" : "Linux";
			foreach (string profileName in customProfiles)
			{
				System.Type type = AppDomain.CurrentDomain.GetAssemblies().Select(assembly => assembly.GetType(profileName)).First(found => found != null);
				UnityInputDeviceProfile profile = (UnityInputDeviceProfile)Activator.CreateInstance(type);
				if (profile.SupportedPlatforms.Contains(platform))
				{
					InputManager.Devices.Add(new InputDevice(profile));
				}
			}
		}

		private void OnDisable()
		{
			InputManager.Devices.Clear();
		}

		private void Update()
		{
			InputManager.Devices.ForEach(device => device.Update());
		}
	}
}
