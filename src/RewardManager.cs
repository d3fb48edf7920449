using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// Rolls weighted chest rewards, saves them, and shows one reward panel per item; Instance is only
/// set in Start, so it is null until then.
/// </summary>
public class RewardManager : MonoBehaviour
{
	public static RewardManager Instance;
	private int _RecievedItemNumber;
	private string _RecievedItemName;
	private GameObject _RecievedItemObject;
	[SerializeField] private GameObject _RewardPanel;//Panel prefab
	[SerializeField] private GameObject _ShipUnlockPanel;//Panel prefab
	[SerializeField] private TopPanel _TopPanelScript;
	private GameObject _CurrentRewardPanel;//Current active panel
	private GameObject _ItemModel; //Placeholder for the model
	private Text _ItemNameText;
	private Text _ItemQuatityText;
	private Text _CurrentShipNameText;
	private Text _CurrentShipLevelText;
	private Text _CurrentShipAttackText;
	private Text _CurrentShipSpeedText;
	private Text _CurrentShipHealthPointText;
	private Text _CurrentShipTypeText;
	private Image _CurrentShipTypeTextBG;

	/// <summary>
	/// Index 0 is never used; slots 1 to 10 match the ability slot numbers.
	/// </summary>
	private GameObject[] _SpecialAbilityPanel = new GameObject[11];

	/// <summary>
	/// Item packs start at index 1 and end at the first amount of zero; index 0 is skipped.
	/// </summary>
	public int[] _ItemType;
	public int[] _ItemAmount;
	public int _CurrentItemNumber;

	void Start ()
	{
		Instance = this;
	}

	void Awake ()
	{
		ResetItemArray ();
	}

