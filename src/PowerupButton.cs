/*
 * Shows an ability button only when its slot's item is owned, and passes clicks to
 * Player.ActivateAbility with the slot number.
 */
using UnityEngine;
using UnityEngine.UI;

public class PowerupButton : MonoBehaviour {
    [SerializeField] private Player _Player;
    [SerializeField] private int _AbilitySlot;

    private void Awake() {
        CheckSkillUnlocked();
    }

    private void CheckSkillUnlocked() {
        if (_AbilitySlot == 1) {
            // An absent key reads as 0, so the button stays hidden until the item count is at
            // least 1; slots other than 1 to 3 are never hidden.
            if (PlayerPrefs.GetInt("SpecialItem001") < 1) {
                this.gameObject.SetActive(false);
            }
        }
        else if (_AbilitySlot == 2) {
            if (PlayerPrefs.GetInt("SpecialItem002") < 1) {
                this.gameObject.SetActive(false);
            }
        }
        else if (_AbilitySlot == 3) {
            if (PlayerPrefs.GetInt("SpecialItem003") < 1) {
                this.gameObject.SetActive(false);
            }
        }
    }

    public void OnClickPowerup() {
        PowerupAction();
    }

    private void PowerupAction() {
        _Player.ActivateAbility(_AbilitySlot);
    }
}
