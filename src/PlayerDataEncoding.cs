/*
 * Translates the saved profile between PlayerPrefs keys and JSON built from a one-element
 * PlayerInfo array through JsonHelper. GetJsonFromPlayerData snapshots every key into
 * _AllPlayersArray, serializes it, keeps the text under AllPlayerData as a local backup and fades
 * the status panel down. GetPlayerDataFromJson parses text back into PlayerInfo and passes it to
 * ConvertArrayToPlayerPrefs, which writes every key and reloads the active scene. Each step
 * updates the Server Connection Text and Panel, which are looked up by name, so both objects must
 * exist in the scene. Both directions share the same key names and index layout.
 */
using UnityEngine;
using System.Text;
using UnityEngine.SceneManagement;
using System.Security.Cryptography;
using UnityEngine.UI;

/// <summary>
/// Script function to Encode all player data to Json and Decode the Json back to player data
/// </summary>
public class PlayerDataEncoding : MonoBehaviour {

    const string KEY_NAME = "PWData";
    /// <summary>
    /// Assigned in Start, not Awake, so other scripts running their Awake in the same scene may
    /// still see null.
    /// </summary>
    public static PlayerDataEncoding Instance { get; private set; }

    private string _TestData;

	/// <summary>
	/// A reused buffer. ConvertPlayerPrefsToArray replaces element 0 with a fresh PlayerInfo on
	/// each call, and only index 0 is ever read or written.
	/// </summary>
	PlayerInfo[] _AllPlayersArray = new PlayerInfo[1];
    // Use this for initialization
    void Start() {
        Instance = this;
        
        // Read all player data from PlayerPref and save in array
        ConvertPlayerPrefsToArray();
    }

    // Converting player data to Json
    public string GetJsonFromPlayerData() {
        // Refreshed on every call so the JSON reflects PlayerPrefs as they are now, not as they
        // were at Start.
        ConvertPlayerPrefsToArray();
        string json = JsonHelper.ToJson(_AllPlayersArray);
		
		// Save Local file json backup
		PlayerPrefs.SetString("AllPlayerData", json);
		GameObject.Find("Server Connection Panel").GetComponent<Fade>().FadeMeDown();
        return json;
    }

    // Decoding Json to player data
    public void GetPlayerDataFromJson(string json) {
		GameObject.Find("Server Connection Text").GetComponent<Text>().text = "JSON to Player data";
		GameObject.Find("Server Connection Panel").GetComponent<Fade>().FadeMeUptoDown(3);
		
        PlayerInfo[] allPlayersArray = new PlayerInfo[1];
        // The one-element array above is replaced by the parsed result, and only element 0 is used
        // afterwards.
        allPlayersArray = JsonHelper.FromJson<PlayerInfo>(json);
                
        ConvertArrayToPlayerPrefs(allPlayersArray);
    }

    // Test purpose only
    public int[] GetSampleDataFromJson(string json) {
		GameObject.Find("Server Connection Text").GetComponent<Text>().text = "Player data to JSON";
		GameObject.Find("Server Connection Panel").GetComponent<Fade>().FadeMeUptoDown(3);
        PlayerInfo[] allPlayersArray = new PlayerInfo[1];
        allPlayersArray = JsonHelper.FromJson<PlayerInfo>(json);

        // Index 0 stays 0; slots 1 to 3 hold level, gold and diamond from the first parsed player.
        int[] returnValue = new int[4];
        returnValue[1] = allPlayersArray[0].PlayerLevel;
        returnValue[2] = allPlayersArray[0].PlayerGold;
        returnValue[3] = allPlayersArray[0].PlayerDiamond;

        return returnValue;
    }

