/*
 * Finds the sidebar buttons by child name and shows only Sound and Options, placing them first
 * among the siblings in that order.
 */
using UnityEngine;
using System.Linq;

public class MainMenuSidebar : MonoBehaviour {

	Transform[] buttons;

	private static MainMenuButton[] GetMenuButtons(){
		return new []{MainMenuButton.Sound, MainMenuButton.Options};
	}

	// Use this for initialization
	void Awake () {
		// The order must match MainMenuButton's values, because index i stands for
		// (MainMenuButton)i below.
		buttons = new []{
			transform.FindChildByName("Credits"),
			transform.FindChildByName("Exit"),
			transform.FindChildByName("UserSelection"),
			transform.FindChildByName("Sound"),
			transform.FindChildByName("Options"),
			transform.FindChildByName("Achievements")
		};

		PlaceButtons();
	}
	
	void PlaceButtons () {

		MainMenuButton[] placed = GetMenuButtons();
		for(int i = 0; i < buttons.Length; i ++){
			buttons[i].gameObject.SetActive(placed.Contains((MainMenuButton)i));
		}
		for(int i = 0; i < placed.Length; i ++){
			buttons[(int)placed[i]].SetSiblingIndex(i);
		}
	}
}
