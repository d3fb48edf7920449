/*
 * Builds the game's static lookup tables in the first Database to wake and exposes them through
 * the static Instance. Item data sits in parallel arrays indexed by item id. Ids 0–12 are
 * hand-written currencies, parts, chests and special items, and ids 13–41 are ship prefabs loaded
 * from Resources in tier order. It also fills per-stage score targets, ability labels, three tier
 * colours and a 5×5 grid of map scenes with their names. Readers such as the daily login look
 * items up by index, so ids must stay stable.
 */
using UnityEngine;

public class Database : MonoBehaviour {
	public static Database Instance;
	/// <summary>
	/// The three tier counts must add up to _ShipAmountAllTier (9+12+8=29), which sizes the item
	/// arrays. These fields are public and therefore serialized, so values set in the Inspector
	/// replace these initializers.
	/// </summary>
	public int _ShipAmountAllTier = 29, _ShipAmountTier1 = 9, _ShipAmountTier2 = 12, _ShipAmountTier3 = 8;
	/// <summary>
	/// One item id indexes the name, description, PlayerPrefs key and prefab together. Ship ids get
	/// no description, so those slots stay null.
	/// </summary>
	[Header("Item")]
	public string[] _ItemName, _ItemDescription, _ItemPlayerPrefsName;
	public GameObject[] _ItemObject;
	public int[] _HighScoreStage;
	private int currentShiptierAmount;
	/// <summary>
	/// Indexed by ability number 1–17, so slot 0 stays null.
	/// </summary>
	public string[] _AbilityDescription = new string[18];
	public Color _AbilityNormalTypeColor, _AbilityMysteryTypeColor, _AbilityLegendaryTypeColor;
	/// <summary>
	/// First item id of each ship tier: 13, then 13+9=22, then 22+12=34. A change to any tier count
	/// means these must change too.
	/// </summary>
	public int ShipItemStartNumberTier1, ShipItemStartNumberTier2, ShipItemStartNumberTier3;
	[Header("Open world map")]
	public GameScene[,] _OpenWorldMap;
	public string[,] _OpenWorldMapName;

	/// <summary>
	/// Only a Database that wakes while Instance is null loads the tables. Any later one leaves
	/// them alone.
	/// </summary>
	void Awake () {
		ShipItemStartNumberTier1 = 13;
		ShipItemStartNumberTier2 = 22;
		ShipItemStartNumberTier3 = 34;
		
		if (Instance == null) {		
			LoadDatabase();
		}
	}
		
	void LoadDatabase() {
		Instance = this;
		
		// AssignItemData must run before AssignShipData because it allocates the arrays that the
		// ship loop writes into.
		AssignItemData();
		AssignShipData();

		AssignHighScoreEachStage();

		AssignAbilityDescription();
		AssignTierColor();

		AssignOpenWorldMap();
	}
		
