/*
 * Runs the shipyard screen. On Awake it finds the numbered ship positions, instantiates every
 * owned ship into _ShipModelOwned and shows the ship in use. _ShipModelOwned is 1-based: slot 0
 * stays empty and slot 1 holds the ship in use. Previous and Next walk these slots, and ChangeShip
 * makes one current and redraws stats, abilities and buttons. Ownership, levels, currencies and
 * per-tier part pools are read from PlayerPrefs keys such as ShipLevel plus ship number and
 * ShipParttier plus tier, and written through PlayerData; buying, selecting and levelling up act
 * on _CurrentShip and then redraw the affected UI.
 */
using UnityEngine;
using UnityEngine.UI;

public class Shipyard : MonoBehaviour 
{
	/// <summary>
	/// The instantiated ship now shown; ShipLevelUpPanel reads it in its Awake.
	/// </summary>
	public GameObject _CurrentShip;
	public int _CurrentShipArrayIndex;	
	/// <summary>
	/// Target fill for the parts bar, set by LoadShipStatus; FixedUpdate eases the bar toward it.
	/// </summary>
	private float _CurrentPartFillAmount;

	/// <summary>
	/// Owned ship instances, 1-based: slot 0 stays null, slot 1 is the ship in use, and later slots
	/// follow tier and ship-number order.
	/// </summary>
	public GameObject[] _ShipModelOwned;
	[SerializeField] private GameObject _Maincamera;
	/// <summary>
	/// How many ship numbers LoadShipAllData scans in each tier; tier 1 with a value of 5 checks
	/// ships 101 to 105.
	/// </summary>
	[SerializeField] private int _ShipAmountTier1;
	[SerializeField] private int _ShipAmountTier2;
	[SerializeField] private int _ShipAmountTier3;
	/// <summary>
	/// Scene anchors by index. Index 0 is never filled, so ship slot n sits under Ship Position
	/// (n).
	/// </summary>
	private GameObject[] _ShipPosition = new GameObject[30];

	[Header ("Player info")]
	[SerializeField] private Text _PlayerGold;
	[SerializeField] private Text _PlayerDiamond;
	[SerializeField] private Text _CurrentShipNameText;
	[SerializeField] private Text _CurrentShipLevelText;
	[SerializeField] private Text _CurrentShipAttackText;
	[SerializeField] private Text _CurrentShipDefenseText;
	[SerializeField] private Text _CurrentShipHealthPointText;
	[SerializeField] private Text _CurrentShipPartText;
	[SerializeField] private Image _CurrentShipPartProgressBar;
	[SerializeField] private GameObject _LockSignPanel;
	[SerializeField] private Text _ShipLevelUpPriceText;
	[SerializeField] private GameObject _LevelUpEffectSunSharp;
	[SerializeField] private GameObject _LevelUpEffectParticle;
	[SerializeField] private GameObject[] _SpecialAbilityPanel;

	[Header ("Action")]
	[SerializeField] private Text _PriceGoldText;
	[SerializeField] private Text _PriceDiamondText;
	[SerializeField] private Text _SelectText;
	[SerializeField] private GameObject _NotEnoughPanel;
	[SerializeField] private GameObject _ShipLevelUpButton;
	[SerializeField] private GameObject _BuyShipButtonByGold;
	[SerializeField] private GameObject _BuyShipButtonByDiamond;
	[SerializeField] private GameObject _SelectButton;
	[SerializeField] private GameObject _PreviousButton;
	[SerializeField] private GameObject _NextButton;

	[Header ("Other")]
	[SerializeField] private Text _NotEnoughText;
	[SerializeField] private GameObject _ShipLevelUpPanel;
	[SerializeField] private Text _ShipConditionToUnlock;
	/// <summary>
	/// The tier's part count read just before a level-up spends parts, so ShipLevelUpPanel can
	/// count down from it.
	/// </summary>
	public int _OldParts;
	/// <summary>
	/// Number of owned ships loaded, not counting the empty slot 0.
	/// </summary>
	private int _AllShipOwnedAmount;	

