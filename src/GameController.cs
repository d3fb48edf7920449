/*
 * Runs one play session of a ship game across campaign, survival and wanted modes, which share one
 * scene controller. Awake reads the mode and stage from PlayerPrefs and sets up the HUD text. The
 * per-frame hooks then animate the score, the stage progress and the wanted countdown. GameEnd is
 * the single entry for finishing a session: it dispatches once to a mode-specific handler, which
 * disables input, saves progress and runs a coroutine that fades in the result panel and finally
 * credits rewards through PlayerData and lists them for RewardManager. Collected currencies and
 * chests build up in public counters, fed by CollectItemData, until they are saved.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class GameController : MonoBehaviour {
	
	//Variable
	[Header("Script")]
	[SerializeField]private EnemyManager _EnemyManager;

	[Header("GameObject")]
	[SerializeField]private GameObject _Player;
	[SerializeField]private GameObject _MainCamera;
	[SerializeField]private GameObject _UI;

	[Header("Controls seletion Panel")]
	[SerializeField]private GameObject _ControlsSeletionPanel;

	[Header("Playing info UI")]
	[SerializeField]private Text 	   _PlayerLevelText;
	[SerializeField]private Text 	   _PlayerNameText;
	[SerializeField]private GameObject _GoldSignImage;
	[SerializeField]private Text 	   _GoldCollectedText;
	[SerializeField]private GameObject _DiamondSignImage;
	[SerializeField]private Text 	   _DiamondCollectedText;
	[SerializeField]private Text 	   _ScoreHeadText;
	[SerializeField]private Text 	   _ScoreText;
	[SerializeField]private GameObject _DestinationSign;
	[SerializeField]private GameObject _AlertCanvas;

	[Header("Result UI")]
	[Header("Campaign Result")]

	[SerializeField]private Image[]    _ScoreStarSign;
	[SerializeField]private Text 	   _ResultScoreText;
	[SerializeField]private Text 	   _StageInfo;
	[SerializeField]private Image 	   _StageProgressBar;
	[SerializeField]private GameObject _VictoryLabel;
	[SerializeField]private GameObject _DefeatLabel;
	[SerializeField]private GameObject _MissionFailedLabel;

	[SerializeField]private GameObject _LevelResultPanel;
	[SerializeField]private GameObject _ResultCanvas;
	[SerializeField]private GameObject _CamapaignResultPanel1;
	[SerializeField]private GameObject _CampaignResultPanel2;
	[SerializeField]private GameObject _CampaignButtomPanel;
	[SerializeField]private GameObject _CampaignNextButton;
	[SerializeField]private GameObject _CampaignRetryButton;

	[Header("Survival Result")]
	[SerializeField]private GameObject _SurvivalResultPanel;
	[SerializeField]private Text 	   _SurvivalHighScoreText;
	[SerializeField]private Text 	   _SurvivalNewScoreText;
	[SerializeField]private Text 	   _SurvivalWaveClearedText;

	[Header("Wanted Result")]
	[SerializeField]private GameObject _WantedResultPanel;

	[Header("Alert Panel UI")]
	[SerializeField]private GameObject _FoundRelicPanel;
	[SerializeField]private Text 	   _FoundRelicText;

	[SerializeField]private GameObject _AlertPanel;
	[SerializeField]private Text  	   _AlertText;

	[SerializeField]private GameObject _BossAlertPanel;
	[SerializeField]private Text 	   _BossAlertText;

	[SerializeField]private GameObject _WaveAlertPanel;
	[SerializeField]private Text 	   _WaveAlertText;

	[Header("Challenge data UI")]
	[SerializeField]private Image      _EnemyDestroyedProgressBar;
	[SerializeField]private Text 	   _EnemyDestroyedText;
	[SerializeField]private Text 	   _EnemyDestroyRewardText;
	[SerializeField]private Text 	   _EnemyDestroyProgressText;
	[SerializeField]private GameObject _EnemyDestroyClearPanel;

	[SerializeField]private Image      _HealthPointLeftProgressBar;
	[SerializeField]private Text 	   _HealthPointLeftText;
	[SerializeField]private Text 	   _HealthPointLeftRewardText;
	[SerializeField]private Text 	   _HealthPointLeftProgressText;
	[SerializeField]private GameObject _HealthPointLeftClearPanel;

	[SerializeField]private Image[]    _Relic;
	[SerializeField]private Color      _RelicCollected;
	[SerializeField]private Color      _RelicNotCollected;

	[Header("Item info variable")]
	public 	 float 	   _ScoreUI 				= 0;
	public 	 float 	   _Score 					= 0;

	public 	 int 	   _GoldCollected 			= 0;
	public 	 int 	   _DiamondCollected 		= 0;

	public 	 int 	   _WoodenChestCollected 	= 0;
	public 	 int 	   _BronzeChestCollected 	= 0;
	public 	 int 	   _SilverChestCollected 	= 0;
	public 	 int 	   _GoldenChestCollected 	= 0;
	public 	 int 	   _BlackChestCollected 	= 0;

	[Header("Stage info variable")]
	public 	 float	   _RelicCollectedAmount = 0;
			 /// <summary>
			 /// Stage number read from the PlayingStage pref; it drives stage text, relic key
			 /// ranges, reward amounts and per-stage pref keys.
			 /// </summary>
			 int 	   _PlayingStage 	    = 0;
			 /// <summary>
			 /// True when one of the DangerStage1 to DangerStage5 prefs holds this stage number; it
			 /// makes the result panel pass the collected items to SaveItemCollected a second time.
			 /// </summary>
			 bool 	   _DangerStage 		= false;
			 /// <summary>
			 /// Set by ShowCampaignResultPanel so that FixedUpdate starts easing the result score
			 /// text.
			 /// </summary>
			 bool      _StartLerpResultScore = false;

	[Header("Challenge variable")]
			 bool 	   _EliminatorComplete 	= false;
			 bool 	   _Untouchable 		= false;

	public static bool _UnlockNewStage 		= false;

	[Header("Static variable")]
	public static bool 	_GameEnd 			= false;

	/// <summary>
	/// CheckMode clears all four flags and then sets exactly one of campaign, survival or wanted.
	/// </summary>
	public static bool 	_TutorialMode		= false;
	public static bool 	_CampaignMode 		= false;
	public static bool 	_SurvivalMode 		= false;
	public static bool 	_WantedMode 		= false;

	[Header("Wanted mode")]
	public float _TimeCountdown = 180;

	private float _TimeTemp 					= 0;
	public  string _FinalTimeLeft;

	[Header("Other variable")]
	public GameObject _DestinationLine;
	public bool  	  _IsWin;

	private float 		_ResultScore;
	/// <summary>
	/// Stars earned on the campaign result, 0 to 3, set by UpdateCampaignScoreStarSign;
	/// CampaignReceiveReward grants that many stage items.
	/// </summary>
	public  int 		_StarUnlocked;

	void Awake(){
		// Mode, stage data and the intro fade must be set up before any other script's Start reads
		// the static mode flags.
		StartGameControllerSystem();
	}

	/// <summary>
	/// Runs once per physics step. Inside it Time.deltaTime returns the fixed step, so the eased
	/// values move at a steady rate per step.
	/// </summary>
	void FixedUpdate(){
		UpdateScoreUI();
		UpdateStageProgress();
		CheckResultPanelIsOn();
	}

	/// <summary>
	/// Only the wanted mode uses per-frame work, and it stops once the game has ended.
	/// </summary>
	void Update() {
		if (_WantedMode && !_GameEnd == true) {
			if (Mathf.Abs(_TimeTemp - _TimeCountdown) >= 1) {
				UpdateScoreUI ();
			}
			// The countdown drops by real frame time; FixedUpdate refreshes the shown text through
			// UpdateScoreUI.
			_TimeCountdown -= Time.deltaTime;
			_TimeTemp = _TimeCountdown;
			if (_TimeCountdown < 0 && !_GameEnd == true) {
				GameEnd (false);
			}
		}
	}

	/// <summary>
	/// The order matters. CheckMode sets the mode flags and _PlayingStage, which
	/// ResetCampaignStageData and CheckIsDangerStage read. The reset runs after the survival values
	/// are loaded, but it skips survival mode, so a survival run keeps its carried-over score and
	/// items.
	/// </summary>
	void StartGameControllerSystem(){
		_GameEnd = false;
		CheckMode();

		ResetCampaignStageData();
		LoadPlayerData();
		CheckIsDangerStage();

		// The HUD fades in after 4 seconds, while the camera blur clears after 3.
		StartCoroutine(WaitToStart(4));
		StartCoroutine(CameraBlur(3));
	}

	//========================================================Stage Setup

	void CheckMode(){
		_TutorialMode = false;
		_CampaignMode = false;
		_SurvivalMode = false;
		_WantedMode   = false;

		// A missing mode or the tutorial map always falls back to campaign, so the tutorial never
		// starts in another mode.
		if (PlayerPrefs.HasKey("PlayingMode") == false
			|| Application.loadedLevelName == "MapTutorial") {
			PlayerPrefs.SetInt ("PlayingMode", 1);
		}

		if (PlayerPrefs.GetInt("PlayingMode") == 1) {	//Campaign
			_CampaignMode = true;
			SetDestinationSign(true);
			_PlayingStage = PlayerPrefs.GetInt("PlayingStage");
			_DestinationLine = GameObject.Find("Destination Line");

			if (Application.loadedLevelName != "MapTutorial") {
				// The start texts are found by object name at runtime, so renaming those scene
				// objects breaks this setup.
				_StageInfo.text = "STAGE " + (PlayerPrefs.GetInt ("PlayingStage")).ToString ();
				GameObject.Find ("Start Mode Text").GetComponent<Text> ().text = "CAMPAIGN";
				GameObject.Find ("Start Stage Info Text").GetComponent<Text> ().text = "STAGE " + _PlayingStage;
			} else {
				_StageInfo.text = "TUTORIAL STAGE";
				GameObject.Find ("Start Mode Text").GetComponent<Text> ().text = "CAMPAIGN";
				GameObject.Find ("Start Stage Info Text").GetComponent<Text> ().text = "TUTORIAL STAGE";
			}

		} else if (PlayerPrefs.GetInt("PlayingMode") == 2) {	//Survival
			_SurvivalMode = true;
			SetDestinationSign(false);
			// Shows the next wave to play: with 2 waves cleared the text reads WAVE 3.
			_StageInfo.text = "WAVE " + (PlayerPrefs.GetInt("SurvivalWaveCleared") + 1);

			if (!PlayerPrefs.HasKey ("SurvivalWaveCleared") || PlayerPrefs.GetInt("SurvivalWaveCleared") == 0) {
				PlayerPrefs.SetInt ("SurvivalWaveCleared", 0);
			}

			GameObject.Find ("Start Mode Text").GetComponent<Text> ().text = "SURVIVAL";
			GameObject.Find ("Start Stage Info Text").GetComponent<Text> ().text = "WAVE " + (PlayerPrefs.GetInt("SurvivalWaveCleared") + 1);

			// Restores score and collected items saved after earlier survival waves, so a run
			// keeps going across wave scenes.
			LoadSurvivalPlayerStageInfo();
			DebugSurvivalPlayerStageInfo ();
		} else if (PlayerPrefs.GetInt("PlayingMode") == 3) {	//Wanted
			_WantedMode = true;
			SetDestinationSign(false);
			_PlayingStage = PlayerPrefs.GetInt("PlayingStage");

			if (Application.loadedLevelName != "MapTutorial") {
				_StageInfo.text = "WANTED " + _PlayingStage;

				GameObject.Find ("Start Mode Text").GetComponent<Text> ().text = "WANTED " + _PlayingStage;
				GameObject.Find ("Start Stage Info Text").GetComponent<Text> ().text = "DEFEAT THE PIRATE";
				_ScoreHeadText.text = "TIME LEFT";
			}
		} else {
			// An unknown mode number is logged and replaced by campaign; the recursive call then
			// ends, because mode 1 is handled above.
			Debug.LogError("Check mode error [Current mode number is " + PlayerPrefs.GetInt("PlayingMode") + "]");
			PlayerPrefs.SetInt ("PlayingMode", 1);
			CheckMode();
		}
	}

	/// <summary>
	/// Scans the five DangerStage prefs; any of them holding the current stage number marks it as a
	/// danger stage.
	/// </summary>
	void CheckIsDangerStage(){
		for (int i = 1; i < 6; i++) {
			if (PlayerPrefs.HasKey ("DangerStage" + i) == true) {
				if (PlayerPrefs.GetInt ("DangerStage" + i) == _PlayingStage) {
					_DangerStage = true;
				}
			}
		}
	}

	/// <summary>
	/// Fills the HUD name and level only when both prefs exist. The level comes from the Player
	/// Ship's PlayerShipManager, and a level of 0 or less is shown as 1.
	/// </summary>
	void LoadPlayerData(){
		if (PlayerPrefs.HasKey("PlayerLevel") == true && PlayerPrefs.HasKey("PlayerName") == true) {

			if (GameObject.Find ("Player Ship").GetComponent<PlayerShipManager> ()._ShipLevel > 0) {
				_PlayerLevelText.text = GameObject.Find ("Player Ship").GetComponent<PlayerShipManager> ()._ShipLevel.ToString ();
			} else {
				_PlayerLevelText.text = 1.ToString();
			}

			_PlayerNameText.text  = PlayerPrefs.GetString("PlayerName");
		}
	}
		
	/// <summary>
	/// Clears per-run counters in campaign and wanted mode only; survival keeps the values it
	/// loaded from prefs.
	/// </summary>
	void ResetCampaignStageData(){
		//Reset Campaign data if player choose to retry
		if (_CampaignMode == true || _WantedMode == true) {
			_ScoreUI 				= 0;
			_Score 					= 0;
			_ResultScore 			= 0;
			_GoldCollected 			= 0;
			_DiamondCollected 		= 0;

			_WoodenChestCollected 	= 0;
			_BronzeChestCollected 	= 0;
			_SilverChestCollected 	= 0;
			_GoldenChestCollected 	= 0;
			_BlackChestCollected 	= 0;

		}
	}
		
	/// <summary>
	/// Both sign methods play the same CurrencySignOnActive clip on their own image when a pickup
	/// is counted.
	/// </summary>
	void ActiveCollectedGoldSignUI() {
		_GoldSignImage.GetComponent<Animation>().Play("CurrencySignOnActive");
	}

	void ActiveCollectedDiamondSignUI() {
		_DiamondSignImage.GetComponent<Animation>().Play("CurrencySignOnActive");
	}

	//========================================================Stage Setup [End]

	//========================================================Stage UI Update
	void UpdateStageProgress(){
		if (_CampaignMode == true) {
			if (_StageProgressBar.fillAmount != (_Player.transform.position.z / _DestinationLine.transform.position.z)) {
				_StageProgressBar.fillAmount = Mathf.Lerp(_StageProgressBar.fillAmount, (_Player.transform.position.z / _DestinationLine.transform.position.z), 0.1f);
			}
		} else if (_SurvivalMode == true) {
			// Survival progress is enemies generated over enemies until the boss; the bar only
			// moves while that ratio is at most 1.
			float _BossCalculator = _EnemyManager._EnemyAmountGenerated / _EnemyManager._SurvivalCurrentEnemyAmountUntilBossPerWave;
			if (_StageProgressBar.fillAmount != _BossCalculator && _BossCalculator <= 1) {
				_StageProgressBar.fillAmount = Mathf.Lerp (_StageProgressBar.fillAmount, _BossCalculator, 0.1f);
			}
		} else if (_TutorialMode == true) {
			if (_StageProgressBar.fillAmount != (_Player.transform.position.z / _DestinationLine.transform.position.z)) {
				_StageProgressBar.fillAmount = Mathf.Lerp(_StageProgressBar.fillAmount, (_Player.transform.position.z / _DestinationLine.transform.position.z), 0.1f);
			}
		} else if (_WantedMode == true) {
			_StageProgressBar.fillAmount = 0;
		}
	}

	/// <summary>
	/// Wanted mode shows the countdown rounded up. Other modes ease _ScoreUI by deltaTime: from 0
	/// toward 1000 with a 0.02 step it becomes 20, shown rounded up.
	/// </summary>
	void UpdateScoreUI(){
		if (_WantedMode == true) {
			_ScoreText.text = TimeConvert (Mathf.CeilToInt(_TimeCountdown));
		} else if (_Score != _ScoreUI) {
			_ScoreUI = Mathf.Lerp(_ScoreUI, _Score, 1 * Time.deltaTime);
			_ScoreText.text = Mathf.CeilToInt(_ScoreUI).ToString();
		}
	}

	/// <summary>
	/// Only gold and diamonds have HUD counters; chests are counted without any on-screen update.
	/// </summary>
	void UpdateCollectedUI(){
		_GoldCollectedText.text 	= _GoldCollected.ToString();
		_DiamondCollectedText.text 	= _DiamondCollected.ToString();
	}

	/// <summary>
	/// The ease factor grows with the score, so bigger scores finish sooner. For a score of 500 and
	/// a 0.02 step, t is 0.1 and the text goes from 0 to 50. From 5000 up, t reaches 1, and
	/// Mathf.Lerp clamps it, so the text jumps straight to the score.
	/// </summary>
	void UpdateCampaignResultScoreUI(){
		_ResultScore = Mathf.Lerp(_ResultScore, _Score, ((_Score / 100) * Time.deltaTime));
		_ResultScoreText.text = "" + Mathf.CeilToInt(_ResultScore);
	}

	/// <summary>
	/// Stars are fractions of the stage's reference score in Database: at least 80% gives 3, 65%
	/// gives 2, 50% gives 1. With a reference of 10000, a score of 7000 gives 2 stars. Star images
	/// use slots 1 to 3, white when lit and black when not.
	/// </summary>
	void UpdateCampaignScoreStarSign(){
		if (_Score >= (0.8f * Database.Instance._HighScoreStage [_PlayingStage])) {
			_ScoreStarSign [1].color = new Vector4 (1, 1, 1, 1);
			_ScoreStarSign [2].color = new Vector4 (1, 1, 1, 1);
			_ScoreStarSign [3].color = new Vector4 (1, 1, 1, 1);
			_StarUnlocked = 3;
		} else if (_Score >= (0.65f * Database.Instance._HighScoreStage [_PlayingStage])) {
			_ScoreStarSign [1].color = new Vector4 (1, 1, 1, 1);
			_ScoreStarSign [2].color = new Vector4 (1, 1, 1, 1);
			_ScoreStarSign [3].color = new Vector4 (0, 0, 0, 1);
			_StarUnlocked = 2;
		} else if (_Score >= (0.5f * Database.Instance._HighScoreStage [_PlayingStage])) {
			_ScoreStarSign [1].color = new Vector4 (1, 1, 1, 1);
			_ScoreStarSign [2].color = new Vector4 (0, 0, 0, 1);
			_ScoreStarSign [3].color = new Vector4 (0, 0, 0, 1);
			_StarUnlocked = 1;
		} else {
			_ScoreStarSign [1].color = new Vector4 (0, 0, 0, 1);
			_ScoreStarSign [2].color = new Vector4 (0, 0, 0, 1);
			_ScoreStarSign [3].color = new Vector4 (0, 0, 0, 1);
			_StarUnlocked = 0;
		}
	}

	/// <summary>
	/// On a win the retry button is destroyed, otherwise the next button is, so only one of the two
	/// stays on the campaign result panel.
	/// </summary>
	void UpdateCampaignResultPanelButton(bool isWin){
		if (_GameEnd = true) {
			if (isWin == true) {
				Destroy (_CampaignRetryButton);
			} else {
				Destroy (_CampaignNextButton);
			}
		}
	}

	/// <summary>
	/// Spawns a new copy of the chosen label prefab; a win always shows victory, and a loss shows
	/// mission failed in wanted mode or defeat otherwise.
	/// </summary>
	void ShowResultLabel(bool isWin){
		if (isWin == true) {
			Instantiate(_VictoryLabel);
		} else if (_WantedMode == true) {
			Instantiate (_MissionFailedLabel);
		} else {
			Instantiate(_DefeatLabel);
		}
	}

	/// <summary>
	/// The high score is read here before SaveAndPostScoreToLeaderboard writes the new one, so the
	/// panel shows the old best next to the new score.
	/// </summary>
	void UpdateSurvivalResultUI(){
		//Set  Result Panel UI
		_SurvivalHighScoreText.text  	= PlayerPrefs.GetInt("SurvivalHighscore").ToString();
		_SurvivalNewScoreText.text  	= _Score.ToString();
		_SurvivalWaveClearedText.text  	= PlayerPrefs.GetInt("SurvivalWaveCleared").ToString();
	}

	/// <summary>
	/// Compares against the stored high score before it is updated: animator state 1 marks a new
	/// high score and 2 marks none.
	/// </summary>
	void UpdateSurvivalAnimationResultUI(){
		if (_Score > PlayerPrefs.GetInt ("SurvivalHighscore")) {
			_SurvivalResultPanel.GetComponent<Animator> ().SetInteger ("isNewHighscore", 1);
		} else {
			_SurvivalResultPanel.GetComponent<Animator> ().SetInteger ("isNewHighscore", 2);
		}
	}

	//========================================================Stage UI Update [End]

	//========================================================Alert Panel UI
	public void FoundRelicPanelOn(){
		// Shows the relic panel and fades it out again over 4 seconds.
		_FoundRelicPanel.GetComponent<Fade>().FadeMeUptoDown(4);
		_FoundRelicText.text = "Relic found";
	}

	/// <summary>
	/// Fills the three campaign challenge rows from live data. Eliminator is the share of generated
	/// enemies defeated, and Untouchable is the share of health left; reaching 1 sets the matching
	/// flag that CampaignReceiveReward pays out on. Reward texts are stage times 1500 or times 3000
	/// gold.
	/// </summary>
	public void UpdateStageChallengeUI(){
		//Eliminator
		_EnemyDestroyedProgressBar.fillAmount = _EnemyManager._EnemyDefeatedAmount / _EnemyManager._EnemyAmountGenerated;
		_EnemyDestroyProgressText.text = (Mathf.FloorToInt(_EnemyManager._EnemyDefeatedAmount / _EnemyManager._EnemyAmountGenerated * 100)) + "%";
		_EnemyDestroyRewardText.text = (_PlayingStage * 1500) + " GOLD";
		if (_EnemyManager._EnemyDefeatedAmount / _EnemyManager._EnemyAmountGenerated >= 1) {
			_EliminatorComplete = true;
			_EnemyDestroyClearPanel.SetActive(true);
		}

		//Untouchable
		_HealthPointLeftProgressBar.fillAmount = _Player.GetComponent<Player> ()._HealthPoint / _Player.GetComponent<Player> ()._MaxHealthPoint;
		_HealthPointLeftProgressText.text = (Mathf.FloorToInt(_Player.GetComponent<Player> ()._HealthPoint / _Player.GetComponent<Player> ()._MaxHealthPoint * 100)) + "%";
		_HealthPointLeftRewardText.text = (_PlayingStage * 3000) + " GOLD";
		if (_Player.GetComponent<Player> ()._HealthPoint / _Player.GetComponent<Player> ()._MaxHealthPoint >= 1) {
			_Untouchable = true;
			_HealthPointLeftClearPanel.SetActive(true);
		}

		//Relic
		int _Start = (_PlayingStage * 3) - 2;
		int _End = (_PlayingStage * 3);
		int _IndexRelic = 1;
		for (int i = _Start; i <= _End; i++) {
			if (PlayerPrefs.GetInt ("Relic" + i) == 0) {
				_Relic [_IndexRelic].color = _RelicNotCollected;
			} else {
				_Relic [_IndexRelic].color = _RelicCollected;
			}
			_IndexRelic++;
		}
	}

	/// <summary>
	/// Each alert panel has three calls: On fades it in, Off fades it out, and AutoOnOff fades it
	/// in and back out after the given time. Each panel sets its text as it opens.
	/// </summary>
	public void AlertPanelOn(string alertText){
		_AlertPanel.GetComponent<Fade>().FadeMeUp();
		_AlertText.text = alertText;
	}
	public void AlertPanelOff(){
		_AlertPanel.GetComponent<Fade>().FadeMeDown();
	}
	public void AlertPanelAutoOnOff(string alertText, float timeToFade){
		_AlertPanel.GetComponent<Fade>().FadeMeUptoDown(timeToFade);
		_AlertText.text = alertText;
	}

	public void BossAlertPanelOn(string alertText){
		_BossAlertPanel.GetComponent<Fade>().FadeMeUp();
		_BossAlertText.text = alertText;
	}
	public void BossAlertPanelOff(){
		_BossAlertPanel.GetComponent<Fade>().FadeMeDown();
	}
	public void BossPanelAutoOnOff(string alertText, float timeToFade){
		_BossAlertPanel.GetComponent<Fade>().FadeMeUptoDown(timeToFade);
		_BossAlertText.text = alertText;
	}

	public void WaveAlertPanelOn(string alertText){
		_WaveAlertPanel.GetComponent<Fade>().FadeMeUp();
		_WaveAlertText.text = alertText;
	}
	public void WaveAlertPanelOff(){
		_WaveAlertPanel.GetComponent<Fade>().FadeMeDown();
	}
	public void WavePanelAutoOnOff(string alertText, float timeToFade){
		_WaveAlertPanel.GetComponent<Fade>().FadeMeUptoDown(timeToFade);
		_WaveAlertText.text = alertText;
	}

	/// <summary>
	/// Hides or shows the whole alert canvas at once, and also stops it from taking input while
	/// hidden.
	/// </summary>
	void SetAlertCanvas(bool enable){
		if (enable == true) {
			_AlertCanvas.GetComponent<CanvasGroup> ().alpha = 1;
		} else {
			_AlertCanvas.GetComponent<CanvasGroup> ().alpha = 0;
		}
		_AlertCanvas.GetComponent<CanvasGroup>().interactable   = enable;
		_AlertCanvas.GetComponent<CanvasGroup>().blocksRaycasts = enable;
	}
	//========================================================Alert Panel UI [End]

	public void SetDestinationSign(bool enable){
		_DestinationSign.SetActive (enable);
	}

	/// <summary>
	/// Lists every nonzero collected amount for the reward pack, with type codes 0 gold, 1 diamond
	/// and 5 to 9 for wooden to black chests. For example, 3 diamonds and 2 wooden chests with no
	/// gold give slot 1 type 1 amount 3, slot 2 type 5 amount 2, and a pack of 2. Nothing is shown
	/// when all counts are 0.
	/// </summary>
	void ReceiveItemFromAd(){
		int _AmountType = 0;

		// The filled currencies and chests take pack slots 1, 2, ... in turn, so the pack shows
		// them all with no gap.
		if (_GoldCollected > 0) {
			_AmountType++;
			RewardManager.Instance._ItemType [_AmountType] = 0;
			RewardManager.Instance._ItemAmount [_AmountType] = _GoldCollected;
		} 
		if (_DiamondCollected > 0) {
			_AmountType++;
			RewardManager.Instance._ItemType [_AmountType] = 1;
			RewardManager.Instance._ItemAmount [_AmountType] = _DiamondCollected;
		} 
		if (_WoodenChestCollected > 0) {
			_AmountType++;
			RewardManager.Instance._ItemType [_AmountType] = 5;
			RewardManager.Instance._ItemAmount [_AmountType] = _WoodenChestCollected;
		} 
		if (_BronzeChestCollected > 0) {
			_AmountType++;
			RewardManager.Instance._ItemType [_AmountType] = 6;
			RewardManager.Instance._ItemAmount [_AmountType] = _BronzeChestCollected;
		} 
		if (_SilverChestCollected > 0) {
			_AmountType++;
			RewardManager.Instance._ItemType [_AmountType] = 7;
			RewardManager.Instance._ItemAmount [_AmountType] = _SilverChestCollected;
		} 
		if (_GoldenChestCollected > 0) {
			_AmountType++;
			RewardManager.Instance._ItemType [_AmountType] = 8;
			RewardManager.Instance._ItemAmount [_AmountType] = _GoldenChestCollected;
		} 
		if (_BlackChestCollected > 0) {
			_AmountType++;
			RewardManager.Instance._ItemType [_AmountType] = 9;
			RewardManager.Instance._ItemAmount [_AmountType] = _BlackChestCollected;
		}
		if (_AmountType > 0) {
			RewardManager.Instance.CallItemPackReceive (_AmountType);
		}
	}

	/// <summary>
	/// Removes the Relic1 to Relic100 keys and the RelicCollected key.
	/// </summary>
	void DeleteRelicData(){
		for (int i = 1; i <= 100; i++) {
			if (PlayerPrefs.HasKey("Relic" + i)) {
				PlayerPrefs.DeleteKey("Relic" + i);
			}
		}
		PlayerPrefs.DeleteKey("RelicCollected");
	}

	/// <summary>
	/// On a danger stage this runs before the regular SaveItemCollected in ShowCampaignResultPanel,
	/// so the collected items are passed to ReceiveItem twice.
	/// </summary>
	void DangerStageBonusChecking(){
		if (_DangerStage == true) {
			SaveItemCollected();
		}
	}

	/// <summary>
	/// Passes each collected amount under its PlayerData key and reports quest progress: type 10
	/// for all chests together, 11 for gold and 12 for diamonds. The tutorial map credits nothing.
	/// </summary>
	void SaveItemCollected(){
		if (Application.loadedLevelName != "MapTutorial") {
			PlayerData.Instance.ReceiveItem ("PlayerGold", _GoldCollected);
			PlayerData.Instance.ReceiveItem ("PlayerDiamond", _DiamondCollected);

			PlayerData.Instance.ReceiveItem ("WoodenChestOwned", _WoodenChestCollected);
			PlayerData.Instance.ReceiveItem ("BronzeChestOwned", _BronzeChestCollected);
			PlayerData.Instance.ReceiveItem ("SilverChestOwned", _SilverChestCollected);
			PlayerData.Instance.ReceiveItem ("GoldenChestOwned", _GoldenChestCollected);
			PlayerData.Instance.ReceiveItem ("BlackChestOwned", _BlackChestCollected);

			//Update quest
			GameObject.Find("Campaign").GetComponent<QuestEvent>().CheckQuestType(10, _WoodenChestCollected + _BronzeChestCollected + _SilverChestCollected + _GoldenChestCollected + _BlackChestCollected);
			GameObject.Find("Campaign").GetComponent<QuestEvent>().CheckQuestType(11, _GoldCollected);
			GameObject.Find("Campaign").GetComponent<QuestEvent>().CheckQuestType(12, _DiamondCollected);
		}
	}

	/// <summary>
	/// Adds one for each of the stage's three relic prefs set to 1. The count is never reset here,
	/// so a value of 3 is reached only after one call per session.
	/// </summary>
	void GetRelicDataInCurrentStage(){
		int _Start = (_PlayingStage * 3) - 2;
		int _End = (_PlayingStage * 3);
		for (int i = _Start; i <= _End; i++) {
			if (PlayerPrefs.GetInt("Relic" + i) == 1) {
				_RelicCollectedAmount++;
			}
		}
	}

	/// <summary>
	/// Credits campaign win rewards and fills pack slots 1, 2, ... in the order the blocks below
	/// run. The chest type comes from the stage divided by 5 in integer division: stages 1 to 9
	/// give wooden (type 5) and stages 10 to 14 give bronze (type 6).
	/// </summary>
	void CampaignReceiveReward(){
		float _CheckMaximumStarReachInCurrentStage = 0;
		int _ItemPackAmount = 0;
		int _IndexItemType = 5;

		_CheckMaximumStarReachInCurrentStage = _PlayingStage / 5;
	

		if (_CheckMaximumStarReachInCurrentStage <= 1) {
			_IndexItemType = 5;
		} else if (_CheckMaximumStarReachInCurrentStage <= 2) {
			_IndexItemType = 6;
		} else if (_CheckMaximumStarReachInCurrentStage <= 3) {
			_IndexItemType = 7;
		} else if (_CheckMaximumStarReachInCurrentStage <= 4) {
			_IndexItemType = 8;
		} else if (_CheckMaximumStarReachInCurrentStage > 5) {
			_IndexItemType = 9;
		} else {
			_IndexItemType = 5;
		}

		// The star count is the number of chests granted: 2 stars give 2 chests of the chosen
		// type.
		if (_StarUnlocked == 1) {
			_ItemPackAmount++;
			PlayerData.Instance.ReceiveItem (Database.Instance._ItemPlayerPrefsName [_IndexItemType], 1);
			RewardManager.Instance._ItemType [_ItemPackAmount] = _IndexItemType;
			RewardManager.Instance._ItemAmount [_ItemPackAmount] = 1;
		} else if (_StarUnlocked == 2) {
			_ItemPackAmount++;
			PlayerData.Instance.ReceiveItem (Database.Instance._ItemPlayerPrefsName [_IndexItemType], 2);
			RewardManager.Instance._ItemType [_ItemPackAmount] = _IndexItemType;
			RewardManager.Instance._ItemAmount [_ItemPackAmount] = 2;
		} else if (_StarUnlocked == 3) {
			_ItemPackAmount++;
			PlayerData.Instance.ReceiveItem (Database.Instance._ItemPlayerPrefsName [_IndexItemType], 3);
			RewardManager.Instance._ItemType [_ItemPackAmount] = _IndexItemType;
			RewardManager.Instance._ItemAmount [_ItemPackAmount] = 3;
		}

		// The relic bonus of stage times 10 of item 1 is paid once per stage, guarded by the
		// RelicReward pref.
		if (_RelicCollectedAmount == 3 && PlayerPrefs.GetInt ("RelicReward" + _PlayingStage) == 0) {
			PlayerPrefs.SetInt("RelicReward" + _PlayingStage, 1);
			_ItemPackAmount++;
			PlayerData.Instance.ReceiveItem (Database.Instance._ItemPlayerPrefsName [1], (_PlayingStage * 10));
			RewardManager.Instance._ItemType [_ItemPackAmount] = 1;
			RewardManager.Instance._ItemAmount [_ItemPackAmount] = (_PlayingStage * 10);
		}
		if (_EliminatorComplete == true) {
			_ItemPackAmount++;
			// The pack shows the gold credited here, stage*1500, as the challenge panel advertises.
			PlayerData.Instance.ReceiveItem (Database.Instance._ItemPlayerPrefsName [0], (_PlayingStage * 1500));
			RewardManager.Instance._ItemType [_ItemPackAmount] = 0;
			RewardManager.Instance._ItemAmount [_ItemPackAmount] = (_PlayingStage * 1500);
		}
		if (_Untouchable == true) {
			_ItemPackAmount++;
			// The pack shows the gold credited here, stage*3000.
			PlayerData.Instance.ReceiveItem (Database.Instance._ItemPlayerPrefsName [0], (_PlayingStage * 3000));
			RewardManager.Instance._ItemType [_ItemPackAmount] = 0;
			RewardManager.Instance._ItemAmount [_ItemPackAmount] = (_PlayingStage * 3000);
		}
		// Stages 3, 6 and 9 each add one special item (indices 10, 11, 12) while its SpecialItem
		// pref is below 1.
		if (_PlayingStage == 3 && PlayerPrefs.GetInt("SpecialItem001") < 1) {
			_ItemPackAmount++;
			PlayerData.Instance.ReceiveItem (Database.Instance._ItemPlayerPrefsName [10], 1);
			RewardManager.Instance._ItemType [_ItemPackAmount] = 10;
			RewardManager.Instance._ItemAmount [_ItemPackAmount] = 1;
		}
		if (_PlayingStage == 6 && PlayerPrefs.GetInt("SpecialItem002") < 1) {
			_ItemPackAmount++;
			PlayerData.Instance.ReceiveItem (Database.Instance._ItemPlayerPrefsName [11], 1);
			RewardManager.Instance._ItemType [_ItemPackAmount] = 11;
			RewardManager.Instance._ItemAmount [_ItemPackAmount] = 1;
		}
		if (_PlayingStage == 9 && PlayerPrefs.GetInt("SpecialItem003") < 1) {
			_ItemPackAmount++;
			PlayerData.Instance.ReceiveItem (Database.Instance._ItemPlayerPrefsName [12], 1);
			RewardManager.Instance._ItemType [_ItemPackAmount] = 12;
			RewardManager.Instance._ItemAmount [_ItemPackAmount] = 1;
		}
		//Tier 1 reward item
		if ((_PlayingStage >= 1 && _PlayingStage <= 7)) {
			if (PlayerPrefs.GetInt ("StageReward" + _PlayingStage) == 0) {
				PlayerPrefs.SetInt ("StageReward" + _PlayingStage, 1);
				int _IndexItem = Database.Instance.ShipItemStartNumberTier1 + _PlayingStage;
				_ItemPackAmount++;
				PlayerData.Instance.ReceiveItem (Database.Instance._ItemPlayerPrefsName [_IndexItem], 5);
				RewardManager.Instance._ItemType [_ItemPackAmount] = _IndexItem;
				RewardManager.Instance._ItemAmount [_ItemPackAmount] = 1;
			}
			//Tier 2 reward item
		} else if ((_PlayingStage >= 8 && _PlayingStage <= 12)) {
			if (PlayerPrefs.GetInt ("StageReward" + _PlayingStage) == 0) {
				PlayerPrefs.SetInt ("StageReward" + _PlayingStage, 1);
				int _IndexItem = Database.Instance.ShipItemStartNumberTier2 + (_PlayingStage - 8);
				_ItemPackAmount++;
				PlayerData.Instance.ReceiveItem (Database.Instance._ItemPlayerPrefsName [_IndexItem], 5);
				RewardManager.Instance._ItemType [_ItemPackAmount] = _IndexItem;
				RewardManager.Instance._ItemAmount [_ItemPackAmount] = 1;
			}
			//Tier 3 reward item
		} else if ((_PlayingStage >= 13 && _PlayingStage <= 16)) {
			if (PlayerPrefs.GetInt ("StageReward" + _PlayingStage) == 0) {
				PlayerPrefs.SetInt ("StageReward" + _PlayingStage, 1);
				int _IndexItem = Database.Instance.ShipItemStartNumberTier3 + (_PlayingStage - 13);
				_ItemPackAmount++;
				PlayerData.Instance.ReceiveItem (Database.Instance._ItemPlayerPrefsName [_IndexItem], 5);
				RewardManager.Instance._ItemType [_ItemPackAmount] = _IndexItem;
				RewardManager.Instance._ItemAmount [_ItemPackAmount] = 1;
			}
		}
		if (_ItemPackAmount > 0) {
			RewardManager.Instance.CallItemPackReceive (_ItemPackAmount);
		}
	}

	/// <summary>
	/// Pays for every wave cleared in this run; the counts in slots 1 to 5 of _ItemAmount become
	/// item indices 1 to 5.
	/// </summary>
	void SurvivalReceiveReward(){
		int _CheckMaximumStarReachInCurrentStage = 0;
		int _ItemPackAmount = 0;

		int[] _ItemAmount = new int [6];

		// Waves count up from 1, so the non-empty buckets always form a run starting at 1, and the
		// slots written below have no gap. For example, 7 waves fill bucket 1 with 3, bucket 2
		// with 2 and bucket 3 with 2, giving a pack of 3.
		for(int i=1; i <= _EnemyManager._SurvivalWaveCleared; i++){
			// Each wave i maps to a bucket by i/2 (integer division): waves 1-3 fill bucket 1, 4-5
			// fill 2, 6-7 fill 3, 8-9 fill 4, and 10 and above go to 5.
			_CheckMaximumStarReachInCurrentStage = i / 2;

			if (_CheckMaximumStarReachInCurrentStage <= 1) {
				_ItemAmount[1]++;
			} else if (_CheckMaximumStarReachInCurrentStage <= 2) {
				_ItemAmount[2]++;
			} else if (_CheckMaximumStarReachInCurrentStage <= 3) {
				_ItemAmount[3]++;
			} else if (_CheckMaximumStarReachInCurrentStage <= 4) {
				_ItemAmount[4]++;
			} else if (_CheckMaximumStarReachInCurrentStage >= 5) {
				_ItemAmount[5]++;
			} else {
				_ItemAmount[1]++;
			}
		}

		// Every non-empty bucket grants its count of items. The pack slot equals the item index.
		for (int i = 1; i < _ItemAmount.Length; i++) {
			if (_ItemAmount [i] > 0) {
				_ItemPackAmount++;
				PlayerData.Instance.ReceiveItem (Database.Instance._ItemPlayerPrefsName [i], _ItemAmount [i]);
				RewardManager.Instance._ItemType [i] = i;
				RewardManager.Instance._ItemAmount [i] = _ItemAmount [i];
			}
		}
			
		// The pack is called even when the count is 0, which happens when no wave was cleared.
		RewardManager.Instance.CallItemPackReceive (_ItemPackAmount);
	}

	/// <summary>
	/// A wanted win pays stage times 800 gold in slot 1 and stage times 3 diamonds in slot 2: stage
	/// 2 gives 1600 and 6.
	/// </summary>
	void WantedReceiveReward(){
		int _ItemPackAmount = 0;

		//give gold
		int _GoldReceive = _PlayingStage * 800;
		PlayerData.Instance.ReceiveItem (Database.Instance._ItemPlayerPrefsName [0], _GoldReceive);
		RewardManager.Instance._ItemType [1] = 0;
		RewardManager.Instance._ItemAmount [1] = _GoldReceive;
		_ItemPackAmount++;

		//give diamond
		int _DiamondReceive = _PlayingStage * 3;
		PlayerData.Instance.ReceiveItem (Database.Instance._ItemPlayerPrefsName [1], _DiamondReceive);
		RewardManager.Instance._ItemType [2] = 1;
		RewardManager.Instance._ItemAmount [2] = _DiamondReceive;
		_ItemPackAmount++;

		RewardManager.Instance.CallItemPackReceive (_ItemPackAmount);
	}

	/// <summary>
	/// Survival keeps one high score, rounded up, so 1234.2 is stored as 1235. Other modes keep a
	/// best score per stage under ScoreStage plus the stage number and then post the total.
	/// </summary>
	void SaveAndPostScoreToLeaderboard(){
		if (_SurvivalMode == true) {
			if (PlayerPrefs.GetInt ("SurvivalHighscore") < Mathf.CeilToInt(_Score)) {
				PlayerPrefs.SetInt ("SurvivalHighscore", Mathf.CeilToInt(_Score));
				Debug.Log ("New HighScore = " + _Score);
			}
		} else {
			if (_Score > PlayerPrefs.GetInt("ScoreStage" + _PlayingStage)) {
				PlayerPrefs.SetInt("ScoreStage" + _PlayingStage, Mathf.CeilToInt(_Score));
			}
			PlayerData.Instance.PostTotalScoreToLeaderboard ();
		}
	}

	/// <summary>
	/// Clearing a danger stage sets its DangerStage pref to 0, so CheckIsDangerStage stops matching
	/// it.
	/// </summary>
	void OnClearDangerStage(){
		for (int i = 1; i < 6; i++) {
			if (PlayerPrefs.HasKey ("DangerStage" + i) == true) {
				if (PlayerPrefs.GetInt ("DangerStage" + i) == _PlayingStage) {
					PlayerPrefs.SetInt ("DangerStage" + i, 0);
				}
			}
		}
	}

	void CheckResultPanelIsOn(){
		if (_StartLerpResultScore == true) {
			UpdateCampaignResultScoreUI();
		}
	}

	/// <summary>
	/// Unlocks the next stage only on a win of the furthest unlocked stage while it is below 16;
	/// winning an earlier stage sets the Campaign unlock marker to -1. All data is saved, and the
	/// upload flag is set, whatever the result.
	/// </summary>
	void CheckStageUnlock(bool isWin){
		if (isWin == true
			&& PlayerPrefs.GetInt("CurrentStage") == PlayerPrefs.GetInt("PlayingStage")
			&& PlayerPrefs.GetInt("CurrentStage") < 16) {
			PlayerData.Instance.SaveInt("CurrentStage", PlayerPrefs.GetInt("CurrentStage") + 1);
			Campaign._StageUnlock = PlayerPrefs.GetInt ("CurrentStage");
		} else if (isWin == true && PlayerPrefs.GetInt("PlayingStage") < PlayerPrefs.GetInt("CurrentStage")) {
			Campaign._StageUnlock = -1;
		}
		PlayerData.Instance.SaveAllData ();
		PlayerPrefs.SetInt ("WaitForUpload", 1);
	}
	void UpdateQuest(int questType, int amount){
		GameObject.Find("Campaign").GetComponent<QuestEvent>().CheckQuestType(questType, amount);
	}

	//========================================================Call when game end

	void OnCampaignEnd(bool isWin){
		// Input is disabled first, so the player cannot act while the result sequence runs.
		DisableController();

		// The tutorial skips results and rewards; it only returns to the main menu later.
		if (Application.loadedLevelName == "MapTutorial") {
			_GameEnd = true;
			CallTutorialEnd(isWin);
		} else {
			if (isWin == true) {
				_GameEnd = true;
				OnClearDangerStage ();
				UpdateQuest (14, 1);
			}
			StartCoroutine (ShowCampaignResultPanel ());
			ShowResultLabel (isWin);
			CheckStageUnlock (isWin);
			UpdateCampaignResultPanelButton (isWin);
			SaveAndPostScoreToLeaderboard ();
		}
	}

	/// <summary>
	/// A survival win ends only the current wave: it stores the run in prefs for the next wave and
	/// hands over to EnemyManager, without any result panel. A loss shows results and pays out
	/// every wave cleared.
	/// </summary>
	void OnSurvivalEnd(bool isWin){
		DisableController();

		if (isWin == true) {
			_GameEnd = true;
			SaveSurvivalPlayerStageInfo();
			_EnemyManager.OnSurvivalBossDead ();
		} else {
			PlayerPrefs.SetInt ("SurvivalEnd", 1);
			_GameEnd = true;
			ShowResultLabel (isWin);
			StartCoroutine (ShowSurvivalResultPanel ());
		}
	}

	void OnWantedEnd(bool isWin){
		if (isWin == true) {
			SaveWantedProgress ();
		}
		// The time left is captured before anything else changes, for the wanted result panel to
		// show.
		_FinalTimeLeft = TimeConvert (Mathf.CeilToInt(_TimeCountdown));
		DisableController ();
		_GameEnd = true;
		ShowResultLabel (isWin);
		StartCoroutine (ShowWantedResultPanel (isWin));
	}

	/// <summary>
	/// Each wanted win adds 10 points to the stage's Wanted pref while it is 90 or less, so the
	/// value tops out at 100: 90 becomes 100, and 100 stays.
	/// </summary>
	void SaveWantedProgress(){
		int _WantedPoint = PlayerPrefs.GetInt ("Wanted" + _PlayingStage);
		if (_WantedPoint <= 90) {
			PlayerPrefs.SetInt ("Wanted" + _PlayingStage, _WantedPoint + 10);
		}
	}

	/// <summary>
	/// Only a survival win writes these keys; LoadSurvivalPlayerStageInfo reads them back at the
	/// start of the next wave scene.
	/// </summary>
	void SaveSurvivalPlayerStageInfo(){
		PlayerPrefs.SetInt ("SurvivalWaveCleared", PlayerPrefs.GetInt ("SurvivalWaveCleared") + 1);
		PlayerPrefs.SetInt ("SurvivalHealthPoint", Mathf.CeilToInt(_Player.GetComponent<Player>()._HealthPoint));
		PlayerPrefs.SetInt ("SurvivalSailor", Mathf.CeilToInt(_Player.GetComponent<Player>()._Sailor));
		PlayerPrefs.SetInt ("SurvivalScore", Mathf.CeilToInt(_Score));

		PlayerPrefs.SetInt ("SurvivalGoldCollected", _GoldCollected);
		PlayerPrefs.SetInt ("SurvivalDiamondCollected", _DiamondCollected);
		PlayerPrefs.SetInt ("SurvivalWoodenChest", _WoodenChestCollected);
		PlayerPrefs.SetInt ("SurvivalBronzeChest", _BronzeChestCollected);
		PlayerPrefs.SetInt ("SurvivalSilverChest", _SilverChestCollected);
		PlayerPrefs.SetInt ("SurvivalGoldenChest", _GoldenChestCollected);
		PlayerPrefs.SetInt ("SurvivalBlackChest", _BlackChestCollected);
	}

	void LoadSurvivalPlayerStageInfo(){
		_Score = PlayerPrefs.GetInt ("SurvivalScore");

		_GoldCollected			= PlayerPrefs.GetInt ("SurvivalGoldCollected");
		_DiamondCollected 		= PlayerPrefs.GetInt ("SurvivalDiamondCollected");
		_WoodenChestCollected 	= PlayerPrefs.GetInt ("SurvivalWoodenChest");
		_BronzeChestCollected 	= PlayerPrefs.GetInt ("SurvivalBronzeChest");
		_SilverChestCollected 	= PlayerPrefs.GetInt ("SurvivalSilverChest");
		_GoldenChestCollected 	= PlayerPrefs.GetInt ("SurvivalGoldenChest");
		_BlackChestCollected 	= PlayerPrefs.GetInt ("SurvivalBlackChest");

	}

	/// <summary>
	/// Zeroes every survival key once the run's reward is paid, so the next run starts from wave 1.
	/// </summary>
	void ResetSurvivalPlayerStageInfo(){
		PlayerPrefs.SetInt ("SurvivalWaveCleared", 0);
		PlayerPrefs.SetInt ("SurvivalHealthPoint", 0);
		PlayerPrefs.SetInt ("SurvivalSailor", 0);
		PlayerPrefs.SetInt ("SurvivalScore", 0);

		PlayerPrefs.SetInt ("SurvivalGoldCollected", 0);
		PlayerPrefs.SetInt ("SurvivalDiamondCollected", 0);
		PlayerPrefs.SetInt ("SurvivalWoodenChest", 0);
		PlayerPrefs.SetInt ("SurvivalBronzeChest", 0);
		PlayerPrefs.SetInt ("SurvivalSilverChest", 0);
		PlayerPrefs.SetInt ("SurvivalGoldenChest", 0);
		PlayerPrefs.SetInt ("SurvivalBlackChest", 0);
	}

	void DebugSurvivalPlayerStageInfo(){
		Debug.Log ("Survival Wave Cleared " 	+ PlayerPrefs.GetInt ("SurvivalWaveCleared"));
		Debug.Log ("Survival Score "  			+ PlayerPrefs.GetInt ("SurvivalScore"));
		Debug.Log ("Survival Gold Collected " 	+ PlayerPrefs.GetInt ("SurvivalGoldCollected"));
		Debug.Log ("Survival Diamond Collected "+ PlayerPrefs.GetInt ("SurvivalDiamondCollected"));
		Debug.Log ("Survival Wooden Chest "		+ PlayerPrefs.GetInt ("SurvivalWoodenChest"));
		Debug.Log ("Survival Bronze Chest "		+ PlayerPrefs.GetInt ("SurvivalBronzeChest"));
		Debug.Log ("Survival Silver Chest "		+ PlayerPrefs.GetInt ("SurvivalSilverChest"));
		Debug.Log ("Survival Golden Chest "		+ PlayerPrefs.GetInt ("SurvivalGoldenChest"));
		Debug.Log ("Survival Black Chest "		+ PlayerPrefs.GetInt ("SurvivalBlackChest"));
	}

	//========================================================Call when game end [End]

	public void GameEnd(bool isWin){
		_IsWin = isWin;
		SetAlertCanvas(false);

		if (_GameEnd == false) {
			
			if (_SurvivalMode == true) {
				OnSurvivalEnd (isWin);
			} else if (_CampaignMode == true || _TutorialMode == true) {
				OnCampaignEnd (isWin);
			} else if (_WantedMode == true) {
				OnWantedEnd (isWin);
			}

		}
	}

	public void CallTutorialEnd(bool isWin){
		StartCoroutine(TutorialEnd(isWin));
	}

	/// <summary>
	/// Credits the collected items through SaveItemCollected, then shows the same amounts in a
	/// reward pack.
	/// </summary>
	public void ReceiveWatchAdBonus(){
		SaveItemCollected();
		ReceiveItemFromAd();
	}

	/// <summary>
	/// Item names match the PlayerData keys used in SaveItemCollected, and unknown names are
	/// ignored. Only gold and diamonds refresh the HUD and play their sign animation.
	/// </summary>
	public void CollectItemData(string itemName, int amount){
		if (itemName == "PlayerGold") {
			_GoldCollected += amount;
			UpdateCollectedUI();
			ActiveCollectedGoldSignUI();
		} else if (itemName == "PlayerDiamond") {
			_DiamondCollected += amount;
			UpdateCollectedUI();
			ActiveCollectedDiamondSignUI();
		} else if (itemName == "WoodenChestOwned") {
			_WoodenChestCollected += amount;
		} else if (itemName == "BronzeChestOwned") {
			_BronzeChestCollected += amount;
		} else if (itemName == "SilverChestOwned") {
			_SilverChestCollected += amount;
		} else if (itemName == "GoldenChestOwned") {
			_GoldenChestCollected += amount;
		} else if (itemName == "BlackChestOwned") {
			_BlackChestCollected += amount;
		}

	}


	/// <summary>
	/// Setting timeScale to 0 pauses gameplay while the panel is open, including any
	/// WaitForSeconds, which uses scaled time; HideControlsSelectionPanel sets it back to 1.
	/// </summary>
	public void ShowControlsSelectionPanel(){
		_ControlsSeletionPanel.GetComponent<Animator>().SetBool("PanelOn", true);
		Time.timeScale = 0;
	}

	public void HideControlsSelectionPanel(){
		Time.timeScale = 1;
		_ControlsSeletionPanel.GetComponent<Animator>().SetBool("PanelOn", false);
	}

	/// <summary>
	/// Keeps the UI canvas invisible during the intro. In the tutorial map the controls panel opens
	/// one second after the fade starts.
	/// </summary>
	IEnumerator WaitToStart(float TimeToWait){
		GameObject.Find("UI").GetComponent<CanvasGroup>().alpha = 0;
		yield return new WaitForSeconds(TimeToWait);
		GameObject.Find("UI").GetComponent<Fade>().FadeMeUp();
		if (Application.loadedLevelName == "MapTutorial") {
			yield return new WaitForSeconds(1);
			ShowControlsSelectionPanel();
		}
	}

	/// <summary>
	/// On a tutorial loss the Tutorial Panel gets its defeat call if that object exists; either way
	/// the main menu scene loads 8 seconds later.
	/// </summary>
	IEnumerator TutorialEnd(bool isWin){
		if (isWin == false && GameObject.Find ("Tutorial Panel")) {
			GameObject.Find ("Tutorial Panel").GetComponent<Tutorial> ().TutorialPlayerDefeat ();
		}
		yield return new WaitForSeconds (8);
		GameObject.Find ("Pause Panel").GetComponent<PausePanel> ().ChangeScene ("Mainmenu");
	}

	//======================================================== Coroutine animation
	IEnumerator CameraBlur(float duration){
		GameObject.Find("Main Camera").GetComponent<UnityStandardAssets.ImageEffects.Blur>().enabled = true;
		yield return new WaitForSeconds(duration);
		GameObject.Find("Main Camera").GetComponent<UnityStandardAssets.ImageEffects.Blur>().enabled = false;
	}
	
	/// <summary>
	/// The steps run in a needed order. Stars are computed first, because the reward reads
	/// _StarUnlocked. Relics are counted and the challenge UI sets its flags before
	/// CampaignReceiveReward runs, about 7 seconds in. Setting _ScoreUI to _Score at the end stops
	/// the HUD easing.
	/// </summary>
	IEnumerator ShowCampaignResultPanel(){
		UpdateCampaignScoreStarSign();
		DangerStageBonusChecking ();
		SaveItemCollected ();

		_MainCamera.GetComponent<UnityStandardAssets.ImageEffects.Blur>().enabled = true;
		_UI.GetComponent<Fade>().FadeMeDown();
		yield return new WaitForSeconds(3);
		_ResultCanvas.GetComponent<Fade>().FadeMeUp();
		yield return new WaitForSeconds(1);
		_CamapaignResultPanel1.SetActive(true);
		GetRelicDataInCurrentStage();
		yield return new WaitForSeconds(3);
		_StartLerpResultScore = true;
		_CampaignResultPanel2.SetActive(true);
		_CampaignButtomPanel.SetActive(true);

		UpdateStageChallengeUI();
		if (_IsWin == true) {
			CampaignReceiveReward ();
		}
		_ScoreUI = _Score;
	}

	/// <summary>
	/// The reward waits 4 seconds for the result animation, and the survival keys are cleared only
	/// after it is paid.
	/// </summary>
	IEnumerator ShowSurvivalResultPanel(){
		SaveItemCollected ();
		_MainCamera.GetComponent<UnityStandardAssets.ImageEffects.Blur>().enabled = true;
		_UI.GetComponent<Fade>().FadeMeDown();
		yield return new WaitForSeconds(3);
		_ResultCanvas.GetComponent<Fade>().FadeMeUp();
		_SurvivalResultPanel.SetActive(true);

		UpdateSurvivalResultUI();
		UpdateSurvivalAnimationResultUI();

		SaveAndPostScoreToLeaderboard();
		yield return new WaitForSeconds (4);		//wait for Result UI animation finished
		SurvivalReceiveReward ();
		ResetSurvivalPlayerStageInfo();
	}

	/// <summary>
	/// Items are saved at once, while the wanted reward is paid only on a win, 6.5 seconds in,
	/// after the panel appears.
	/// </summary>
	IEnumerator ShowWantedResultPanel(bool isWin){
		SaveItemCollected ();
		_MainCamera.GetComponent<UnityStandardAssets.ImageEffects.Blur>().enabled = true;
		_UI.GetComponent<Fade>().FadeMeDown();
		yield return new WaitForSeconds(3);
		_ResultCanvas.GetComponent<Fade>().FadeMeUp();
		yield return new WaitForSeconds(1);
		_WantedResultPanel.SetActive(true);
		yield return new WaitForSeconds (2.5f);
		if (isWin == true) {
			WantedReceiveReward ();
		}
	}
	//======================================================== Coroutine animation [End]

	void DisableController(){
		GameObject.Find("Controller").GetComponent<Controller>().SetButtonActive(false);
	}

	/// <summary>
	/// Formats whole seconds as MM:SS: 125 gives 02:05, and zero or a negative time gives 00:00.
	/// </summary>
	string TimeConvert(int timer){
		if (timer > 0) {
			string _Minute = Mathf.Floor (timer / 60).ToString ("00");
			string _Second = (timer % 60).ToString ("00");
			return	_Minute + ":" + _Second;
		} else {
			return "00:00";
		}
	}
}