	void AssignItemData() {
		// LoadDatabase sets Instance before calling this, so on that path the guard is skipped.
		if(Instance == null) {
			LoadDatabase();
		}

		// 13 fixed items plus 29 ships gives 42 slots, ids 0–41.
		_ItemName = new string[13 + _ShipAmountAllTier];
		_ItemDescription = new string[13 + _ShipAmountAllTier];
		_ItemPlayerPrefsName = new string[13 + _ShipAmountAllTier];
		_ItemObject = new GameObject[13 + _ShipAmountAllTier];

		_ItemName[0]= "GOLD";
		_ItemName[1] = "DIAMOND";
		_ItemName[2] = "SHIP PARTS TIER 1";
		_ItemName[3] = "SHIP PARTS TIER 2";
		_ItemName[4] = "SHIP PARTS TIER 3";
		_ItemName[5] = "WOODEN CHEST";
		_ItemName[6] = "BRONZE CHEST";
		_ItemName[7] = "SILVER CHEST";
		_ItemName[8] = "GOLDEN CHEST";
		_ItemName[9] = "BLACK CHEST";
		_ItemName[10] = "Compass of Fate";
		_ItemName[11] = "Pistrol of Destroyer";
		_ItemName[12] = "Cutlass of Venge";

		_ItemDescription[0] = "Use to unlock or level up the ship";
		_ItemDescription[1] = "Use to unlock the ship";
		_ItemDescription[2] = "For level up the ship parts tier 1";
		_ItemDescription[3] = "For level up the ship parts tier 2";
		_ItemDescription[4] = "For level up the ship parts tier 3";
		_ItemDescription[5] = "Open and have a chance to get a ship parts and ship(Tier 1-2)";
		_ItemDescription[6] = "Open and have a chance to get a ship parts and ship(Tier 1-3)";
		_ItemDescription[7] = "Open and have a chance to get a ship parts and ship(Tier 1-3)";
		_ItemDescription[8] = "Open and have a chance to get a ship parts and ship(Tier 1-3)";
		_ItemDescription[9] = "Open and have a chance to get a ship parts and ship(Tier 1-3)";
		_ItemDescription[10] = "Unlock GHOST skill";
		_ItemDescription[11] = "Unlock BOMB skill";
		_ItemDescription[12] = "Unlock IMMORTAL skill";

		_ItemPlayerPrefsName[0] = "PlayerGold";
		_ItemPlayerPrefsName[1] = "PlayerDiamond";
		_ItemPlayerPrefsName[2] = "ShipParttier1";
		_ItemPlayerPrefsName[3] = "ShipParttier2";
		_ItemPlayerPrefsName[4] = "ShipParttier3";
		_ItemPlayerPrefsName[5] = "WoodenChestOwned";
		_ItemPlayerPrefsName[6] = "BronzeChestOwned";
		_ItemPlayerPrefsName[7] = "SilverChestOwned";
		_ItemPlayerPrefsName[8] = "GoldenChestOwned";
		_ItemPlayerPrefsName[9] = "BlackChestOwned";
		_ItemPlayerPrefsName[10] = "SpecialItem001";
		_ItemPlayerPrefsName[11] = "SpecialItem002";
		_ItemPlayerPrefsName[12] = "SpecialItem003";

		// Resources.Load returns null for a missing path, and the as cast gives null for a
		// non-GameObject, so a bad path leaves a null slot instead of raising an error.
		_ItemObject[0] = Resources.Load("3DUI/Gold") as GameObject;
		_ItemObject[1] = Resources.Load("3DUI/Diamond") as GameObject;
		_ItemObject[2] = Resources.Load("3DUI/Ship Part tier 1") as GameObject;
		_ItemObject[3] = Resources.Load("3DUI/Ship Part tier 2") as GameObject;
		_ItemObject[4] = Resources.Load("3DUI/Ship Part tier 3") as GameObject;
		_ItemObject[5] = Resources.Load("3DUI/Wooden Chest") as GameObject;
		_ItemObject[6] = Resources.Load("3DUI/Bronze Chest") as GameObject;
		_ItemObject[7] = Resources.Load("3DUI/Silver Chest") as GameObject;
		_ItemObject[8] = Resources.Load("3DUI/Golden Chest") as GameObject;
		_ItemObject[9] = Resources.Load("3DUI/Black Chest") as GameObject;
		_ItemObject[10] = Resources.Load("3DUI/Special Item/Compass of Fate") as GameObject;
		_ItemObject[11] = Resources.Load("3DUI/Special Item/Pistrol of Destroyer") as GameObject;
		_ItemObject[12] = Resources.Load("3DUI/Special Item/Cutlass of Venge") as GameObject;
	}

	void AssignHighScoreEachStage() {
		// Indexed by stage number 1–20, so slot 0 stays 0.
		_HighScoreStage = new int[21];

		_HighScoreStage[1] = 9500;
		_HighScoreStage[2] = 13000;
		_HighScoreStage[3] = 13000;
		_HighScoreStage[4] = 14500;
		_HighScoreStage[5] = 17500;
		_HighScoreStage[6] = 20000;
		_HighScoreStage[7] = 17500;
		_HighScoreStage[8] = 19500;
		_HighScoreStage[9] = 23000;
		_HighScoreStage[10] = 22000;
		_HighScoreStage[11] = 22000;
		_HighScoreStage[12] = 22000;
		_HighScoreStage[13] = 22000;
		_HighScoreStage[14] = 27000;
		_HighScoreStage[15] = 33000;
		_HighScoreStage[16] = 32000;
		_HighScoreStage[17] = 32000;
		_HighScoreStage[18] = 32000;
		_HighScoreStage[19] = 32000;
		_HighScoreStage[20] = 32000;
	}
		