	void Awake()
	{
		StartShipyardSystem ();
	}

	public void StartShipyardSystem()
	{
		AssignShipPosition ();	// Find all ship Position in Warpaz
		LoadShipAllData ();
	}

	private void LoadShipAllData()
	{	
		// Index 0 is a filler so that tiers can be indexed 1 to 3.
		int[] _EachShipTierAmount = new int[4]{0,_ShipAmountTier1,_ShipAmountTier2,_ShipAmountTier3};
		int _ShipSlotPosition = 1;
		_ShipModelOwned = new GameObject[50];

		// When a ship in use is saved, it is put in slot 1 so it is the first shown.
		// LoadShipModelToArray later skips it so it is not loaded twice.
		if (PlayerPrefs.HasKey ("ShipInUse"))
		{ 			
			_ShipModelOwned[_ShipSlotPosition] = Resources.Load ("Ships/Ship" + PlayerPrefs.GetInt ("ShipInUse")) as GameObject;
			LoadShipModel (_ShipSlotPosition);
			_ShipSlotPosition++;
		}

		for (int i = 1; i <= 3; i++)
		{	
			for (int j = 1; j <= _EachShipTierAmount[i]; j++)
			{
				// The slot advances only when a ship was loaded, which keeps the slots contiguous.
				if (LoadShipModelToArray (_ShipSlotPosition, i, j))	_ShipSlotPosition++;				
			}
		}

		// Example: with ship in use 102 and owned ships 101 and 201, slots 1 to 3 are filled and
		// _ShipSlotPosition ends at 4, so the count is 3 and the array shrinks to length 4.
		_AllShipOwnedAmount = _ShipSlotPosition - 1;
		FitArraySize (_AllShipOwnedAmount + 1);

		// The sun effect is turned on only if the shipyard panel is the current panel.
		if (GameObject.Find ("Canvas").GetComponent<UI> ()._CurrentPanelName == "Shipyard Panel")
		{
			LoadShipInUse (true);
		} 

		else
		{
			LoadShipInUse (false);
		}
	}

