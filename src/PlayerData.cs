/*
 * Keeps the player's profile in PlayerPrefs and mirrors part of it in public fields for other
 * scripts. On Awake, outside the MapTutorial scene, it seeds defaults for a new save, copies the
 * stored values into the fields, derives level progress and checks a pending-upload flag. Currency
 * and item changes go straight to PlayerPrefs through SaveInt and then refresh the Top Panel.
 * SaveInt skips every write while MapTutorial is loaded. Experience gains update the field, store
 * it and may raise the level, and a static event lets a finished cloud load reload the active
 * scene.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.SceneManagement;

public class PlayerData: MonoBehaviour {

	private PlayerDataEncoding _PlayerDataEncodingScript;

	/// <summary>
	/// Set by the first instance to wake. Later instances leave it unchanged but still load data in
	/// their own Awake.
	/// </summary>
	public static PlayerData Instance { get; set; }
	public string _PlayerName;
	public int _PlayerLevel;
	public int _PlayerGold;
	public int _PlayerDiamond;
	public int _PlayerExperience;
	/// <summary>
	/// _PlayerLevelUpExperience is a flat 30000 per level, and _PlayerCurrentExperience is the
	/// experience earned inside the current level. CurrentLevelCalculate sets both.
	/// </summary>
	public int _PlayerLevelUpExperience;
	public int _PlayerCurrentExperience;

	public int _CurrentStage;
	public int _ShipInUse;

	/// <summary>
	/// Static event shared by all instances; every instance whose Start runs subscribes its own
	/// OnLoadDataSuccess.
	/// </summary>
	public static event Action<string> _LoadDataSuccess;

	private int _TotalScore;

	private void Start() {
		_LoadDataSuccess += OnLoadDataSuccess;
	}

	private void Awake() {
		if (Instance == null)
			Instance = this;

		// The fields must be loaded before CurrentLevelCalculate derives progress from
		// _PlayerLevel and _PlayerExperience. In MapTutorial nothing is loaded and the fields keep
		// their serialized values.
		if (Application.loadedLevelName != "MapTutorial") {
			LoadDataFromPlayerPref();
			CurrentLevelCalculate();
			CheckWaitForUploadPlayerData();
		}
	}

	private void CheckWaitForUploadPlayerData() {
		// PlayerDataEncoding.Instance is assigned in that class's Start, so the pending upload is
		// attempted only once such an instance has started.
		if (PlayerPrefs.HasKey("WaitForUpload") && PlayerPrefs.GetInt("WaitForUpload") == 1 && PlayerDataEncoding.Instance != null) {
			SaveAllData();
		}
	}

	private void LoadDataFromPlayerPref() {

		// Checking if PlayerName variable is non existence and prepare to create one for new player
		if (PlayerPrefs.HasKey("PlayerName")) {
			LoadPlayerDataFromPlayerPref();
		} else {
			// Defaults are written and then read back, so new and returning players take the same
			// load path.
			SetDefaultData();
			LoadPlayerDataFromPlayerPref();
		}

		// Checking if ShipLevel101 variable is non existence and prepare to create one for new player
		if (!PlayerPrefs.HasKey("ShipLevel101") || PlayerPrefs.GetInt("ShipLevel101") == 0)
			PlayerPrefs.SetInt("ShipLevel101", 1);
	}

	public void LoadPlayerDataFromPlayerPref() {
		_PlayerName = PlayerPrefs.GetString("PlayerName");
		_PlayerLevel = PlayerPrefs.GetInt("PlayerLevel");
		_PlayerGold = PlayerPrefs.GetInt("PlayerGold");
		_PlayerDiamond = PlayerPrefs.GetInt("PlayerDiamond");
		_PlayerExperience = PlayerPrefs.GetInt("PlayerExperience");
		_ShipInUse = PlayerPrefs.GetInt("ShipInUse");
		_CurrentStage = PlayerPrefs.GetInt("CurrentStage");
	}

	private void SetDefaultData() {
		// ShipInUse 101 matches the ShipLevel101 entry set to level 1.
		SaveString("PlayerName", string.Empty);
		SaveInt("PlayerLevel", 1);
		SaveInt("PlayerGold", 0);
		SaveInt("PlayerDiamond", 0);
		SaveInt("PlayerExperience", 0);
		SaveInt("CurrentStage", 1);
		SaveInt("PlayingStage", 1);
		SaveInt("ShipLevel101", 1);
		SaveInt("ShipInUse", 101);
		SaveInt("RelicCollected", 0);
	}

	// DEBUG PURPOSES ONLY
	public void Cheat() {
		SaveInt("PlayerLevel", 100);
		SaveInt("PlayerGold", 10000000);
		SaveInt("PlayerDiamond", 10000000);

		SaveInt("CurrentStage", 16);

		SaveInt("ShipParttier1", 100000);
		SaveInt("ShipParttier2", 100000);
		SaveInt("ShipParttier3", 100000);

		for (int i = 1; i <= 16; i++) {
			SaveInt("ScoreStage" + i, 20000);
		}

		int shipAmountTier1 = 9;
		int shipAmountTier2 = 12;
		int shipAmountTier3 = 8;
		// A key is ShipLevel plus the tier digit plus a two-digit index, so tier 1 with i = 5
		// gives ShipLevel105. These writes call PlayerPrefs directly and bypass the MapTutorial
		// check.
		for (int i = 1; i <= shipAmountTier1; i++) {
			if (i < 10)
				PlayerPrefs.SetInt("ShipLevel10" + i, 50);
			else
				PlayerPrefs.SetInt("ShipLevel1" + i, 50);
		}

		for (int i = 1; i <= shipAmountTier2; i++) {
			if (i < 10)
				PlayerPrefs.SetInt("ShipLevel20" + i, 50);
			else
				PlayerPrefs.SetInt("ShipLevel2" + i, 50);
		}

		for (int i = 1; i <= shipAmountTier3; i++) {
			if (i < 10)
				PlayerPrefs.SetInt("ShipLevel30" + i, 50);
			else
				PlayerPrefs.SetInt("ShipLevel3" + i, 50);
		}

		// Load again to refresh all data
		Application.LoadLevel(Application.loadedLevel);
	}

	// DEBUG PURPOSES ONLY
	private void DeleteAllPlayerPrefsData() {
		PlayerPrefs.DeleteAll();
	}

	public void DecreaseGold(int amount) {
		// Reads the stored value, not _PlayerGold, and leaves the field unchanged. No lower bound
		// is applied, so a charge above the balance stores a negative amount.
		SaveInt("PlayerGold", PlayerPrefs.GetInt("PlayerGold") - amount);
		GameObject.Find("Top Panel").GetComponent<TopPanel>().UpdatePlayerInfoUI();
	}

	public void RecieveGold(int amount) {
		SaveInt("PlayerGold", PlayerPrefs.GetInt("PlayerGold") + amount);
		GameObject.Find("Top Panel").GetComponent<TopPanel>().UpdatePlayerInfoUI();
	}

	public void RecieveDiamond(int amount) {
		SaveInt("PlayerDiamond", PlayerPrefs.GetInt("PlayerDiamond") + amount);
		
		GameObject.Find("Top Panel").GetComponent<TopPanel>().UpdatePlayerInfoUI();
	}
	// Receive Particles, Ship Parts, Chest
	public void ReceiveItem(string keyName, int amount) {
		// A key that does not exist reads as 0, so the first receipt stores just amount.
		SaveInt(keyName, PlayerPrefs.GetInt(keyName) + amount);
	}


	private void CurrentLevelCalculate() {
		int LevelStartUpgradeRate = 0;
		// Each level costs a flat 30000, so the loop sums 30000 × (level − 1). Level 3 with 70000
		// experience gives a start of 60000 and current progress of 10000 toward 30000.
		for (int j = 1; j < _PlayerLevel; j++) {
			LevelStartUpgradeRate = LevelStartUpgradeRate + 30000;
		}
		_PlayerCurrentExperience = _PlayerExperience - LevelStartUpgradeRate;
		_PlayerLevelUpExperience = 30000;

		if (GameObject.Find("Top Panel") != null)
			GameObject.Find("Top Panel").GetComponent<TopPanel>().UpdatePlayerInfoUI();
	}

	// Adding Experience after level is finished
	public void IncreasePlayerExperience(int recieveEXP) {
		_PlayerExperience += recieveEXP;
		SaveInt("PlayerExperience", _PlayerExperience);
		CheckPlayerLevelUp();
	}

	private void CheckPlayerLevelUp() {
		CurrentLevelCalculate();
		// At most one level is gained per call. Level 1 at 0 experience gaining 65000 ends at
		// level 2 with 35000 current progress.
		if (_PlayerCurrentExperience >= _PlayerLevelUpExperience) {
			PlayerLevelUp();
		}
	}

	private void PlayerLevelUp() {
		_PlayerLevel++;
		SaveInt("PlayerLevel", _PlayerLevel);
		CurrentLevelCalculate();
	}

	// FOR SAVING DATA #######################################################################
	public void SaveString(string keyName, string value) {
		// Every write routed through these helpers is dropped while the MapTutorial scene is
		// loaded.
		if (Application.loadedLevelName != "MapTutorial")
			PlayerPrefs.SetString(keyName, value);
	}

	public void SaveInt(string keyName, int value) {
		if (Application.loadedLevelName != "MapTutorial")
			PlayerPrefs.SetInt(keyName, value);
	}

	public void SaveAllData() {
		if (PlayerPrefs.HasKey("SignedIn") && PlayerPrefs.GetInt("SignedIn") == 1) {
		}
	}
	// FOR SAVING DATA #######################################################################

	// FOR LOADING DATA #######################################################################
	public void LoadAllData() {
	}

	public void ResetAllData() {
		// DeleteAll also clears flags such as SignedIn and WaitForUpload. The defaults are then
		// rewritten, except in MapTutorial, where SaveInt skips them.
		PlayerPrefs.DeleteAll();
		SetDefaultData();
	}

	private void LoadAllDataFromCloud() {
		GameObject.Find("Server Connection Text").GetComponent<Text>().text = "LOADING";		
		GameObject.Find("Server Connection Panel").GetComponent<Fade>().FadeMeUp();
	}
	// FOR LOADING DATA #######################################################################

	private void SaveAllDataToCloud() {
		GameObject.Find("Server Connection Text").GetComponent<Text>().text = "SAVING";
		GameObject.Find("Server Connection Panel").GetComponent<Fade>().FadeMeUp();

		string json = PlayerDataEncoding.Instance.GetJsonFromPlayerData();
	}

	public void OnLoadDataSuccess(string json) {
		GameObject.Find("Server Connection Text").GetComponent<Text>().text = "LOAD SUCCESS";
		GameObject.Find("Server Connection Panel").GetComponent<Fade>().FadeMeDown();
		// Reloading the active scene lets newly started scene objects read the updated
		// PlayerPrefs.
		SceneManager.LoadScene(SceneManager.GetActiveScene().name);
	}

	#region LEADERBOARD

	public void PostTotalScoreToLeaderboard() {
		GetTotalScore();
	}

	private void GetTotalScore() {
		int totalStage = 16;
		// The total is reset before summing so repeated calls don't accumulate, and stages without
		// a stored score count as 0. It is written with PlayerPrefs.SetInt, so the MapTutorial
		// check does not apply.
		_TotalScore = 0;
		for (int i = 1; i <= totalStage; i++) {
			_TotalScore += PlayerPrefs.GetInt("ScoreStage" + i);
		}

		PlayerPrefs.SetInt("TotalScore", _TotalScore);
		Debug.Log("Total score = " + PlayerPrefs.GetInt("TotalScore"));
	}
	
	#endregion	
	#region ACHIEVEMENT

	public void UnlockAchievement(int achievementNumber, double progress) {
	}

	#endregion	
}