	/// <summary>
	/// Walks tiers 1–3 and writes ships to consecutive ids from 13: tier 1 fills 13–21, tier 2
	/// fills 22–33 and tier 3 fills 34–41. Ship numbers under 10 are zero-padded to two digits. For
	/// example, tier 2 ship 5 loads Ships/Ship205 with key ShipLevel205, and tier 2 ship 12 loads
	/// Ships/Ship212.
	/// </summary>
	void AssignShipData() {
		int ItemArrayNo = ShipItemStartNumberTier1;	
		GameObject ShipToLoad;

		for(int i = 1; i <= 3; i++) { //3 = Max tier

			if(i == 1) {
				currentShiptierAmount = _ShipAmountTier1;
			} else if(i == 2) {
				currentShiptierAmount = _ShipAmountTier2;
			} else if(i == 3) {
				currentShiptierAmount = _ShipAmountTier3;
			}

			for(int j = 1; j <= currentShiptierAmount; j++) {
				if(j < 10) {
					ShipToLoad = Resources.Load("Ships/Ship" + i + "0" + j) as GameObject;
					// Each prefab must exist and carry a ShipData component. Otherwise Load or
					// GetComponent yields null and reading _ShipName throws.
					_ItemName[ItemArrayNo] = ShipToLoad.GetComponent<ShipData>()._ShipName;
					_ItemPlayerPrefsName[ItemArrayNo] = "ShipLevel" + i + "0" + j;
					_ItemObject[ItemArrayNo] = ShipToLoad;
				} else {
					ShipToLoad = Resources.Load("Ships/Ship" + i + j) as GameObject;
					_ItemName[ItemArrayNo] = ShipToLoad.GetComponent<ShipData>()._ShipName;
					_ItemPlayerPrefsName[ItemArrayNo] = "ShipLevel" + i + j;
					_ItemObject[ItemArrayNo] = ShipToLoad;
				}

				ShipToLoad = null;
				ItemArrayNo++;
			}
		}
	}
		
	void AssignAbilityDescription() {
		_AbilityDescription[1] = "ATK +25%";
		_AbilityDescription[2] = "HP +25%";
		_AbilityDescription[3] = "SPD +25%";
		_AbilityDescription[4] = "FIRE RATE +25%";
		_AbilityDescription[5] = "HP REGEN +50%";
		_AbilityDescription[6] = "CANNONBOMB";
		_AbilityDescription[7] = "FIRE CANNONBALL";
		_AbilityDescription[8] = "RHINO";
		_AbilityDescription[9] = "GOLD MINER";
		_AbilityDescription[10] = "DIAMOND MINER";
		_AbilityDescription[11] = "MEGA BOMB";
		_AbilityDescription[12] = "FREEZE AURA";
		_AbilityDescription[13] = "FIRE AURA";
		_AbilityDescription[14] = "GHOST";
		_AbilityDescription[15] = "BARRIER";
		_AbilityDescription[16] = "SHARK RESIST";
		_AbilityDescription[17] = "IMMORTAL";
	}
		
	void AssignTierColor() {
		_AbilityNormalTypeColor = CLR(255, 255, 255, 255); //WHITE
		// C# has no octal literals, so 070 here is seventy.
		_AbilityMysteryTypeColor = CLR(138, 070, 195, 255); //PURPLE
		_AbilityLegendaryTypeColor = CLR(255, 220, 105, 255); //YELLOW
	}
		
	/// <summary>
	/// Turns 0–255 channel values into Unity's 0–1 range. The float parameters keep the division
	/// from truncating, so 138 gives about 0.541.
	/// </summary>
	Color CLR(float R, float G, float B, float A) {
		return new Color(R/255, G/255, B/255, A/255);
	}
		
