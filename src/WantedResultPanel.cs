/*
 * Fills the wanted result screen as soon as it wakes. It reads the stage number saved under
 * PlayingStage, shows that stage's stored progress, and on a win grants gold from the time left.
 * The reward is given from Awake, so it is granted each time this component wakes.
 */
using UnityEngine;
using UnityEngine.UI;


public class WantedResultPanel : MonoBehaviour {
    #region Variables
    
    [Header ("Script")]

    [SerializeField] private GameController _GameControllerScript;

    [SerializeField] private PausePanel _PausePanelScript;

    [Header ("UI")]
    //Wanted UI
    [SerializeField] private Image _WantedGoldBG;

    [SerializeField] private Text _WantedProgressText;

    //Reward UI
    [SerializeField] private Text _TimeLeftText;

    [SerializeField] private Text _TimeLeftBonusRewardQuantity;

    private int _PlayingWantedNumber;

    #endregion

    void Awake () {
        _PlayingWantedNumber = PlayerPrefs.GetInt ("PlayingStage");
        UpdateWantedResultInfo (_PlayingWantedNumber);


    }

    private void UpdateWantedResultInfo (int stage) {


        if (!PlayerPrefs.HasKey ("Wanted" + stage)) {
            Debug.Log ("Has no key Wanted " + stage);
        }
        // A missing key reads as 0 and shows as 0%; it is only logged.
        float value = PlayerPrefs.GetInt ("Wanted" + stage);

        _WantedGoldBG.fillAmount = value / 100;
        _WantedProgressText.text = value + "%";

        // Win trace: _TimeCountdown 12.34 gives CeilToInt(123.4) = 124, shown as +124 and credited
        // through PlayerData under item name index 0.
        if (_GameControllerScript._IsWin == true) {
            _TimeLeftText.text = _GameControllerScript._FinalTimeLeft;

            //Calculate Reward Gold
            int _RewardGold = Mathf.CeilToInt (_GameControllerScript._TimeCountdown * 10);
            _TimeLeftBonusRewardQuantity.text = "+" + _RewardGold;
            PlayerData.Instance.ReceiveItem(Database.Instance._ItemPlayerPrefsName[0], _RewardGold); // 0 = Gold
        }

        else {
            _TimeLeftText.text = "FAILED";
            _TimeLeftBonusRewardQuantity.text = "-";
        }

    }

    #region For Exit
    /// <summary>
    /// Scene loading is left to PausePanel.
    /// </summary>
    public void ContinueButtonOnClick () {

        _PausePanelScript.ChangeScene("Mainmenu");
    }
    #endregion
}
