/*
 * Passes this button's configured PowerupType and UpgradeType to
 * Menu_Navigation.UpgradeButtonPressed.
 */
using UnityEngine;

public class UpgradeButton : MonoBehaviour {

	public Menu_Navigation MainMenuUI;
	public int PowerupType, UpgradeType;

	public void UpgradeButtonPressed() {
		MainMenuUI.UpgradeButtonPressed (PowerupType,UpgradeType);
	}
}
