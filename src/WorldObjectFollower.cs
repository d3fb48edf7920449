/*
 * Belongs to each cloned focus image. In MapTutorial it sets timeScale to 0 as it wakes and
 * restores 1 when UnPauseAndDestroy runs, which also sets the Animator's PanelOff flag and
 * triggers the Tutorial dialogue for its object number. WorldObjectDetector sets that number right
 * after cloning the image. DestroyGameObject removes the image separately.
 */
using UnityEngine;

public class WorldObjectFollower : MonoBehaviour {
    #region Variables
    /// <summary>
    /// Set by SetFocusObjectNumber just after Instantiate; Awake runs during Instantiate, before it
    /// is set.
    /// </summary>
    public int _FocusObjectNumber;
    #endregion


    void Awake () {
        if (Application.loadedLevelName == "MapTutorial") {
            Time.timeScale = 0;

        }
    }

    /// <summary>
    /// Only sets PanelOff; the object itself is removed by DestroyGameObject.
    /// </summary>
    public void UnPauseAndDestroy () {
        if (Application.loadedLevelName == "MapTutorial") {
            Time.timeScale = 1;
            GetComponent<Animator> ().SetBool ("PanelOff", true);
            ShowDialogue (_FocusObjectNumber);
        }
    }

    public void SetFocusObjectNumber (int number) {
        _FocusObjectNumber = number;
    }

    //Trigger dialogue when tutorial focus item appeared on the screen base on it number
    private void ShowDialogue (int focusObjectNumber) {
        // Index to dialogue: 1 health barrel, 4 treasure, 5 bomb crate, 6 powerup, 7 boss; any
        // other number shows none.
        if (GameObject.Find ("Tutorial Panel")) {

            if (focusObjectNumber == 1) {
                GameObject.Find ("Tutorial Panel").GetComponent<Tutorial> ().TutorialHealthBarrel ();
            } else if (focusObjectNumber == 4) {
                GameObject.Find ("Tutorial Panel").GetComponent<Tutorial> ().TutorialPirateTreasure ();
            } else if (focusObjectNumber == 5) {
                GameObject.Find ("Tutorial Panel").GetComponent<Tutorial>().TutorialBombCrate();
            } else if (focusObjectNumber == 6) {
                GameObject.Find ("Tutorial Panel").GetComponent<Tutorial> ().TutorialPowerup ();
            } else if (focusObjectNumber == 7) {
                GameObject.Find ("Tutorial Panel").GetComponent<Tutorial>().TutorialBossFound();
            }

        }
    }

    public void DestroyGameObject () {
        Destroy (this.gameObject);
    }



}
