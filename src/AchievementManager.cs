/*
 * Wraps Social.localUser in one shared instance: it reports sign-in state, signs in while logging
 * the result, and opens the achievements UI.
 */
using UnityEngine;

public class AchievementManager {

	public static readonly AchievementManager Instance = new AchievementManager();

	public bool IsConnected(){
		return Social.localUser.authenticated;
	}

	public void ConnectUser(){
		Social.localUser.Authenticate(success => Debug.Log("Signed in: " + success));
	}

	public void ShowAchievementsUI(){
		Social.ShowAchievementsUI();
	}
}