	/// <summary>
	/// Each chest type uses parallel arrays: item id, weight, minimum and maximum amount must stay
	/// the same length and order.
	/// </summary>
	public void RandomReward (int chestType)
	{
		int[] itemTypeArray;
		int[] itemChance;
		int[] itemMinimum;
		int[] itemMaximum;
        // Ship ids are offsets from each tier's start number, so an item id at or above the tier 1
        // start is treated as a ship.
        int shipTier1StartNumber = Database.Instance.ShipItemStartNumberTier1;//Return a number where the ship item list of tier1 start at
        int shipTier2StartNumber = Database.Instance.ShipItemStartNumberTier2;//Return a number where the ship item list of tier2 start at
        int shipTier3StartNumber = Database.Instance.ShipItemStartNumberTier3;//Return a number where the ship item list of tier3 start at
        if (chestType == 1) {
			itemTypeArray = new int[]{ 2, shipTier1StartNumber+1, shipTier1StartNumber+2, shipTier1StartNumber+3, shipTier1StartNumber+4
                , shipTier2StartNumber+1, shipTier2StartNumber+2};
			// Weights are relative, e.g. chest 1 sums to 130, so gold wins about 100 in 130 and
			// each ship about 5 in 130.
			itemChance = new int[]{ 100, 5, 5, 5, 5
				, 5, 5 };
			itemMinimum = new int[]{ 25, 1, 1, 1, 1
				, 1, 1 };
			itemMaximum = new int[]{ 100, 1, 1, 1, 1
				, 1, 1 };

		} else if (chestType == 2) {
			itemTypeArray = new int[]{ 2, 3, shipTier1StartNumber+3, shipTier1StartNumber+4, shipTier1StartNumber+5
                , shipTier2StartNumber+1, shipTier2StartNumber+2, shipTier2StartNumber+3, shipTier2StartNumber+4, shipTier2StartNumber+5};
			itemChance = new int[]{ 100, 75, 5, 5, 5
				, 4, 4, 4, 4, 4 };
			itemMinimum = new int[]{ 100, 50, 1, 1, 1
				, 1, 1, 1, 1, 1 };
			itemMaximum = new int[]{ 250, 150, 1, 1, 1
				, 1, 1, 1, 1, 1 };

		} else if (chestType == 3) {
			itemTypeArray = new int[]{ 3, shipTier1StartNumber+5, shipTier1StartNumber+6, shipTier2StartNumber+4, shipTier2StartNumber+5
                , shipTier2StartNumber+6, shipTier2StartNumber + 7, shipTier3StartNumber + 1, shipTier3StartNumber + 2, shipTier3StartNumber + 3
                , shipTier3StartNumber + 4};
			itemChance = new int[]{ 100, 5, 5, 4, 4
				, 4, 4, 3, 3, 3
				, 3 };
			itemMinimum = new int[]{ 100, 1, 1, 1, 1
				, 1, 1, 1, 1, 1
				, 1 };
			itemMaximum = new int[]{ 500, 1, 1, 1, 1
				, 1, 1, 1, 1, 1
				, 1 };

		} else if (chestType == 4) {
			itemTypeArray = new int[]{ 3, 4, shipTier1StartNumber+7, shipTier1StartNumber+8, shipTier2StartNumber+8
                , shipTier2StartNumber+9, shipTier3StartNumber+5, shipTier3StartNumber+6};
			itemChance = new int[]{ 100, 75, 5, 5, 4
				, 4, 3, 3 };
			itemMinimum = new int[]{ 300, 500, 1, 1, 1
				, 1, 1, 1 };
			itemMaximum = new int[]{ 1000, 800, 1, 1, 1
				, 1, 1, 1 };


		} else if (chestType == 5) {
			itemTypeArray = new int[]{ 4, shipTier1StartNumber + 9, shipTier2StartNumber + 10, shipTier2StartNumber + 11, shipTier2StartNumber + 12 
                , shipTier3StartNumber + 7 };
			itemChance = new int[]{ 100, 5, 4, 4, 4
				, 3 };
			itemMinimum = new int[]{ 1000, 1, 1, 1, 1
				, 1 };
			itemMaximum = new int[]{ 2000, 1, 1, 1, 1
				, 1 };

		} else {
			itemTypeArray = new int[]{ 2, shipTier1StartNumber + 1, shipTier1StartNumber + 2, shipTier1StartNumber + 3, shipTier1StartNumber + 4
                , shipTier2StartNumber + 1, shipTier2StartNumber + 2 };
			itemChance = new int[]{ 70, 5, 5, 5, 5 
				, 5, 5 };
			itemMinimum = new int[]{ 25, 1, 1, 1, 1
				, 1, 1 };
			itemMaximum = new int[]{ 100, 1, 1, 1, 1
				, 1, 1 };
		}

		int rewardType = 0;//Type of item that will be activate base on probability

		//Cal---------------------
		//Calculate sum probability
		int probabilitySum = 0;
		// The total weight sets the range of the roll.
		for (int j = 0; j <= itemChance.Length - 1; j++) {
			probabilitySum += itemChance [j];
		}
		//Random sum probability to get the item type
		int randomProbability = UnityEngine.Random.RandomRange (1, probabilitySum + 1);
		int checkProbability = 0;
		// Walks the running total until it reaches the roll; with chest 1 a roll of 1 to 100 gives
		// index 0 and 101 to 105 gives index 1.
		for (int i = 0; i <= itemChance.Length - 1; i++) {
			//Inscrease itemlist probability to the value from last activation probability
			checkProbability += itemChance [i];

			//if the  number is smaller 
			if (randomProbability <= checkProbability) {
				//return current itemlist number as the item that is recieved by player
				rewardType = i; 
				break;
			}

		}
		//Cal---------------------

		Debug.Log("Random reward "+randomProbability+" RWI/ "+probabilitySum+" TW");

		// The int Random.Range excludes its upper bound, so one is added: gold from chest 1 is 25
		// to 100; ships with 1 and 1 always give 1.
		RecieveItemAndSave (itemTypeArray [rewardType]            //Type of the item
			                   , Random.Range (itemMinimum[rewardType],itemMaximum[rewardType] + 1));                       //Amount of the item
	}

	public void OnPurchaseSuccess(int packageNumber)
	{
	}

	/// <summary>
	/// Adds the amount to the stored count for this item before the panel is shown, so the ship
	/// check below sees the new count.
	/// </summary>
	public void RecieveItemAndSave (int itemType, int amount)
	{
		Debug.Log("Get Item : "+itemType);
		PlayerData.Instance.SaveInt (Database.Instance._ItemPlayerPrefsName [itemType], PlayerPrefs.GetInt (Database.Instance._ItemPlayerPrefsName [itemType]) + amount);

		RecievedItemPanelOn (itemType, amount);

		//Update player data when the playerpref is update
		if (_TopPanelScript != null) {
			_TopPanelScript.UpdatePlayerInfoUI ();
		}
	}

	/// <summary>
	/// Used for item packs whose counts were saved earlier in CallItemPackReceive.
	/// </summary>
	public void RecieveItemNoSave (int itemType, int amount)
	{
		RecievedItemPanelOn (itemType, amount);
		//Update player data when the playerpref is update
		if (_TopPanelScript != null) {
			_TopPanelScript.UpdatePlayerInfoUI ();
		}
	}

