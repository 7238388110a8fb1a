/*
 * Static helpers: a mobile platform check that gates achievement reporting, and a scene-wide
 * refresh that redraws every pickup button plus the status text of locked block and character
 * buttons.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public static class Util {

	public static bool isMobile ()
	{
		return Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer;
	}

	public static void UnlockAchievement(string achievement)
	{
		if (isMobile ()) {
			// Reporting 100 percent progress unlocks the achievement, and the callback ignores
			// whether it succeeded.
			Social.ReportProgress(achievement, 100.0f, (bool success) =>
			                      {
			});
		}
	}

	// Update shop/pickup buttons
	public static void UpdateButtons()
	{
		// Update shop buttons
		BlockButton[] shopButtons = UnityEngine.Object.FindObjectsOfType<BlockButton>();
		foreach (BlockButton button in shopButtons) {
			// Only locked buttons get fresh status text; unlocked or selected ones keep theirs.
			if (button.GetStatus() == UnlockStatus.LOCKED) {
				button.UpdateStatusText();
			}
		}

		// Update pickup buttons
		PickupButton[] pickupButtons = UnityEngine.Object.FindObjectsOfType<PickupButton>();
		foreach (PickupButton button in pickupButtons) {
			button.RedrawButton();
		}

		// Update character buttons
		CharacterButton[] characterButtons = UnityEngine.Object.FindObjectsOfType<CharacterButton>();
		foreach (CharacterButton button in characterButtons) {
			if (button.GetStatus() == UnlockStatus.LOCKED) {
				button.UpdateStatusText();
			}
		}
	}
}
