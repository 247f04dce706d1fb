/*
 * Fades a CanvasGroup's alpha toward a target at a speed set by fadeTime, and runs a queued action
 * when the fade ends. Buttons respond only once Start has run, no fade is in progress and the last
 * fade reached full alpha. Most menu events fade the panel out, then deactivate its GameObject.
 * The achievements and sound events act at once, without a fade.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System;

public class MainMenuButtons : MonoBehaviour {

	public float fadeTime;

	bool fading;
	bool open;
	/// <summary>
	/// Gates every button event so input is ignored during fades and before Start.
	/// </summary>
	public bool IsAvailable{
		get{
			return initialized && !fading && open;
		}
	}
	float currentAlpha;
	float targetAlpha;
	private Action targetAction;
	private bool initialized = false;
	CanvasGroup canvasGroup;

	void Awake () {
		canvasGroup = GetComponent<CanvasGroup>();
	}

	// Use this for initialization
	void Start () {
		open = false;
		initialized = true;
		// currentAlpha starts at 0, so the menu fades in from invisible.
		FadeIn();
	}

	public void FadeIn(){
		targetAction = null;
		targetAlpha = 1;
		fading = true;
		open = false;
	}

	public void PlayEvent(){
		if(IsAvailable){
			targetAction = Deactivate;
			targetAlpha = 0;
			fading = true;
		}
	}
	public void CreditsEvent(){
		if (IsAvailable) {
			targetAction = Deactivate;
			targetAlpha = 0;
			fading = true;
		}
	}

	public void OptionsEvent(){
		if(IsAvailable){
			targetAction = Deactivate;
			targetAlpha = 0;
			fading = true;
		}
	}

	public void AchievementsEvent(){
		if (IsAvailable) {
			if (AchievementManager.Instance.IsConnected ()) {
				AchievementManager.Instance.ShowAchievementsUI ();
			} else {
				AchievementManager.Instance.ConnectUser ();
			}
		}
	}
	public void ChooseUserEvent(){
		if(IsAvailable){
			targetAction = Deactivate;
			targetAlpha = 0;
			fading = true;
		}
	}

	public bool SoundEvent{
		get{
			return AudioManager.active;
		}
		set{
			if (IsAvailable && AudioManager.active != value) {
				AudioManager.ToggleSound();
			}
		}
	}

	public void ToggleSoundEvent(){
		if (IsAvailable) {
			Debug.Log ("Toggling sound");
			AudioManager.ToggleSound ();
		}
	}

	public void ExitEvent(){
		if(IsAvailable){
			targetAction = Deactivate;
			targetAlpha = 0;
			fading = true;
		}
	}

	/// <summary>
	/// Clears the UI selection before hiding so focus does not stay on a disabled button.
	/// </summary>
	void Deactivate(){
		open = false;
		EventSystem.current.SetSelectedGameObject(null);
		gameObject.SetActive(false);
	}

	// Update is called once per frame
	void Update () {
		if(fading){
			Fade();
		}
		// Reapplies the alpha every frame so the CanvasGroup stays in step with currentAlpha.
		SetAlpha(currentAlpha);
	}

	void Fade(){
		// The step is 1/fadeTime per second, so a fadeTime of 0.5 moves alpha by 2 per second and
		// a full fade takes half a second.
		SetAlpha(Mathf.MoveTowards(currentAlpha,targetAlpha,(1/fadeTime)*Time.deltaTime));
		fading = currentAlpha != targetAlpha;
		if(!fading){
			// Only a fade that ends at full alpha opens the menu for input.
			open = targetAlpha == 1;
			if(targetAction != null){
				EventSystem.current.SetSelectedGameObject(null);
				targetAction.Invoke();
			}
		}
	}
	public void SetAlpha(float alpha){
		// While the component is disabled, currentAlpha is not updated either.
		if(!enabled)return;
		currentAlpha = alpha;
		canvasGroup.alpha = alpha;
	}
}