	/// <summary>
	/// The panel must be created before the model because the model is parented under the panel's
	/// "Item Model" child.
	/// </summary>
	void RecievedItemPanelOn (int itemType, int amount)
	{
		//Determined if the item will be shown as a ship unlock panel prefab
		bool panelType = false;
		if (itemType >= Database.Instance.ShipItemStartNumberTier1) {
			panelType = true;
		}
		//Call the reward panel
		CallRewardPanel (itemType, amount, panelType);

		//Call item model and set item stat
		_RecievedItemObject = Instantiate (Database.Instance._ItemObject [itemType]);
		_RecievedItemObject.transform.parent = _ItemModel.transform;
		if (itemType >= Database.Instance.ShipItemStartNumberTier1) {
			// Ships go under "Ship Model" so the stat and ability frames of the ship unlock panel
			// line up with them.
			_RecievedItemObject.transform.parent = getChildGameObject (_ItemModel, "Ship Model").transform;

			//Show new label when the ship is first achive
			CheckPlayerOwnedShip (itemType);
			//Calculate ship stat and save
			_RecievedItemObject.GetComponent<ShipData> ().StartLoadData ();
			//Display ship stat in the frame of reward panel
			LoadShipStatus (_RecievedItemObject.GetComponent<ShipData> (), itemType);
			//Display ship ability in the frame of reward panel
			LoadShipAbility (_RecievedItemObject.GetComponent<ShipData> ());
		} else {
			_RecievedItemObject.transform.parent = _ItemModel.transform;
		}
		//Reposition object
		ChangeGameObjectLayer (_RecievedItemObject, 14); //SUI = 14
		_RecievedItemObject.transform.localPosition = new Vector3 (0, 0, 0);
		_RecievedItemObject.transform.rotation = Quaternion.identity;
		_RecievedItemObject.transform.localScale = new Vector3 (1f, 1f, 1f);


	}

	void CallRewardPanel (int itemType, int amount, bool shipUnlockPanel)
	{
		//Call panel and assign it as child of the canvas
		if (shipUnlockPanel) {//Call ship unlock panel
			_CurrentRewardPanel = Instantiate (_ShipUnlockPanel);
		} else {//Call normal reward panel
			_CurrentRewardPanel = Instantiate (_RewardPanel);
		}
		_CurrentRewardPanel.GetComponent<RewardPanel> ()._RewardManagerScript = this;
		// Needs an object named "3D Canvas" in the scene; without it Find returns null and this
		// throws.
		_CurrentRewardPanel.transform.parent = GameObject.Find ("3D Canvas").transform;
		_CurrentRewardPanel.transform.localPosition = new Vector3 (0, 0, 400);
		_CurrentRewardPanel.GetComponent<RectTransform> ().sizeDelta = Vector2.zero;
		_CurrentRewardPanel.transform.localScale = new Vector3 (1f, 1f, 1f);

		//Assign item model
		_ItemModel = getChildGameObject (_CurrentRewardPanel, "Item Model");
		//Load text object
		_ItemNameText = getChildGameObject (_CurrentRewardPanel, "Item Name Text").GetComponent<Text> ();
		_ItemQuatityText = getChildGameObject (_CurrentRewardPanel, "Item Quantity Text").GetComponent<Text> ();

		//Asign name
		if (shipUnlockPanel) {
			// Ship panels show no quantity because a ship always comes as one.
			_ItemNameText.text = Database.Instance._ItemName [itemType] + " Ship";
		} else {
			_ItemNameText.text = Database.Instance._ItemName [itemType];
			_ItemQuatityText.text = amount.ToString (); 
		}

	}

	void CheckPlayerOwnedShip (int itemType)
	{
		// A count of 1 or less means this reward is the first copy, so the "New" label is shown.
		if (PlayerPrefs.GetInt (Database.Instance._ItemPlayerPrefsName [itemType]) <= 1) {//Need less than 2 because the ship might instantiate twice in unknown case
			getChildGameObject (_CurrentRewardPanel, "New Label").SetActive (true);
		} else {
			getChildGameObject (_CurrentRewardPanel, "New Label").SetActive (false);
		}
	}

