/*
 * Guides the player by placing a focus panel over one button after another. CheckAll runs its
 * checks in a fixed priority order; the first one whose condition holds sets _OnNavigated, which
 * makes every later check do nothing. A navigation fills _TargetList with the buttons to press in
 * order, and ShowNextFocus moves the focus on only when the highlighted button reports a click.
 * The sequence ends at the first null entry, where the list is reset and the panel hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class UINavigator : MonoBehaviour {
    #region Variables

    [Header ("Script")]

    [SerializeField] private DailyLogin _DailyLoginScript;

    /// <summary>
    /// Read for _QuestCompletedAmount; a value above zero points the player to the mission button.
    /// </summary>
    [SerializeField] private QuestGroup.QuestController _QuestControllerScript;

    [Header ("UI")]
    [SerializeField] private GameObject _FocusPanel;

    /// <summary>
    /// Buttons to press in order. NavigateToStage fills three entries and NavigateByButton fills
    /// one; the null entry after the last one ends navigation.
    /// </summary>
    [Header ("Not for selialized")]
    public GameObject[] _TargetList = new GameObject[10];

    public GameObject _CurrentTarget;

    /// <summary>
    /// Index into _TargetList of the button now under the focus panel.
    /// </summary>
    private int _CurrentTargetNumber;

    /// <summary>
    /// Set by the first navigation and not cleared by ResetTarget, so once one hint has run, later
    /// CheckAll calls on this object start no new one.
    /// </summary>
    private bool _OnNavigated;

    #endregion
    /// <summary>
    /// Runs the checks on load; UI.BackButtonOnClick calls CheckAll again after returning to the
    /// main menu.
    /// </summary>
    private void Awake () {
        CheckAll();
    }

    /// <summary>
    /// Order sets priority: with CurrentStage 1 and a daily reward ready, the stage hint wins and
    /// the daily login check is skipped.
    /// </summary>
    public void CheckAll()
    {
        CheckCurrentStage();

        CheckDailyLoginReady();

        CheckTreasureOwned();
        CheckMissionCompleted();

        CheckSurvivalUnlocked();
    }

    private void CheckCurrentStage () {
        // A missing CurrentStage key reads as 0, which also passes the ≤ 2 test.
        if (_OnNavigated == false && PlayerPrefs.GetInt ("CurrentStage") <= 2) {
            NavigateToStage (PlayerPrefs.GetInt ("CurrentStage"));
        }
    }

    //Check only when first 5 stage
    private void CheckTreasureOwned () {
        if (_OnNavigated == false && PlayerPrefs.GetInt ("CurrentStage") <= 5) {
            // Any one chest type with a positive count is enough.
            if (PlayerPrefs.GetInt ("WoodenChestOwned") > 0 ||
                PlayerPrefs.GetInt ("BronzeChestOwned") > 0 ||
                PlayerPrefs.GetInt ("SilverChestOwned") > 0 ||
                PlayerPrefs.GetInt ("GoldenChestOwned") > 0 ||
                PlayerPrefs.GetInt ("BlackChestOwned") > 0) {
                NavigateByButton ("Screen Treasure Button");
            }
        }
    }

    //Quest
    private void CheckMissionCompleted () {
        if (_OnNavigated == false && _QuestControllerScript._QuestCompletedAmount > 0) {
            NavigateByButton ("Mission Button");
        }
    }

    private void CheckSurvivalUnlocked () {
        if (_OnNavigated == false && PlayerPrefs.GetInt ("CurrentStage") >= 7) {
            // A missing highscore reads as 0, so it already passes the ≤ 500 test as well as the
            // HasKey check.
            if (PlayerPrefs.GetInt ("SurvivalHighscore") <= 500 || !PlayerPrefs.HasKey ("SurvivalHighscore")) {
                NavigateByButton ("Survival Button");
            }
        }
    }

    private void CheckDailyLoginReady () {
        if (_OnNavigated == false && _DailyLoginScript._DailyRewardAvailable == true) {
            NavigateByButton ("Daily Login Button");
        }
    }

    private void NavigateToStage (int stageNumber) {
       
        Debug.Log ("Navigate to stage " + stageNumber);

        _OnNavigated = true;
        _TargetList[0] = GameObject.Find ("Campaign Button");
        // Looks up the stage's button by number, e.g. stage 2 gives "Stage Button 2".
        _TargetList[1] = GameObject.Find ("Stage Button " + stageNumber);
        _TargetList[2] = GameObject.Find ("Campaign Start Button");
        StartFocus ();
    }

    private void NavigateByButton (string buttonName) {
        _OnNavigated = true;
        _TargetList[0] = GameObject.Find (buttonName);
        StartFocus ();
    }

    private void StartFocus () {
        _CurrentTargetNumber = 0;
        ShowFocusPanel (_TargetList[_CurrentTargetNumber]);
    }

    /// <summary>
    /// Clicks from buttons other than the highlighted one are ignored. Trace: NavigateByButton
    /// fills index 0, the click moves the index to 1, that entry is null, so navigation ends and
    /// the panel fades out with its Animator off.
    /// </summary>
    public void ShowNextFocus (GameObject caller) {
        if (_OnNavigated == true && caller == _TargetList[_CurrentTargetNumber]) {
            _CurrentTargetNumber++;
            Debug.Log ("_CurrentTargetNumber " + _CurrentTargetNumber);

            if (_TargetList[_CurrentTargetNumber] != null) {
                ShowFocusPanel (_TargetList[_CurrentTargetNumber]);
            } else {
                Debug.Log ("End navigation");
                ResetTarget ();
                _FocusPanel.GetComponent<Fade> ().FadeMeDown ();
                _FocusPanel.GetComponent<Animator> ().enabled = false;
            }

        }
    }

    private void ShowFocusPanel (GameObject target) {
        SetTransform (target);
    }

    private void SetTransform (GameObject target) {
        _FocusPanel.GetComponent<Fade> ().FadeMeUp ();
        _FocusPanel.GetComponent<Animator> ().enabled = true;
        // Parenting the panel to the target with zero local position and unit scale centres it on
        // the button and makes it follow the button.
        _FocusPanel.transform.SetParent (target.transform);
        _FocusPanel.transform.localPosition = Vector3.zero;
        _FocusPanel.transform.localScale = new Vector3 (1, 1, 1);
    }

    private void ResetTarget () {

        // A fresh array clears every slot, so the next navigation starts with nulls after its own
        // entries.
        _TargetList = new GameObject[10];
        _CurrentTarget = null;
        _CurrentTargetNumber = 0;
    }



}
