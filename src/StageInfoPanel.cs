/*
 * Shows the details of one campaign stage on the map and starts it. CallStageInfoPanel stores the
 * chosen stage number, and every later step reads it. The name, saved score, stars, relics and
 * danger flag are filled from PlayerPrefs and the Database high score. The panel then fades in,
 * and Campaign recenters the map on the stage. The start button hands the same stage to Campaign
 * and loads its scene, while closing fades the panel out and stops map snapping.
 */
using UnityEngine;
using UnityEngine.UI;

public class StageInfoPanel : MonoBehaviour
{
    [Header("Script")]
    [SerializeField] private UI _UIScript = default(UI);
    [SerializeField] private Campaign _CampaignScript = default(Campaign);

    [Header("UI")]
    [SerializeField] private Text _StageName = default(Text);
    [SerializeField] private Text _HighscoreText = default(Text);
    [SerializeField] private Image[] _StarSign = new Image[4];
    [SerializeField] private Image[] _RelicSign = default(Image[]);
    [SerializeField] private GameObject _DangerStagePanel = default(GameObject);

    [Header("Color")]
    [SerializeField] private Color _StarActiveColor = default(Color);
    [SerializeField] private Color _StarInactiveColor = default(Color);
    [SerializeField] private Color _RelicActiveColor = default(Color);
    [SerializeField] private Color _RelicInactiveColor = default(Color);

    [Header("Sound")]
    [SerializeField] private AudioClip _PanelOnSFX = default(AudioClip);
    [SerializeField] private AudioClip _PanelOffSFX = default(AudioClip);
    [SerializeField] private AudioClip _StartSFX = default(AudioClip);

    private int _SelectedStage = default(int);
    /// <summary>
    /// Saved score of the selected stage, or 0 when no score key exists, since PlayerPrefs.GetInt
    /// falls back to 0. The star rating reads it, so it is set before UpdateScoreStarSign runs.
    /// </summary>
    private int _SelectedStageScore = default(int);

    //to call stage info panel. Refer to "stageNumber" on map location for each prefab
    public void CallStageInfoPanel(int stageNumber)
    {
        _SelectedStage = stageNumber;
        // The display is filled before fading in, so the panel shows this stage rather than the
        // previous one as it appears.
        UpdateStageInfo();
        GetComponent<Fade>().FadeMeUpFast(); 
        MapRecenter();
    }

    //the main start button when that button pressed
    //it changes scene to x stage scene
    //then set the playing stage and the playing mode
    //and differenciate each mode's stage config by using PlayerPrefs
    public void StartButtonOnClick()
    {
        _CampaignScript.SetPlayingStage(_SelectedStage);
        PlayerPrefs.SetInt("PlayingMode", 1);
        // Pads the stage number to three digits: stage 7 loads "Map007", stage 12 loads "Map012".
        if(_SelectedStage < 10)
        {
            _UIScript.ChangeScene("Map00" + _SelectedStage);
        }
        else
        {
            _UIScript.ChangeScene("Map0" + _SelectedStage);
        }
    }

    //when close button pressed
    public void CloseButtonOnClick()
    {
        GetComponent<Fade>().FadeMeDownFast();
        _CampaignScript.StopMapSnapping();
    }

    //update stage score, score star, highscore, Relic, and danger stage counter that displayed
    private void UpdateStageInfo()
    {
        _StageName.text = "STAGE " + _SelectedStage;
        _SelectedStageScore = PlayerPrefs.GetInt("ScoreStage" + _SelectedStage);
        _HighscoreText.text = _SelectedStageScore.ToString();
        UpdateScoreStarSign();
        UpdateRelicSign();
        UpdateDangerStage();
    }

    //this danger stage panel shows whether the selected stage is in danger
    private void UpdateDangerStage()
    {
        // Checks slots DangerStage1 to DangerStage5. The panel is turned off after each miss and
        // turned on at the first slot holding this stage, which ends the loop.
        for (int i = 1; i < 6; i++)
        {
            if(PlayerPrefs.HasKey("DangerStage" + i) && PlayerPrefs.GetInt("DangerStage" + i) == _SelectedStage)
            {
                _DangerStagePanel.SetActive(true);
                break;
            }
            _DangerStagePanel.SetActive(false);
        }
    }

    private void UpdateScoreStarSign()
    {
        // Stars depend on the saved score as a share of this stage's Database high score, strictly
        // above 80, 65 or 50 percent. With a high score of 1000, 850 gives three stars, 700 two,
        // 550 one, and exactly 500 none. Only slots 1 to 3 are recolored.
        if (_SelectedStageScore > 0.8f * Database.Instance._HighScoreStage[_SelectedStage])
        {
            _StarSign[1].color = _StarActiveColor;
            _StarSign[2].color = _StarActiveColor;
            _StarSign[3].color = _StarActiveColor;
        }
        else if(_SelectedStageScore > 0.65f * Database.Instance._HighScoreStage[_SelectedStage])
        {
            _StarSign[1].color = _StarActiveColor;
            _StarSign[2].color = _StarActiveColor;
            _StarSign[3].color = _StarInactiveColor;
        }
        else if(_SelectedStageScore > 0.5f * Database.Instance._HighScoreStage[_SelectedStage])
        {
            _StarSign[1].color = _StarActiveColor;
            _StarSign[2].color = _StarInactiveColor;
            _StarSign[3].color = _StarInactiveColor;
        }
        else
        {
            _StarSign[1].color = _StarInactiveColor;
            _StarSign[2].color = _StarInactiveColor;
            _StarSign[3].color = _StarInactiveColor;
        }
    }

    private void UpdateRelicSign()
    {
        // Each stage owns three consecutive relic numbers: stage 2 gives 3*2-2 = 4, so relics 4, 5
        // and 6 fill sign slots 1, 2 and 3.
        int firstRelic = (_SelectedStage * 3) - 2;
        int itemSlot = 1;

        for (int i = firstRelic; i <= (firstRelic + 2); i++)
        {
            // A relic counts as found only when its key holds 1; a missing key reads as 0 and
            // shows inactive.
            if (PlayerPrefs.GetInt("Relic" + i) == 1)
            {
                _RelicSign[itemSlot].color = _RelicActiveColor;
                
            }
            else
            {
                _RelicSign[itemSlot].color = _RelicInactiveColor;
            }
            itemSlot++;
        }
    }

    private void MapRecenter()
    {
        _CampaignScript.MapRecenter(_SelectedStage);
    }
}