	void LoadShipStatus (ShipData shipDataScript, int itemType)
	{
		_CurrentShipAttackText = getChildGameObject (_CurrentRewardPanel, "Attack Text").GetComponent<Text> ();
		_CurrentShipHealthPointText = getChildGameObject (_CurrentRewardPanel, "Health Point Text").GetComponent<Text> ();
		_CurrentShipSpeedText = getChildGameObject (_CurrentRewardPanel, "Speed Text").GetComponent<Text> ();

		_CurrentShipTypeText = getChildGameObject (_CurrentRewardPanel, "Ship Type Text").GetComponent<Text> ();
		_CurrentShipTypeTextBG = getChildGameObject (_CurrentRewardPanel, "Ship Type Text BG").GetComponent<Image> ();

		_CurrentShipAttackText.text = shipDataScript._ShipAttack.ToString();
		_CurrentShipHealthPointText.text = shipDataScript._ShipHealthPoint.ToString();
		_CurrentShipSpeedText.text = shipDataScript._ShipSpeed.ToString();
		// Rarity above 7 is legendary and 5 to 7 is mystery; ability ids below use their own
		// bounds of 11 and 6.
		if (shipDataScript._ShipRare > 7) {
			_CurrentShipTypeText.text = "LEGENDARY TIER " + shipDataScript._ShipTier;
			_CurrentShipTypeTextBG.color = Database.Instance._AbilityLegendaryTypeColor;
		} else if (shipDataScript._ShipRare > 4) {
			_CurrentShipTypeText.text = "MYSTERY TIER " + shipDataScript._ShipTier;
			_CurrentShipTypeTextBG.color = Database.Instance._AbilityMysteryTypeColor;
		} else {
			_CurrentShipTypeText.text = "NORMAL TIER " + shipDataScript._ShipTier;
			_CurrentShipTypeTextBG.color = Database.Instance._AbilityNormalTypeColor;
		}

	}

	void LoadShipAbility (ShipData shipDataScript)
	{
		//Load panel object & text object
		for (int i = 1; i <= 10; i++) {
			_SpecialAbilityPanel [i] = getChildGameObject (_CurrentRewardPanel, "Special Ability Head Text (" + i + ")");
			GameObject currentPanel = _SpecialAbilityPanel [i];

			//Check if the ability of the current panel is assigned or not
			if (shipDataScript._AbilitySlot [i] != 0) {//If not then active the panel and assigned it
				currentPanel.active = true;
				//Change ability description text
				currentPanel.GetComponent<Text> ().text = Database.Instance._AbilityDescription [shipDataScript._AbilitySlot [i]];
				//Change frame color base on rare
				if (shipDataScript._AbilitySlot [i] > 11) {
					getChildGameObject (currentPanel, "Special Ability Sign").GetComponent<Image> ().color = Database.Instance._AbilityLegendaryTypeColor;
				} else if (shipDataScript._AbilitySlot [i] > 6) {
					getChildGameObject (currentPanel, "Special Ability Sign").GetComponent<Image> ().color = Database.Instance._AbilityMysteryTypeColor;
				} else {
					getChildGameObject (currentPanel, "Special Ability Sign").GetComponent<Image> ().color = Database.Instance._AbilityNormalTypeColor;
				}

				if (shipDataScript._ShipLevel >= i * 5) {
					getChildGameObject (currentPanel, "Special Ability Status Text").GetComponent<Text> ().text = "ACTIVATE";
				} else {
					getChildGameObject (currentPanel, "Special Ability Status Text").GetComponent<Text> ().text = "LV " + (i * 5);
				}

			} else {//If yes then disable the panel
				currentPanel.active = false;
			}
		}
	}

	public void CloseRewardPanel ()
	{
		_CurrentRewardPanel.GetComponent<Animator> ().SetBool ("PanelOff", true);

	}


	/// <summary>
	/// Saves all player data first because pack items are shown with RecieveItemNoSave, which does
	/// not save.
	/// </summary>
	public void CallItemPackReceive (int itemArraySize)
	{
		PlayerData.Instance.SaveAllData ();

		StartReceiveItemPack (itemArraySize);
	}

	void StartReceiveItemPack (int itemArraySize)
	{
		HideCanvas ();

		// Starts at index 1, so _ItemType[0] and _ItemAmount[0] are never shown.
		_CurrentItemNumber = 1;
		RecieveItemNoSave (_ItemType [_CurrentItemNumber], _ItemAmount [_CurrentItemNumber]);

	}




