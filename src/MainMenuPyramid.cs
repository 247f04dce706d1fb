/*
 * Shows only the main-menu buttons listed by GetMenuButtons and orders them as siblings in list
 * order. It also gives controller and keyboard users a selection by selecting Play whenever
 * nothing active is selected.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Linq;

public class MainMenuPyramid : MonoBehaviour {

	CanvasGroup canvasGroup;
	Transform[] buttons;
	public Transform play;
	public Transform credits;
	public Transform exit;
	public Transform userSelection;
	public Transform sound;
	public Transform options;
    public Transform achievements;

    private static MainMenuButton[] GetMenuButtons(){
		return new []{MainMenuButton.Credits, MainMenuButton.Exit};
	}

	// Use this for initialization
	void Start () {
        canvasGroup = GetComponent<CanvasGroup>();


        // Array position i is read as (MainMenuButton)i, so this order must line up with that
        // enum's values.
        buttons = new Transform[]{credits, exit, userSelection, sound, options, achievements};

		PlaceButtons();

	}

	void SelectPlay(){
		EventSystem.current.SetSelectedGameObject (play.gameObject);
	}

	void LateUpdate(){
		GameObject selected = EventSystem.current.currentSelectedGameObject;
		// A selection on a hidden button counts as none, so navigation falls back to Play.
		if(selected == null || !selected.activeInHierarchy){
			if(ControllerHandler.Instance.ControlMode == ControllerHandler.ControlType.Controller ||
				ControllerHandler.Instance.ControlMode == ControllerHandler.ControlType.Keyboard
			){
				SelectPlay();
			}
		}
	}

	void PlaceButtons(){

		MainMenuButton[] placed = GetMenuButtons();
		for(int i = 0; i < buttons.Length; i ++){
			buttons[i].gameObject.SetActive(placed.Contains((MainMenuButton)i));
		}
		for(int i = 0; i < placed.Length; i ++){
			// Credits becomes sibling 0 and Exit sibling 1, matching their order in
			// GetMenuButtons.
			buttons[(int)placed[i]].SetSiblingIndex(i);
		}
	}
}