    private void ConvertPlayerPrefsToArray() {
		GameObject.Find("Server Connection Text").GetComponent<Text>().text = "Data Encoding";
        // Because a new PlayerInfo is created each time, any field not filled below keeps
        // PlayerInfo's own default.
        _AllPlayersArray[0] = new PlayerInfo();

        _AllPlayersArray[0].PlayerName = PlayerPrefs.GetString("PlayerName");
        _AllPlayersArray[0].PlayerLevel = PlayerPrefs.GetInt("PlayerLevel");
        _AllPlayersArray[0].PlayerExperience = PlayerPrefs.GetInt("PlayerExperience");
        _AllPlayersArray[0].PlayerGold = PlayerPrefs.GetInt("PlayerGold");
        _AllPlayersArray[0].PlayerDiamond = PlayerPrefs.GetInt("PlayerDiamond");

		// Quest arrays are zero-based with one slot per quest, read from keys such as
		// CurrentQuestType0 and CurrentQuestType1, and sized by
		// QuestGroup.QuestController._QuestSize.
		_AllPlayersArray[0].CurrentQuestType = new int[QuestGroup.QuestController._QuestSize];
		_AllPlayersArray[0].CurrentQuestStage = new int[QuestGroup.QuestController._QuestSize];
		_AllPlayersArray[0].CurrentQuestProgress = new int[QuestGroup.QuestController._QuestSize];
		_AllPlayersArray[0].CurrentQuestCompleted = new int[QuestGroup.QuestController._QuestSize];
		for (int i = 0; i < QuestGroup.QuestController._QuestSize; i++) {
			_AllPlayersArray[0].CurrentQuestType[i] = PlayerPrefs.GetInt("CurrentQuestType" + i);
			_AllPlayersArray[0].CurrentQuestStage[i] = PlayerPrefs.GetInt("CurrentQuestStage" + i);
			_AllPlayersArray[0].CurrentQuestProgress[i] = PlayerPrefs.GetInt("CurrentQuestProgress" + i);
			_AllPlayersArray[0].CurrentQuestCompleted[i] = PlayerPrefs.GetInt("CurrentQuestCompleted" + i);
		}

		
        _AllPlayersArray[0].CurrentStage = PlayerPrefs.GetInt("CurrentStage");
        _AllPlayersArray[0].PlayingStage = PlayerPrefs.GetInt("PlayingStage");
        _AllPlayersArray[0].ShipInUse = PlayerPrefs.GetInt("ShipInUse");

        // ShipLevel, Particle
        int shipAmountTier1 = Database.Instance._ShipAmountTier1;
        int shipAmountTier2 = Database.Instance._ShipAmountTier2;
        int shipAmountTier3 = Database.Instance._ShipAmountTier3;

        // Ship and relic arrays get one extra element because their indexes start at 1, so slot 0
        // is never filled. Tier sizes come from Database here, while the decode side uses fixed 9,
        // 12 and 8. Both must agree for every level to round-trip.
        _AllPlayersArray[0].Shiptier1Level = new int[shipAmountTier1 + 1];
        _AllPlayersArray[0].Shiptier2Level = new int[shipAmountTier2 + 1];
        _AllPlayersArray[0].Shiptier3Level = new int[shipAmountTier3 + 1];

        // Keys are ShipLevel, the tier digit, then a two-digit index. Tier 1 ship 7 reads
        // ShipLevel107, and tier 2 ship 11 reads ShipLevel211.
        for (int i = 1; i <= shipAmountTier1; i++) {
            if (i < 10) {
                _AllPlayersArray[0].Shiptier1Level[i] = PlayerPrefs.GetInt("ShipLevel10" + i);
            }
            else
                _AllPlayersArray[0].Shiptier1Level[i] = PlayerPrefs.GetInt("ShipLevel1" + i);
        }

        for (int i = 1; i <= shipAmountTier2; i++) {
            if (i < 10)
                _AllPlayersArray[0].Shiptier2Level[i] = PlayerPrefs.GetInt("ShipLevel20" + i);
            else
                _AllPlayersArray[0].Shiptier2Level[i] = PlayerPrefs.GetInt("ShipLevel2" + i);
        }

        for (int i = 1; i <= shipAmountTier3; i++) {
            if (i < 10)
                _AllPlayersArray[0].Shiptier3Level[i] = PlayerPrefs.GetInt("ShipLevel30" + i);
            else
                _AllPlayersArray[0].Shiptier3Level[i] = PlayerPrefs.GetInt("ShipLevel3" + i);
        }

        _AllPlayersArray[0].ShipParttier1 = PlayerPrefs.GetInt("ShipParttier1");
        _AllPlayersArray[0].ShipParttier2 = PlayerPrefs.GetInt("ShipParttier2");
        _AllPlayersArray[0].ShipParttier3 = PlayerPrefs.GetInt("ShipParttier3");

        // Core relic and chest
        int relicAmount = 48;
        // Relic1 to Relic48 map to indexes 1 to 48.
        _AllPlayersArray[0].Relic = new int[relicAmount + 1];
        for (int i = 1; i <= relicAmount; i++) {
            _AllPlayersArray[0].Relic[i] = PlayerPrefs.GetInt("Relic" + i);
        }

        _AllPlayersArray[0].RelicCollected = PlayerPrefs.GetInt("RelicCollected");

        _AllPlayersArray[0].WoodenChestOwned = PlayerPrefs.GetInt("WoodenChestOwned");
        _AllPlayersArray[0].BronzeChestOwned = PlayerPrefs.GetInt("BronzeChestOwned");
        _AllPlayersArray[0].SilverChestOwned = PlayerPrefs.GetInt("SilverChestOwned");
        _AllPlayersArray[0].GoldenChestOwned = PlayerPrefs.GetInt("GoldenChestOwned");
        _AllPlayersArray[0].BlackChestOwned = PlayerPrefs.GetInt("BlackChestOwned");

        // Score
        int stageAmount = 16;
        for (int i = 1; i <= stageAmount; i++) {
            // ScoreStage is not allocated here, so the PlayerInfo must already provide it with at
            // least 17 elements for stages 1 to 16.
            _AllPlayersArray[0].ScoreStage[i] = PlayerPrefs.GetInt("ScoreStage" + i);
        }

        _AllPlayersArray[0].TotalScore = PlayerPrefs.GetInt("TotalScore");

        _AllPlayersArray[0].EasterEgg1 = PlayerPrefs.GetInt("EasterEgg1");

        // Daily reward info
        _AllPlayersArray[0].PlayDate = PlayerPrefs.GetString("PlayDate");
        _AllPlayersArray[0].CurrentRewardDate = PlayerPrefs.GetInt("CurrentRewardDate");
        _AllPlayersArray[0].RecievedDate = PlayerPrefs.GetInt("RecievedDate");
		_AllPlayersArray[0].LastActiveDate = PlayerPrefs.GetString("LastActiveDate");

    }

