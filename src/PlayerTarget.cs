/*
 * Keeps the marker the ship steers toward. It starts at the player's position, shows or hides its
 * marker object according to the control scheme, and stops auto-moving in wanted mode.
 */
using UnityEngine;

public class PlayerTarget : MonoBehaviour {
    [SerializeField] private GameObject _PlayerTarget;

    private void Awake() {
        transform.position = GameObject.Find("Player").transform.position;
        
        SetAutoMoving();
    }

    public void CheckControlType() {
        // A missing key reads as 0, so the marker is shown unless scheme 2 is saved.
        if (PlayerPrefs.GetInt("ControlsType") == 2) {
            _PlayerTarget.SetActive(false);
        }
        else {
            _PlayerTarget.SetActive(true);
        }
    }

    private void SetAutoMoving()
    {
        if (GameController._WantedMode)
        {
            GetComponent<UnityStandardAssets.Utility.AutoMoveAndRotate>().enabled = false;
        }
    }
}
