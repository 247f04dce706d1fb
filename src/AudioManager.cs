/*
 * A global sound switch: each toggle flips active and sets the listener volume to 1 or 0.
 */
using UnityEngine;

public static class AudioManager {

	public static bool active = true;

	public static void ToggleSound(){
		active = !active;
		AudioListener.volume = active ? 1 : 0;
	}
}