    public void ConvertArrayToPlayerPrefs(PlayerInfo[] playerArray) {
		GameObject.Find("Server Connection Text").GetComponent<Text>().text = "Data Decoding";
        // Writes go straight to PlayerPrefs, so unlike PlayerData.SaveInt they also apply while
        // MapTutorial is loaded.
        PlayerPrefs.SetString("PlayerName", playerArray[0].PlayerName);
        PlayerPrefs.SetInt("PlayerLevel", playerArray[0].PlayerLevel);
        PlayerPrefs.SetInt("PlayerExperience", playerArray[0].PlayerExperience);
        PlayerPrefs.SetInt("PlayerGold", playerArray[0].PlayerGold);
        PlayerPrefs.SetInt("PlayerDiamond", playerArray[0].PlayerDiamond);

		// JSON that lacks a quest array, or has a shorter one, gets a fresh zero-filled array. The
		// loop below then writes 0 for those quests instead of failing, and any shorter data is
		// discarded rather than kept.
		if (playerArray[0].CurrentQuestType == null || playerArray[0].CurrentQuestType.Length < QuestGroup.QuestController._QuestSize)
			playerArray[0].CurrentQuestType = new int[QuestGroup.QuestController._QuestSize];
		if (playerArray[0].CurrentQuestStage == null || playerArray[0].CurrentQuestStage.Length < QuestGroup.QuestController._QuestSize)
			playerArray[0].CurrentQuestStage = new int[QuestGroup.QuestController._QuestSize];
		if (playerArray[0].CurrentQuestProgress == null || playerArray[0].CurrentQuestProgress.Length < QuestGroup.QuestController._QuestSize)
			playerArray[0].CurrentQuestProgress = new int[QuestGroup.QuestController._QuestSize];
		if (playerArray[0].CurrentQuestCompleted == null || playerArray[0].CurrentQuestCompleted.Length < QuestGroup.QuestController._QuestSize)
			playerArray[0].CurrentQuestCompleted = new int[QuestGroup.QuestController._QuestSize];
		for (int i = 0; i < QuestGroup.QuestController._QuestSize; i++) {
			PlayerPrefs.SetInt("CurrentQuestType" + i, playerArray[0].CurrentQuestType[i]);
			PlayerPrefs.SetInt("CurrentQuestStage" + i, playerArray[0].CurrentQuestStage[i]);
			PlayerPrefs.SetInt("CurrentQuestProgress" + i, playerArray[0].CurrentQuestProgress[i]);
			PlayerPrefs.SetInt("CurrentQuestCompleted" + i, playerArray[0].CurrentQuestCompleted[i]);
		}

		
        PlayerPrefs.SetInt("CurrentStage", playerArray[0].CurrentStage);
        PlayerPrefs.SetInt("PlayingStage", playerArray[0].PlayingStage);
        PlayerPrefs.SetInt("ShipInUse", playerArray[0].ShipInUse);

        // ShipLevel, Particle
        int shipAmountTier1 = 9;
        int shipAmountTier2 = 12;
        int shipAmountTier3 = 8;

        if (playerArray[0].Shiptier1Level == null || playerArray[0].Shiptier1Level.Length < shipAmountTier1 + 1)
            playerArray[0].Shiptier1Level = new int[shipAmountTier1 + 1];
        if (playerArray[0].Shiptier2Level == null || playerArray[0].Shiptier2Level.Length < shipAmountTier2 + 1)
            playerArray[0].Shiptier2Level = new int[shipAmountTier2 + 1];
        if (playerArray[0].Shiptier3Level == null || playerArray[0].Shiptier3Level.Length < shipAmountTier3 + 1)
            playerArray[0].Shiptier3Level = new int[shipAmountTier3 + 1];

        for (int i = 1; i <= shipAmountTier1; i++) {
            if (i < 10) {
                PlayerPrefs.SetInt("ShipLevel10" + i, playerArray[0].Shiptier1Level[i]);
            }
            else {
                PlayerPrefs.SetInt("ShipLevel1" + i, playerArray[0].Shiptier1Level[i]);
            }
        }

        for (int i = 1; i <= shipAmountTier2; i++) {
            if (i < 10)
                PlayerPrefs.SetInt("ShipLevel20" + i, playerArray[0].Shiptier2Level[i]);
            else
                PlayerPrefs.SetInt("ShipLevel2" + i, playerArray[0].Shiptier2Level[i]);
        }

        for (int i = 1; i <= shipAmountTier3; i++) {
            if (i < 10)
                PlayerPrefs.SetInt("ShipLevel30" + i, playerArray[0].Shiptier3Level[i]);
            else
                PlayerPrefs.SetInt("ShipLevel3" + i, playerArray[0].Shiptier3Level[i]);
        }

        PlayerPrefs.SetInt("ShipParttier1", playerArray[0].ShipParttier1);
        PlayerPrefs.SetInt("ShipParttier2", playerArray[0].ShipParttier2);
        PlayerPrefs.SetInt("ShipParttier3", playerArray[0].ShipParttier3);

        // Core relic and chest
        int relicAmount = 48;
        // Same rule as the ships: a Relic array shorter than 49 elements is replaced, so all 48
        // relic keys are written as 0.
        if (playerArray[0].Relic == null || playerArray[0].Relic.Length < relicAmount + 1)
            playerArray[0].Relic = new int[relicAmount + 1];
        for (int i = 1; i <= relicAmount; i++) {
            PlayerPrefs.SetInt("Relic" + i, playerArray[0].Relic[i]);
        }

        PlayerPrefs.SetInt("RelicCollected", playerArray[0].RelicCollected);

        PlayerPrefs.SetInt("WoodenChestOwned", playerArray[0].WoodenChestOwned);
        PlayerPrefs.SetInt("BronzeChestOwned", playerArray[0].BronzeChestOwned);
        PlayerPrefs.SetInt("SilverChestOwned", playerArray[0].SilverChestOwned);
        PlayerPrefs.SetInt("GoldenChestOwned", playerArray[0].GoldenChestOwned);
        PlayerPrefs.SetInt("BlackChestOwned", playerArray[0].BlackChestOwned);

        // Score
        int stageAmount = 16;
        // Unlike the other arrays, Resize keeps existing values. A 10-element ScoreStage keeps
        // stages 1 to 9 and pads stages 10 to 16 with 0, and a null one becomes a new 17-element
        // array.
        if (playerArray[0].ScoreStage == null || playerArray[0].ScoreStage.Length < stageAmount + 1)
            System.Array.Resize(ref playerArray[0].ScoreStage, stageAmount + 1);
        for (int i = 1; i <= stageAmount; i++) {
            PlayerPrefs.SetInt("ScoreStage" + i, playerArray[0].ScoreStage[i]);
        }

        // TotalScore is copied as stored, not recomputed from the stage scores.
        PlayerPrefs.SetInt("TotalScore", playerArray[0].TotalScore);

        PlayerPrefs.SetInt("EasterEgg1", playerArray[0].EasterEgg1);

        // Daily reward info
        PlayerPrefs.SetString("PlayDate", playerArray[0].PlayDate);
        PlayerPrefs.SetInt("CurrentRewardDate", playerArray[0].CurrentRewardDate);
        PlayerPrefs.SetInt("RecievedDate", playerArray[0].RecievedDate);
		// After this last key the active scene is reloaded, so scene objects started afterwards
		// read the restored values.
		PlayerPrefs.SetString("LastActiveDate", playerArray[0].LastActiveDate);
        // Reload
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

	
}
