/*
 * Shows one wanted stage's saved completion percent and its gold and token rewards, then starts
 * that stage. CallWantedInfoPanel stores the stage and fills the panel before fading it in.
 * StartButtonOnClick reuses the stored stage, saves it and playing mode 3, and asks UI to load the
 * map scene whose name is built from the stage number.
 */
using UnityEngine;
using UnityEngine.UI;

public class WantedInfoPanel : MonoBehaviour {
    #region Variables

    [Header ("Script")]

    [SerializeField] private UI _UIScript;

    [SerializeField] private Campaign _CampaignScript;

    [Header ("UI")]
    //Wanted UI
    [SerializeField] private Text _WantedHeadText;

    [SerializeField] private Image _WantedSign;

    [SerializeField] private Image _WantedGoldBG;

    [SerializeField] private Text _WantedProgressText;

    [SerializeField] private Button _WantedStartButton;

    //Reward UI
    [SerializeField] private Image[] _RewardImage;

    //0-Diamond 1-Gold 2-Wanted Token
    [SerializeField] private Text[] _WantedRewardQuantity;

    /// <summary>
    /// Stored by CallWantedInfoPanel so the start button launches the stage that was displayed.
    /// </summary>
    private int _SelectedWantedNumber;

    #endregion

    public void CallWantedInfoPanel (int stage) {
        _SelectedWantedNumber = stage;
        UpdateWantedInfo (stage);
        this.GetComponent<Fade> ().FadeMeUp ();
    }

    public void StartButtonOnClick () {

        _CampaignScript.SetPlayingStage (_SelectedWantedNumber);

        // Saved before the scene change so the loaded map can read the mode.
        PlayerPrefs.SetInt ("PlayingMode", 3);

        // Pads the scene name to three digits: stage 7 gives "Map007" and stage 12 gives "Map012".
        if (_SelectedWantedNumber < 10) {
            _UIScript.ChangeScene ("Map00" + _SelectedWantedNumber);
        } else {
            _UIScript.ChangeScene ("Map0" + _SelectedWantedNumber);
        }
    }

    private void UpdateWantedInfo (int stage) {

        // A first visit stores 0, so the panel shows 0% and the start button is enabled.
        if (!PlayerPrefs.HasKey ("Wanted" + stage)) {
            PlayerPrefs.SetInt ("Wanted" + stage, 0);
        }
        // Read into a float so the division below is not integer division: a stored 45 fills the
        // bar to 0.45.
        float value = PlayerPrefs.GetInt ("Wanted" + stage);

        _WantedHeadText.text = "WANTED " + stage;
        _WantedGoldBG.fillAmount = value / 100;
        _WantedProgressText.text = value + "%";

        UpdateStartButton (value);
        RewardCalculate (stage);
    }

    private void UpdateStartButton (float progress) {
        // A finished bounty (100%) cannot be started again; any other opened stage can.
        _WantedStartButton.interactable = progress < 100;
    }

    private void RewardCalculate (int stage) {

        // Rewards scale with the stage: stage 4 shows x3200 gold and x12 tokens; the diamond entry
        // at index 0 is left unchanged.
        _WantedRewardQuantity[1].text = "x" + stage * 800;

        // WANTED TOKEN REWARD
        _WantedRewardQuantity[2].text = "x" + stage * 3;

    }

    #region For Exit
    /// <summary>
    /// Also tells the campaign to stop map snapping as the panel fades out.
    /// </summary>
    public void CloseButtonOnClick () {
        this.GetComponent<Fade> ().FadeMeDown ();

        _CampaignScript.StopMapSnapping();
    }
    #endregion
}
