// Stand-in for the InControl gamepad plugin (InputManager, InputDevice, InputControl,
// TwoAxisInputControl). The gamepad is a device and is not rebuilt: ActiveDevice is not attached
// until the host attaches it, and its controls report what the host sets for each frame; AnyButton
// is pressed when the host presses it or any other button.
using UnityEngine;

namespace InControl
{
	public class InputControl
	{
		internal bool next;

		public bool IsPressed { get; private set; }
		public bool WasPressed { get; private set; }
		public bool WasReleased { get; private set; }

		/// <summary>Host side: the state the control has from the next frame on.</summary>
		public void Set(bool pressed) { next = pressed; }

		internal void Commit(bool pressed)
		{
			WasPressed = pressed && !IsPressed;
			WasReleased = !pressed && IsPressed;
			IsPressed = pressed;
		}

		internal void Commit() { Commit(next); }
	}

	public class TwoAxisInputControl : InputControl
	{
		Vector2 nextVector;

		public Vector2 Vector { get; private set; }

		/// <summary>Host side: the stick or pad position from the next frame on.</summary>
		public void Set(Vector2 vector) { nextVector = vector; }

		internal new void Commit()
		{
			Vector = nextVector;
			Commit(nextVector.sqrMagnitude > 0.04f);
		}
	}

	public class InputDevice
	{
		public bool IsAttached;
		public readonly InputControl AnyButton = new InputControl();
		public readonly InputControl Action1 = new InputControl(), Action2 = new InputControl(), Action3 = new InputControl(), Action4 = new InputControl();
		public readonly InputControl RightTrigger = new InputControl(), RightBumper = new InputControl();
		public readonly TwoAxisInputControl LeftStick = new TwoAxisInputControl(), RightStick = new TwoAxisInputControl(), DPad = new TwoAxisInputControl();

		internal void Commit()
		{
			InputControl[] buttons = { Action1, Action2, Action3, Action4, RightTrigger, RightBumper };
			bool any = false;
			foreach (InputControl b in buttons) { b.Commit(); any |= b.IsPressed; }
			AnyButton.Commit(any || AnyButton.next);
			LeftStick.Commit();
			RightStick.Commit();
			DPad.Commit();
		}
	}

	public static class InputManager
	{
		static InputDevice device = new InputDevice();

		static InputManager()
		{
			Engine.BeforeUpdate += () => device.Commit();
			Engine.Reset += () => device = new InputDevice();
		}

		public static InputDevice ActiveDevice { get { return device; } }
	}
}