	void AssignOpenWorldMap() {
		// Rows and columns run 1–5, and index 0 in each dimension stays null. The as cast leaves a
		// cell null if the asset is missing or is not a GameScene. The name grid is filled
		// separately, so each name must match the last segment of the path loaded into the same
		// cell.
		_OpenWorldMap = new GameScene[6, 6];
		_OpenWorldMapName = new string[6, 6];

		//Load
		_OpenWorldMap[1, 1] = Resources.Load("Scenes/Maps/Map014") as GameScene;
		_OpenWorldMap[1, 2] = Resources.Load("Scenes/Maps/Map013") as GameScene;
		_OpenWorldMap[1, 3] = Resources.Load("Scenes/Maps/Map009") as GameScene;
		_OpenWorldMap[1, 4] = Resources.Load("Scenes/Maps/MapS05") as GameScene;
		_OpenWorldMap[1, 5] = Resources.Load("Scenes/Maps/Map016") as GameScene;

		_OpenWorldMap[2, 1] = Resources.Load("Scenes/Maps/Map010") as GameScene;
		_OpenWorldMap[2, 2] = Resources.Load("Scenes/Maps/MapS03") as GameScene;
		_OpenWorldMap[2, 3] = Resources.Load("Scenes/Maps/Map005") as GameScene;
		_OpenWorldMap[2, 4] = Resources.Load("Scenes/Maps/Map004") as GameScene;
		_OpenWorldMap[2, 5] = Resources.Load("Scenes/Maps/MapS07") as GameScene;

		_OpenWorldMap[3, 1] = Resources.Load("Scenes/Maps/MapS01") as GameScene;
		_OpenWorldMap[3, 2] = Resources.Load("Scenes/Maps/Map006") as GameScene;
		_OpenWorldMap[3, 3] = Resources.Load("Scenes/Maps/Map001") as GameScene;
		_OpenWorldMap[3, 4] = Resources.Load("Scenes/Maps/Map002") as GameScene;
		_OpenWorldMap[3, 5] = Resources.Load("Scenes/Maps/Map003") as GameScene;

		_OpenWorldMap[4, 1] = Resources.Load("Scenes/Maps/Map011") as GameScene;
		_OpenWorldMap[4, 2] = Resources.Load("Scenes/Maps/Map007") as GameScene;
		_OpenWorldMap[4, 3] = Resources.Load("Scenes/Maps/MapOrigin") as GameScene;
		_OpenWorldMap[4, 4] = Resources.Load("Scenes/Maps/Map008") as GameScene;
		_OpenWorldMap[4, 5] = Resources.Load("Scenes/Maps/MapS08") as GameScene;

		_OpenWorldMap[5, 1] = Resources.Load("Scenes/Maps/MapS02") as GameScene;
		_OpenWorldMap[5, 2] = Resources.Load("Scenes/Maps/Map012") as GameScene;
		_OpenWorldMap[5, 3] = Resources.Load("Scenes/Maps/MapS04") as GameScene;
		_OpenWorldMap[5, 4] = Resources.Load("Scenes/Maps/MapS06") as GameScene;
		_OpenWorldMap[5, 5] = Resources.Load("Scenes/Maps/Map015") as GameScene;

		//Name
		_OpenWorldMapName[1, 1] = "Map014";
		_OpenWorldMapName[1, 2] = "Map013";
		_OpenWorldMapName[1, 3] = "Map009";
		_OpenWorldMapName[1, 4] = "MapS05";
		_OpenWorldMapName[1, 5] = "Map016";

		_OpenWorldMapName[2, 1] = "Map010";
		_OpenWorldMapName[2, 2] = "MapS03";
		_OpenWorldMapName[2, 3] = "Map005";
		_OpenWorldMapName[2, 4] = "Map004";
		_OpenWorldMapName[2, 5] = "MapS07";

		_OpenWorldMapName[3, 1] = "MapS01";
		_OpenWorldMapName[3, 2] = "Map006";
		_OpenWorldMapName[3, 3] = "Map001";
		_OpenWorldMapName[3, 4] = "Map002";
		_OpenWorldMapName[3, 5] = "Map003";

		_OpenWorldMapName[4, 1] = "Map011";
		_OpenWorldMapName[4, 2] = "Map007";
		_OpenWorldMapName[4, 3] = "MapOrigin";
		_OpenWorldMapName[4, 4] = "Map008";
		_OpenWorldMapName[4, 5] = "MapS08";

		_OpenWorldMapName[5, 1] = "MapS02";
		_OpenWorldMapName[5, 2] = "Map012";
		_OpenWorldMapName[5, 3] = "MapS04";
		_OpenWorldMapName[5, 4] = "MapS06";
		_OpenWorldMapName[5, 5] = "Map015";
	}
}
