/*
 * Points out tutorial objects once each when they come well inside the screen. Only in the
 * MapTutorial scene does Awake build parallel arrays of objects found by name, their guide texts,
 * their focus images and shown flags; elsewhere the component disables itself. Each FixedUpdate
 * tests every listed object's renderer visibility, its viewport box and the game state. The first
 * time an object passes, a focus image is cloned onto the canvas at the object's position and
 * tagged with the object's index, which WorldObjectFollower later uses to pick the tutorial
 * dialogue.
 */
using UnityEngine;
using UnityEngine.UI;

public class WorldObjectDetector : MonoBehaviour {
    #region Variables
    /// <summary>
    /// Projects world positions to viewport coordinates for both the visibility box and the canvas
    /// placement.
    /// </summary>
    [SerializeField]
    private Camera _MainCamera;     //For ViewportToCanvasPosition

    /// <summary>
    /// Replaced in Awake by this object's own RectTransform; its sizeDelta scales viewport
    /// coordinates to canvas units.
    /// </summary>
    [SerializeField]
    private RectTransform _TargetCanvasRect;

    /// <summary>
    /// Prefab cloned per object; it needs a WorldObjectFollower, a child Text and a RectTransform.
    /// </summary>
    [SerializeField]
    private GameObject _FocusImage;

    private GameObject[] _WorldObjectToDetectList;

    private string[] _GuideText;

    private GameObject[] _CurrentFocusImage;

    /// <summary>
    /// One flag per list index, so each object's focus image is created at most once.
    /// </summary>
    private bool[] _TutorialShowed;

    private bool _TutorialStage;

    #endregion

    /// <summary>
    /// CheckStage runs first so the arrays are only built in the tutorial; in other scenes the
    /// component is disabled and FixedUpdate does not run.
    /// </summary>
    void Awake () {
        CheckStage();

        if (_TutorialStage == true) {
            _TargetCanvasRect = GetComponent<RectTransform> ();
            AssignWorldObjectToDetectList ();
            LoadTutorialShowed();
        }
    }

    private void CheckStage(){
        if (Application.loadedLevelName == "MapTutorial") {
            _TutorialStage = true;
        } else {
            GetComponent<WorldObjectDetector> ().enabled = false;
        }
    }

    private void LoadTutorialShowed () {

        for (int i = 1; i < _WorldObjectToDetectList.Length; i++) {
            _TutorialShowed[i] = false;
        }
    }

    //When stage tutorial start, get the object to keep track
    public void AssignWorldObjectToDetectList () {
        // Nine slots with eight assigned, so index 8 stays null and is skipped. GameObject.Find
        // returns null for objects absent at this moment, and such entries stay null unless this
        // method runs again.
        _WorldObjectToDetectList = new GameObject[9];
        _CurrentFocusImage = new GameObject[_WorldObjectToDetectList.Length];
        _GuideText = new string[_WorldObjectToDetectList.Length];
        _TutorialShowed = new bool[_WorldObjectToDetectList.Length];

        _WorldObjectToDetectList[0] = GameObject.Find ("Enemy Wave Type (Nav)");
        _GuideText[0] = "Defeat them all";

        _WorldObjectToDetectList[1] = GameObject.Find ("Health Barrel Size S");
        _GuideText[1] = "Restore HP 25%";

        _WorldObjectToDetectList[2] = GameObject.Find ("Health Barrel Size M");
        _GuideText[2] = "Restore HP 50%";

        _WorldObjectToDetectList[3] = GameObject.Find ("Health Barrel Size L");
        _GuideText[3] = "Restore HP 100%";

        _WorldObjectToDetectList[4] = GameObject.Find ("Chest Size S");
        _GuideText[4] = "Destroy to get treasure";

        _WorldObjectToDetectList[5] = GameObject.Find ("Bomb Crate");
        _GuideText[5] = "Don't touch it!";

        _WorldObjectToDetectList[6] = GameObject.Find ("Cannon Powerup Crate");
        _GuideText[6] = "Increase cannon fire rate";

        // Matches only a clone already spawned when the list is built.
        _WorldObjectToDetectList[7] = GameObject.Find ("Enemy Boss Type (Nav)(Clone)");
        _GuideText[7] = "Defeat the boss to pass stage";
    }

    //For working with physics
    void FixedUpdate () {
        // The flag is rechecked because enabling the component again would let FixedUpdate run
        // outside the tutorial.
        if (_TutorialStage == true) {
            ObjectDetect ();
        }
    }