	/// <summary>
	/// Builds a three-digit ship number from the tier and a two-digit ship number: tier 2 ship 5
	/// gives 205, and tier 1 ship 12 gives 112. It loads and instantiates that prefab only if the
	/// ship's saved level is above 0 and it is not the ship in use. Returns whether a slot was
	/// used.
	/// </summary>
	private bool LoadShipModelToArray(int arrayIndex, int tier, int shipNum)
	{	
		string _PlayerShipIndex;

		if (shipNum < 10)
		{
			_PlayerShipIndex = tier + "0" + shipNum;
		} 

		else
		{
			_PlayerShipIndex = tier.ToString() + shipNum.ToString();
		}

		if (PlayerPrefs.GetInt ("ShipLevel" + _PlayerShipIndex) > 0)
		{
			if (_PlayerShipIndex != PlayerPrefs.GetInt ("ShipInUse").ToString())
			{		
				_ShipModelOwned[arrayIndex] = Resources.Load ("Ships/Ship" + _PlayerShipIndex) as GameObject;
				LoadShipModel (arrayIndex);
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Copies slots 1 to newSize - 1 into an array of exactly newSize, so Length - 1 is the last
	/// owned slot, which navigation and the button checks rely on.
	/// </summary>
	private void FitArraySize(int newSize)
	{
		GameObject[] _FitArray = new GameObject[newSize];

		for (int i = 1; i < newSize; i++)
		{
			_FitArray[i] = _ShipModelOwned[i];
		}

		_ShipModelOwned = new GameObject[newSize];
		_ShipModelOwned = _FitArray;
	}

	void FixedUpdate()
	{
		// Closes 10% of the remaining gap on each fixed step, so the bar eases into its new fill.
		_CurrentShipPartProgressBar.fillAmount = Mathf.Lerp (_CurrentShipPartProgressBar.fillAmount, _CurrentPartFillAmount, 0.1f);
	}

	public void LoadShipInUse(bool ShipyardIsOn)
	{
		if (ShipyardIsOn == true)
		{
			_LevelUpEffectSunSharp.SetActive (true);
		} 

		else
		{
			_LevelUpEffectSunSharp.SetActive (false);
		}

		// With no ship in use saved, ship 101 is recorded and slot 1 is shown.
		if (PlayerPrefs.HasKey ("ShipInUse") == false || PlayerPrefs.GetInt ("ShipInUse") == 0)
		{

			int _NewShipNumber = 101;
			PlayerData.Instance.SaveInt ("ShipInUse", _NewShipNumber);
			ChangeShip (1);
		}

		else
		{
			int _ShipInUse = PlayerPrefs.GetInt ("ShipInUse");

			// Values below 101 fall back to 101 before the slots are searched.
			if (_ShipInUse < 101)	
			{
				_ShipInUse = 101;
				PlayerData.Instance.SaveInt ("ShipInUse", 101);
			}

			// Shows the first slot whose ShipData number matches the ship in use; if none matches,
			// no ship is selected here.
			for (int i = 1; i < _ShipModelOwned.Length; i++)
			{
				if (_ShipModelOwned[i].GetComponent<ShipData>()._ShipNumber == _ShipInUse)
				{
					ChangeShip (i);
					break;
				}
			}
		}
	}

	/// <summary>
	/// Points the camera at the slot, makes it current, and redraws stats, abilities, the action
	/// buttons and the navigation buttons. The slot must already hold an instance made by
	/// LoadShipModel.
	/// </summary>
	public void ChangeShip(int currentShipArrayIndex)
	{
		SetCameraPosition (_ShipModelOwned [currentShipArrayIndex]);
		_CurrentShipArrayIndex = currentShipArrayIndex;
		_CurrentShip = _ShipModelOwned [_CurrentShipArrayIndex];
		LoadShipStatus ();
		UpdateChangeShipButton ();
	}

	public void ChangeToNextShip()
	{
		// Stops at the last slot, Length - 1.
		if (_CurrentShipArrayIndex < _ShipModelOwned.Length - 1)
		{		
			ChangeShip (_CurrentShipArrayIndex + 1);
		}
	}

	public void ChangeToPreviousShip()
	{
		// Slot 0 is empty, so 1 is the lowest slot.
		if (_CurrentShipArrayIndex > 1)
		{			
			ChangeShip (_CurrentShipArrayIndex - 1);
		}
	}

	/// <summary>
	/// Replaces the prefab reference in the slot with a new instance and parents it under the Ship
	/// Model child of the matching Ship Position. The slot index must therefore lie between 1 and
	/// 29.
	/// </summary>
	public void LoadShipModel(int shipArrayIndex)
	{
		_ShipModelOwned [shipArrayIndex] = Instantiate (_ShipModelOwned [shipArrayIndex]);
		_CurrentShipArrayIndex = shipArrayIndex;
		SetShipTransform (_ShipModelOwned [shipArrayIndex], shipArrayIndex);
		SetCameraPosition (_ShipModelOwned [shipArrayIndex]);
	}

	private void SetShipTransform(GameObject ship, int shipArrayIndex)
	{
		ship.transform.SetParent (getChildGameObject (_ShipPosition [shipArrayIndex], "Ship Model").transform);
		ship.transform.localPosition = Vector3.zero;
		ship.transform.localRotation = new Quaternion (0f, 0f, 0f, 0f);	
	}

	private void SetCameraPosition(GameObject ship)
	{
		_Maincamera.GetComponent<DragMouseOrbit>().target = ship.transform;
	}

	public void LoadShipStatus()
	{
		ShipData _CurrentShipData = _CurrentShip.GetComponent<ShipData>();
		// UpdateStatus runs first so that the texts below show the refreshed values.
		_CurrentShipData.UpdateStatus ();
		_CurrentShipNameText.text = _CurrentShipData._ShipName;

		// A level of 0 means the ship is not owned yet, and it is shown as level 1.
		if (_CurrentShipData._ShipLevel == 0)
		{
			_CurrentShipLevelText.text = "1";
		} 

		else
		{
			_CurrentShipLevelText.text = _CurrentShipData._ShipLevel.ToString ();
		}
		_CurrentShipAttackText.text = _CurrentShipData._ShipAttack.ToString ();
		_CurrentShipDefenseText.text = _CurrentShipData._ShipSpeed.ToString ();
		_CurrentShipHealthPointText.text = _CurrentShipData._ShipHealthPoint.ToString ();
		_CurrentShipPartText.text = _CurrentShipData._ShipPart.ToString () + "/" + _CurrentShipData._ShipMaxPart.ToString ();
		// 0 of 0 parts would divide to NaN, so that case gives an empty bar. Otherwise the ratio
		// is capped at 1: 30 of 20 fills the bar and 5 of 20 fills a quarter.
		if (_CurrentShipData._ShipPart == 0 && _CurrentShipData._ShipMaxPart == 0)
		{
			_CurrentPartFillAmount = 0;
		}

		else if ((_CurrentShipData._ShipPart * 1f / _CurrentShipData._ShipMaxPart * 1f) > 1)
		{
			_CurrentPartFillAmount = 1;
		}

		else
		{
			_CurrentPartFillAmount = (_CurrentShipData._ShipPart * 1f / _CurrentShipData._ShipMaxPart * 1f);
		}
		LoadAbility (_CurrentShipData);
		UpdateActionButton ();		
		UpdateShipLevelUpButton ();
	}

	/// <summary>
	/// Fills ability rows 1 to 10 from the ship's slots. Slot i becomes active at level i * 3, so
	/// slot 4 shows LV 12 until the ship reaches level 12. Empty slots show None with their unlock
	/// level. Both _SpecialAbilityPanel and _AbilitySlot need at least 11 entries.
	/// </summary>
	private void LoadAbility(ShipData shipDataScript)
	{
		for (int i = 1; i <= 10; i++)
		{
			GameObject _Ablity = _SpecialAbilityPanel [i];
			if (shipDataScript._AbilitySlot [i] != 0)
			{
				_Ablity.active = true;
				_Ablity.GetComponent<Text>().text = Database.Instance._AbilityDescription[shipDataScript._AbilitySlot[i]];
				if (shipDataScript._AbilitySlot[i] > 11)
				{
					getChildGameObject (_Ablity, "Special Ability Sign").GetComponent<Image>().color = Database.Instance._AbilityLegendaryTypeColor;
				}
				else if (shipDataScript._AbilitySlot[i] > 6)
				{
					getChildGameObject(_Ablity, "Special Ability Sign").GetComponent<Image>().color = Database.Instance._AbilityMysteryTypeColor;
				}
				else
				{
					getChildGameObject(_Ablity, "Special Ability Sign").GetComponent<Image>().color = Database.Instance._AbilityNormalTypeColor;
				}

				if (shipDataScript._ShipLevel >= i * 3)
				{
					getChildGameObject (_Ablity, "Special Ability Status Text").GetComponent<Text> ().text = "ACTIVATE";
				} 

				else
				{
					getChildGameObject (_Ablity, "Special Ability Status Text").GetComponent<Text>().text = "LV " + i * 3;
				}
			}

			else
			{
				_Ablity.active = true;
				_Ablity.GetComponent<Text>().text = "None";
				getChildGameObject (_Ablity, "Special Ability Status Text").GetComponent<Text>().text = "LV " + i * 3;
			}
		}
	}

	private void UpdateActionButton()
	{
		ShipData _ShipDataScript = _CurrentShip.GetComponent<ShipData>();
		// An unowned ship needs RelicCollected of at least twice its rarity before gold buying is
		// allowed; rarity 3 needs 6 relics.
		int _CheckApproachRare = _ShipDataScript._ShipRare * 2;

		_SelectText.text = "LOCK";
		//Check RelicCollected Condition
		if (PlayerPrefs.HasKey ("ShipLevel" + _ShipDataScript._ShipNumber) == false ||
		    PlayerPrefs.GetInt ("ShipLevel" + _ShipDataScript._ShipNumber) <= 0)
		{
			// Too few relics: only the diamond button stays usable, and the method returns before
			// any price text is set.
			if (PlayerPrefs.GetInt ("RelicCollected") < _CheckApproachRare)
			{
				_BuyShipButtonByGold.GetComponent<Button> ().interactable = false;
				_BuyShipButtonByDiamond.GetComponent<Button> ().interactable = true;
				_SelectButton.GetComponent<Button> ().interactable = false;
				_ShipLevelUpButton.GetComponent<Button> ().interactable = false;
				_LockSignPanel.GetComponent<Fade> ().FadeMeUpFast(); // Lock Sign UI On

				return;
			}
		}
		//Check Player Level Condition
		if (PlayerPrefs.HasKey ("ShipLevel" + _ShipDataScript._ShipNumber) == false || 
		    PlayerPrefs.GetInt ("ShipLevel" + _ShipDataScript._ShipNumber) <= 0)
		{
			// Captain level too low: both buy buttons stay usable, and UnlockShip decides whether
			// the player can pay.
			if (PlayerPrefs.GetInt ("PlayerLevel") < _ShipDataScript._PlayerLevelToUnlock)
			{
				_BuyShipButtonByGold.GetComponent<Button> ().interactable = true;
				_BuyShipButtonByDiamond.GetComponent<Button> ().interactable = true;
				_SelectButton.GetComponent<Button> ().interactable = false;
				_ShipLevelUpButton.GetComponent<Button> ().interactable = false;
				_LockSignPanel.GetComponent<Fade> ().FadeMeUpFast(); // Lock Sign UI On

				return;
			}
		}

		//Check able to buy content
		if (PlayerPrefs.GetInt ("ShipLevel" + _ShipDataScript._ShipNumber) <= 0 && 
		    PlayerPrefs.GetInt ("PlayerLevel") >= _ShipDataScript._PlayerLevelToUnlock)
		{
			// An unowned ship that passed both checks gets both buy buttons, with its prices and
			// unlock level shown.
			_BuyShipButtonByGold.GetComponent<Button>().interactable = true;
			_BuyShipButtonByDiamond.GetComponent<Button>().interactable = true;
			_SelectButton.GetComponent<Button> ().interactable = false;
			_ShipLevelUpButton.GetComponent<Button> ().interactable = false;
			_ShipConditionToUnlock.text = "Unlock at Captain level " + _ShipDataScript._PlayerLevelToUnlock;
			_PriceGoldText.text = "BUY " + _ShipDataScript._ShipGoldPrice.ToString() + " GOLD";
			_PriceDiamondText.text = "BUY " + _ShipDataScript._ShipDiamondPrice.ToString() + " DIAMOND";
			_SelectText.text = "LOCK";
			_LockSignPanel.GetComponent<Fade>().FadeMeUpFast(); // Lock Sign UI On
		}

		//If ship is unlock
		else
		{
			_BuyShipButtonByGold.GetComponent<Button>().interactable = false;
			_BuyShipButtonByDiamond.GetComponent<Button>().interactable = false;
			_ShipConditionToUnlock.text = "UNLOCKED";
			_PriceGoldText.text = "OWNED";
			_PriceDiamondText.text = "OWNED";

			// Select is offered only for an owned ship that is not the ship in use.
			if (PlayerPrefs.GetInt ("ShipInUse") != _ShipDataScript._ShipNumber)
			{
				_SelectButton.GetComponent<Button> ().interactable = true;
				_SelectText.text = "USE";
			} 

			else
			{
				_SelectButton.GetComponent<Button> ().interactable = false;
				_SelectText.text = "USING";
			}

			_LockSignPanel.GetComponent<Fade> ().FadeMeDownFast(); // Lock Sign UI Off
		}
	}

	private void UpdateChangeShipButton()
	{
		// Next is disabled at the last slot and Previous at slot 1, matching the bounds in
		// ChangeToNextShip and ChangeToPreviousShip.
		if (_CurrentShipArrayIndex == _ShipModelOwned.Length - 1)
		{
			_NextButton.GetComponent<Button> ().interactable = false;
		} 

		else
		{
			_NextButton.GetComponent<Button> ().interactable = true;
		}

		if (_CurrentShipArrayIndex == 1)
		{
			_PreviousButton.GetComponent<Button> ().interactable = false;
		} 

		else
		{
			_PreviousButton.GetComponent<Button> ().interactable = true;
		}
	}

	/// <summary>
	/// UnlockType picks the route: 1 is free by captain level, 2 is paid with gold, 3 is paid with
	/// diamonds. Any other value changes nothing but still refreshes the UI.
	/// </summary>
	public void UnlockCurrentShip(int UnlockType)
	{
		ShipData _ShipDataScript = _CurrentShip.GetComponent<ShipData>();
		UnlockShip (_ShipDataScript._ShipNumber, UnlockType);
	}

	private void UnlockShip(int shipNumber, int unlockType)
	{
		ShipData _ShipDataScript = _CurrentShip.GetComponent<ShipData>();
		if (unlockType == 1)
		{		
			if (PlayerPrefs.GetInt ("PlayerLevel") >= _ShipDataScript._PlayerLevelToUnlock)			
			{
				ReceiveShip (shipNumber);
			}

			else
			{
				_NotEnoughText.text = "Need Player level" + _ShipDataScript._PlayerLevelToUnlock;
				_NotEnoughPanel.GetComponent<Fade> ().FadeMeUptoDown (3f);
			}
		}

		else if (unlockType == 2)
		{	
			// The ship is granted before the gold is taken, and both happen only when the balance
			// covers the price.
			if (PlayerPrefs.GetInt ("PlayerGold") >= _ShipDataScript._ShipGoldPrice)
			{
				ReceiveShip (shipNumber);
				PlayerData.Instance.SaveInt("PlayerGold", PlayerPrefs.GetInt("PlayerGold") - _ShipDataScript._ShipGoldPrice);
			}

			else
			{
				_NotEnoughText.text = "Not enough gold";
				_NotEnoughPanel.GetComponent<Fade> ().FadeMeUptoDown (3f);
			}
		}

		else if (unlockType == 3)
		{
			if (PlayerPrefs.GetInt ("PlayerDiamond") >= _ShipDataScript._ShipDiamondPrice)
			{				
				ReceiveShip (shipNumber);
				PlayerData.Instance.SaveInt("PlayerDiamond", PlayerPrefs.GetInt("PlayerDiamond") - _ShipDataScript._ShipDiamondPrice);
			}

			else
			{
				_NotEnoughText.text = "Not enough diamond";
				_NotEnoughPanel.GetComponent<Fade> ().FadeMeUptoDown (3f);
			}
		}

		// Runs after every attempt, whether it succeeded or not, so the buttons and balances show
		// the saved values.
		LoadShipStatus ();
		UpdateActionButton ();
		UpdatePlayerData ();
		UpdateShipLevelUpButton ();
	}

	/// <summary>
	/// Maps a ship number to a reward item id by its offset within its tier, so ship 203 becomes
	/// ShipItemStartNumberTier2 + 2. Numbers from 300 up count as tier 3, 200 to 299 as tier 2, and
	/// the rest as tier 1.
	/// </summary>
	private void ReceiveShip(int shipNumber)
	{
		int _ShipItemNumber;

		//Convert ship number to ship item number
		if (shipNumber >= 300)
		{
			_ShipItemNumber = shipNumber - 301 + Database.Instance.ShipItemStartNumberTier3;
		} 

		else if (shipNumber >= 200)
		{
			_ShipItemNumber = shipNumber - 201 + Database.Instance.ShipItemStartNumberTier2;
		}

		else
		{
			_ShipItemNumber = shipNumber - 101 + Database.Instance.ShipItemStartNumberTier1;
		} 

		// Marks the ship as owned at level 1, then presents it through reward slot 1.
		PlayerData.Instance.ReceiveItem ("ShipLevel" + shipNumber, 1);
		RewardManager.Instance._ItemType [1] = _ShipItemNumber;
		RewardManager.Instance._ItemAmount [1] = 1;
		RewardManager.Instance.CallItemPackReceive (1);
	}

	public void SelectCurrentShip()
	{
		ShipData _ShipDataScript = _CurrentShip.GetComponent<ShipData>();

		// Only an owned ship can become the ship in use.
		if (PlayerPrefs.GetInt ("ShipLevel" + _ShipDataScript._ShipNumber) >= 1)
		{			
			PlayerData.Instance.SaveInt ("ShipInUse", _ShipDataScript._ShipNumber);
			_SelectButton.GetComponent<Button>().interactable = false;
			_SelectText.text = "USING";
		}
	}

	private void UpdatePlayerData()
	{
		_PlayerGold.text = PlayerPrefs.GetInt ("PlayerGold").ToString ();
		_PlayerDiamond.text = PlayerPrefs.GetInt ("PlayerDiamond").ToString ();
	}

	public void ShipLevelUp()
	{
		ShipData _ShipDataScript = _CurrentShip.GetComponent<ShipData>();
		// Level 50 is the cap, and it is checked before parts or gold.
		if (PlayerPrefs.GetInt ("ShipLevel" + _ShipDataScript._ShipNumber) >= 50)
		{		
			_NotEnoughText.text = "THIS SHIP REACHED THE MAXIMUM LEVEL";
			_NotEnoughPanel.GetComponent<Fade>().FadeMeUptoDown(3f);
			return;
		}

		// Parts are shared by every ship of the same tier, so this draws from the tier's pool.
		if (PlayerPrefs.GetInt ("ShipParttier" + _ShipDataScript._ShipTier) >= _ShipDataScript._ShipMaxPart)
		{
			if (PlayerPrefs.GetInt("PlayerGold") >= _ShipDataScript._ShipLevelUpPrice)
			{
				PlayerData.Instance.SaveInt ("ShipLevel" + _ShipDataScript._ShipNumber, PlayerPrefs.GetInt("ShipLevel" + _ShipDataScript._ShipNumber) + 1);
					
				// Stored before the parts are spent so the level-up panel can count down from it.
				// Level, parts and gold are all saved before that panel is instantiated because
				// its Awake reads _OldParts and the tier part count.
				_OldParts = PlayerPrefs.GetInt ("ShipParttier" + _ShipDataScript._ShipTier);
				PlayerData.Instance.SaveInt ("ShipParttier" + _ShipDataScript._ShipTier, PlayerPrefs.GetInt ("ShipParttier" + _ShipDataScript._ShipTier) - _ShipDataScript._ShipMaxPart);
				PlayerData.Instance.SaveInt("PlayerGold", PlayerPrefs.GetInt("PlayerGold") - _ShipDataScript._ShipLevelUpPrice);

				LoadShipStatus();
				UpdateShipLevelUpButton();
				UpdatePlayerData();
				Instantiate(_ShipLevelUpPanel);
				// Reports the level-up to the quest system on Canvas.
				GameObject.Find ("Canvas").GetComponent<QuestEvent> ().CheckQuestType (9, 1);
			}

			else
			{
				_NotEnoughText.text = "NOT ENOUGH GOLD";
				_NotEnoughPanel.GetComponent<Fade>().FadeMeUptoDown(3f);
			}
		}

		else
		{
			_NotEnoughText.text = "NOT ENOUGH SHIP PARTS";
			_NotEnoughPanel.GetComponent<Fade>().FadeMeUptoDown(3f);
		}
	}

	private void UpdateShipLevelUpButton()
	{
		ShipData _ShipDataScript = _CurrentShip.GetComponent<ShipData> ();
		if (PlayerPrefs.HasKey ("ShipLevel" + _ShipDataScript._ShipNumber) == false || 
		    PlayerPrefs.GetInt ("ShipLevel" + _ShipDataScript._ShipNumber) <= 0)
		{
			// An unowned ship shows a plain label, since it has to be bought first.
			_ShipLevelUpPriceText.text = "LEVEL UP";
		}

		else if (PlayerPrefs.GetInt ("ShipLevel" + _ShipDataScript._ShipNumber) >= 50)
		{
			_ShipLevelUpPriceText.text = "MAX";
		}

		else
		{
			_ShipLevelUpPriceText.text = _ShipDataScript._ShipLevelUpPrice.ToString () + " GOLD";
		}

		UpdateLevelUpEffect ();
	}	

	public void UpdateLevelUpEffect()
	{
		ShipData _ShipDataScript = _CurrentShip.GetComponent<ShipData>();
		// The button and the sun effect are on only when the tier has enough parts and the ship is
		// owned and below level 50. The effect also needs the shipyard panel to be open.
		if (PlayerPrefs.GetInt ("ShipParttier" + _ShipDataScript._ShipTier) >= _ShipDataScript._ShipMaxPart &&
		    PlayerPrefs.GetInt ("ShipLevel" + _ShipDataScript._ShipNumber) >= 1 &&
		    PlayerPrefs.GetInt ("ShipLevel" + _ShipDataScript._ShipNumber) < 50)
		{
			_ShipLevelUpButton.GetComponent<Button> ().interactable = true;
			if (GameObject.Find ("Canvas").GetComponent<UI> ()._CurrentPanelName == "Shipyard Panel")
			{				
				_LevelUpEffectSunSharp.SetActive (true);
			}
		} 

		else
		{
			// An owned ship keeps the button so ShipLevelUp can say why it refuses; an unowned
			// ship must be bought first.
			_ShipLevelUpButton.GetComponent<Button> ().interactable = PlayerPrefs.GetInt ("ShipLevel" + _ShipDataScript._ShipNumber) >= 1;
			_LevelUpEffectSunSharp.SetActive (false);
		}
	}

	/// <summary>
	/// Looks up Ship Position (1) to Ship Position (29) by name. Index 0 stays null, and a name
	/// that is not found leaves a null entry.
	/// </summary>
	private void AssignShipPosition()
	{
		int _Start = 1;
		int _Stop = _ShipPosition.Length;
		for (int i = _Start; i < _Stop; i++)
		{
			_ShipPosition[i] = GameObject.Find ("Ship Position (" + i + ")");
		}
	}

	/// <summary>
	/// Searches the object itself and all its descendants, inactive ones included, and returns the
	/// first exact name match, or null.
	/// </summary>
	public GameObject getChildGameObject(GameObject fromGameObject, string withName) {
		Transform[] ts = fromGameObject.transform.GetComponentsInChildren<Transform>(true);
		foreach (Transform t in ts) 
		{
			if (t.gameObject.name == withName) 
			{
				return t.gameObject;
			}
		}

		return null;
	}      
}