	public void CallNextItem ()
	{
		Debug.Log ("_CurrentItemNumber/ItemAmount Length ="+(_CurrentItemNumber+1)+"/"+ _ItemAmount.Length);

		//Destory current panel and recieve next item if there are new item to recieve; the ninth
		// item is the last slot of the pack.
		if (_CurrentItemNumber + 1 < _ItemAmount.Length && _ItemAmount [_CurrentItemNumber+1] > 0) {
			if (_ItemAmount [_CurrentItemNumber+1] > 0) {

				_CurrentItemNumber += 1;
				RecieveItemNoSave (_ItemType [_CurrentItemNumber], _ItemAmount [_CurrentItemNumber]);

			}
		} else {
			// Clears the pack once the next amount is zero, so the next pack starts from empty
			// arrays.
			ResetItemArray ();
		}


	}



	public void ResetItemArray ()
	{
		// Ten slots, with index 0 unused, leave room for nine items per pack.
		_ItemType = new int[10];
		_ItemAmount = new int[10];
	}

	void RestartScene ()
	{
		string sceneName = SceneManager.GetActiveScene().name;
		SceneManager.LoadScene (sceneName);
	}

	IEnumerator WaitForDestroy ()
	{
		yield return new WaitForSeconds (1f);
		Destroy (_CurrentRewardPanel);
	}

	/// <summary>
	/// Sets the root itself, then each child and its whole subtree, including inactive ones.
	/// </summary>
	void ChangeGameObjectLayer (GameObject obj, int newLayer)
	{
		if (null == obj) {
			return;
		}

		obj.layer = newLayer;

		foreach (Transform child in obj.transform) {
			if (null == child) {
				continue;
			}
			SetLayerRecursively (child.gameObject, newLayer);
		}
	}

	public static void SetLayerRecursively (GameObject go, int layerNumber)
	{
		foreach (Transform trans in go.GetComponentsInChildren<Transform> (true)) {
			trans.gameObject.layer = layerNumber;
		}
	}

	/// <summary>
	/// Searches every descendant, inactive ones too, and returns the first name match or null.
	/// </summary>
	public GameObject getChildGameObject (GameObject fromGameObject, string withName)
	{
		Transform[] ts = fromGameObject.transform.GetComponentsInChildren<Transform> (true);
		foreach (Transform t in ts)
			if (t.gameObject.name == withName)
				return t.gameObject;
		return null;
	}

	public void HideCanvas ()
	{
		//Effect
		GetComponent<Fade> ().FadeMeDown ();
		GameObject.Find ("Main Camera").GetComponent<Blur> ().enabled = true;
		//Special Rotation for switch panel of Mainmenu
		if (Application.loadedLevelName == "Mainmenu") {
			// In the main menu the shipyard and store panels are animated out in place of fading
			// the whole canvas.
			if (GameObject.Find ("Canvas").GetComponent<UI> ()._CurrentPanelName == "Shipyard Panel") {
				GameObject.Find ("Shipyard Panel").GetComponent<Animation> ().Play ("PanelOff");
			} else if (GameObject.Find ("Canvas").GetComponent<UI> ()._CurrentPanelName == "Store Panel") {
				GameObject.Find ("Store Panel").GetComponent<Animation> ().Play ("PanelOff");
			} else {
				GameObject.Find ("Canvas").GetComponent<Fade> ().FadeMeDown ();
			}

		} else if (GameObject.Find ("Canvas")) {
			GameObject.Find ("Canvas").GetComponent<Fade> ().FadeMeDown ();
		}

	}

	public void ShowCanvas ()
	{
		//Effect
		GetComponent<Fade> ().FadeMeUp ();
		GameObject.Find ("Main Camera").GetComponent<Blur> ().enabled = false;
		//Special Rotation for switch panel of Mainmenu
		if (Application.loadedLevelName == "Mainmenu") {
			if (GameObject.Find ("Canvas").GetComponent<UI> ()._CurrentPanelName == "Shipyard Panel") {
				GameObject.Find ("Shipyard Panel").GetComponent<Animation> ().Play ("PanelOn");
			} else if (GameObject.Find ("Canvas").GetComponent<UI> ()._CurrentPanelName == "Store Panel") {
				GameObject.Find ("Store Panel").GetComponent<Animation> ().Play ("PanelOn");
			} else {
				GameObject.Find ("Canvas").GetComponent<Fade> ().FadeMeUp ();
			}
		} else if (GameObject.Find ("Canvas")) {
			GameObject.Find ("Canvas").GetComponent<Fade> ().FadeMeUp ();
		}
	}
}