    /// <summary>
    /// An object qualifies when its first child MeshRenderer is visible, its viewport point lies
    /// within 0.15–0.85 on x and 0.2–0.8 on y, the pause panel is not loading, the UI alpha is
    /// exactly 1 and the game has not ended. For example, (0.5, 0.5) passes and (0.9, 0.5) fails
    /// the x bound. isVisible counts any camera, so the box test against _MainCamera is what keeps
    /// the hint on screen.
    /// </summary>
    private void ObjectDetect () {

        //Check if any object in the list visible on the screen
        for (int i = 0; i < _WorldObjectToDetectList.Length; i++) {
            if (_WorldObjectToDetectList[i] != null) {

                // Objects without a MeshRenderer in their hierarchy never trigger a hint.
                if (_WorldObjectToDetectList[i].GetComponentInChildren<MeshRenderer> () != null) {

                    if (_WorldObjectToDetectList[i].GetComponentInChildren<MeshRenderer> ().isVisible == true) {

                        if (GetWorldObjectViewPortPositionOnCanvas (_WorldObjectToDetectList[i]).x < 0.85f)
                        { // X checkpoint

                            if (GetWorldObjectViewPortPositionOnCanvas (_WorldObjectToDetectList[i]).y < 0.8f) { // Y checkpoint

                                if (GetWorldObjectViewPortPositionOnCanvas (_WorldObjectToDetectList[i]).x > 0.15f)
                                { // X checkpoint

                                    if (GetWorldObjectViewPortPositionOnCanvas (_WorldObjectToDetectList[i]).y > 0.2f) { // Y checkpoint

                                        if (GameObject.Find ("Pause Panel").GetComponent<PausePanel> ()._Loading == false) {
                                            if (GameObject.Find ("UI").GetComponent<CanvasGroup> ().alpha == 1) {
                                                if (GameController._GameEnd == false) {
                                                    ShowFocusImageOnCanvas (_WorldObjectToDetectList[i], i);

                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                }
            }
        }
    }

    //If found, then create its focus UI image
    private void ShowFocusImageOnCanvas (GameObject GOJ, int focusObjectNumber) {
        // Setting the flag first means later frames, where the object is still in view, skip it.
        if (_TutorialShowed[focusObjectNumber] == false) {
            _TutorialShowed[focusObjectNumber] = true;
            _CurrentFocusImage[focusObjectNumber] = Instantiate (_FocusImage);
            // The index travels with the image so its follower can pick the matching dialogue when
            // dismissed.
            _CurrentFocusImage[focusObjectNumber].GetComponent<WorldObjectFollower>().SetFocusObjectNumber(focusObjectNumber);
            _CurrentFocusImage[focusObjectNumber].GetComponentInChildren<Text> ().text = _GuideText[focusObjectNumber];
            // Parented to the canvas before positioning, so the anchoredPosition below is measured
            // within the canvas.
            _CurrentFocusImage[focusObjectNumber].transform.SetParent (_TargetCanvasRect);
            _CurrentFocusImage[focusObjectNumber].GetComponent<RectTransform> ().anchoredPosition = GetWorldObjectPositionOnCanvas (GOJ);
            _CurrentFocusImage[focusObjectNumber].transform.localScale = new Vector3 (1, 1, 1);
        }
    }

    //Trigger dialogue when tutorial focus item appeared on the screen base on it number
    private void ShowDialogue (int focusObjectNumber) {
        // Only indices 1, 4, 5, 6 and 7 have a dialogue; 0, 2 and 3 show just the focus image.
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

    //This Function transform world object position into canvas position
    private Vector2 GetWorldObjectPositionOnCanvas (GameObject _WorldObject) {
        // Maps viewport 0–1 to coordinates centred on the canvas: with a 1920-wide canvas,
        // viewport x 0.75 gives 0.75 × 1920 − 960 = 480.
        Vector2 viewportPosition = _MainCamera.WorldToViewportPoint (_WorldObject.transform.position);
        Vector2 worldObject_ScreenPosition = new Vector2 (
                ((viewportPosition.x * _TargetCanvasRect.sizeDelta.x) - (_TargetCanvasRect.sizeDelta.x * 0.5f)),
                ((viewportPosition.y * _TargetCanvasRect.sizeDelta.y) - (_TargetCanvasRect.sizeDelta.y * 0.5f)));
        return worldObject_ScreenPosition;
    }

    private Vector2 GetWorldObjectViewPortPositionOnCanvas (GameObject _WorldObject) {
        // Converting to Vector2 drops the depth, so only the x and y viewport values reach the box
        // test.
        Vector2 viewportPosition = _MainCamera.WorldToViewportPoint (_WorldObject.transform.position);
        
        return viewportPosition;
    }

}
