using UnityEngine;

public class ControllerHandler : MonoBehaviour {
	public enum ControlType{
		Mouse,
		Keyboard,
		Controller
	}
	public static ControllerHandler Instance;
	public ControlType ControlMode;

	void Awake () {
		Instance = this;
	}

	// The last input sets the mode: a mouse button, a joystick button or any other key.
	void Update () {
		if (!Input.anyKeyDown) {
			return;
		}
		if (AnyDown(KeyCode.Mouse0, 7)) {
			ControlMode = ControlType.Mouse;
		} else if (AnyDown(KeyCode.JoystickButton0, 20)) {
			ControlMode = ControlType.Controller;
		} else {
			ControlMode = ControlType.Keyboard;
		}
	}

	static bool AnyDown(KeyCode first, int count){
		for (int i = 0; i < count; i++) {
			if (Input.GetKeyDown(first + i)) {
				return true;
			}
		}
		return false;
	}
}
