/*
 * Runs the survival-mode menu panel. The mode stays locked until the campaign progress stored in
 * PlayerPrefs reaches stage 7. The panel shows either a fresh start or the last saved wave and
 * score, and it starts a run on a random map once the entry system accepts a ticket. Saved run
 * values live in PlayerPrefs, and a SurvivalEnd flag of 1 makes the next panel load zero them.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class SurvivalManager : MonoBehaviour {

    #region Declare
    [Header("Script")]
    [SerializeField] private UI _UI;
    [SerializeField] private PowerupSystem _PowerUpSystem;
    [SerializeField] private MissionSystem _MissionSystem;
    [SerializeField] private EntrySystem _EntrySystem;

    [Header("Survival UI")]
    [SerializeField] private Button _SurvivalModeButton;
    [SerializeField] private GameObject _SurvivalLockLabel;

    [SerializeField] private Text _SurvivalHighScoreText;
    [SerializeField] private Text _EntryOwnedText;
    [SerializeField] private Text _LastSaveText;

    [SerializeField]private Button _StartButton;
    [SerializeField]private Text _StartText;

    private int _SurvivalHighScore;
    private int _EntryOwned;
    #endregion //Declare

    #region Start
    void Awake()
    {
        UpdateSurvivalModeButton();
    }

    void UpdateSurvivalModeButton()
    {
        // A missing CurrentStage key reads as 0, so the mode stays locked. A value of 6 locks it
        // and 7 unlocks it.
        if (PlayerPrefs.GetInt("CurrentStage") < 7)//Prevent Player from Play Survival Mode before reaching stage 7
        {
            _SurvivalModeButton.interactable = false;
            _SurvivalLockLabel.SetActive(true);
        }
        else
        {
            _SurvivalModeButton.interactable = true;
            _SurvivalLockLabel.SetActive(false);
        }
    }

    public void LoadSurvivalSystem()
    {
        // Runs first because it may zero the saved run before the rest of the panel is loaded.
        CheckToContinue();
        LoadSurvivalHighScore();
        _MissionSystem.LoadMissionSystem();
    }
    #endregion //Start

    #region Play
    public void OnStartSurvival()
    {
        // Nothing starts without an entry ticket; a ticket is spent when the run starts.
        if (!_EntrySystem.StartButtonOnClick())
            return;
        // Set only after the ticket is accepted, so a refused start leaves the stored mode
        // unchanged.
        PlayerPrefs.SetInt("PlayingMode", 2);
        StartCoroutine(StartSurvival());
    }

    IEnumerator StartSurvival()
    {
        // Blocks further clicks on this panel during the short delay, so a run cannot be started
        // twice.
        this.GetComponent<CanvasGroup>().interactable = false;
        yield return new WaitForSeconds(.3f);
        // Integer Random.Range excludes its upper bound, so the map number is 1 to 16.
        LoadSurvivalScene(Random.Range(1, 17));
    }
    #endregion //Play

    #region Save System
    private void LoadSurvivalHighScore()
    {
        _SurvivalHighScore = PlayerPrefs.GetInt("SurvivalHighscore");
        _SurvivalHighScoreText.text = _SurvivalHighScore.ToString();
    }

    private void CheckToContinue()    //Change start button to "Continue/Start" and write last saved
    {
        // A flag of 1 means the last run finished: the panel offers a new start and clears the
        // flag, so the next load shows CONTINUE with zeroed values. Values other than 0 or 1 leave
        // both texts as they were.
        if (PlayerPrefs.GetInt("SurvivalEnd") == 1)
        {
            _StartText.text = "START";
            _LastSaveText.text = "NEW ADVENTURE";
            PlayerPrefs.SetInt("SurvivalEnd", 0);
            ResetSurvivalPlayerStageInfo();
        }
        else if (PlayerPrefs.GetInt("SurvivalEnd") == 0)
        {
            _StartText.text = "CONTINUE";
            _LastSaveText.text = "LAST SAVE\nWAVE: " + PlayerPrefs.GetInt("SurvivalWaveCleared") + " SCORE: " + PlayerPrefs.GetInt("SurvivalScore");
        }
    }
    #endregion // Save System

    #region LoadScene
    private void LoadSurvivalScene(int sceneNumber)
    {
        // Pads the number to three digits: 5 gives Map005 and 12 gives Map012.
        if(sceneNumber < 10)
        {
            _UI.ChangeScene("Map00"+ sceneNumber);
        }
        else
        {
            _UI.ChangeScene("Map0" + sceneNumber);
        }
    }
    #endregion //LoadScene

    #region Reset variable
    private void ResetSurvivalPlayerStageInfo()//reset all variable when continue is set to disable
    {
        PlayerPrefs.SetInt("SurvivalWaveCleared", 0);
        PlayerPrefs.SetInt("SurvivalHealthPoint", 0);
        PlayerPrefs.SetInt("SurvivalSailor", 0);
        PlayerPrefs.SetInt("SurvivalScore", 0);
        PlayerPrefs.SetInt("SurvivalGoldCollected", 0);
        PlayerPrefs.SetInt("SurvivalDiamondCollected", 0);
        PlayerPrefs.SetInt("SurvivalWoodenChest", 0);
        PlayerPrefs.SetInt("SurvivalBronzeChest", 0);
        PlayerPrefs.SetInt("SurvivalSilverChest", 0);
        PlayerPrefs.SetInt("SurvivalGoldenChest", 0);
        PlayerPrefs.SetInt("SurvivalBlackChest", 0);
    }
    #endregion //Reset variable
}
