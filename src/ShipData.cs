using UnityEngine;

/// <summary>
/// Sits on every ship prefab. The prefab sets the ship's identity, prices, cannons, ability slots
/// and level-1 stats; StartLoadData / UpdateStatus read the saved level "ShipLevel" + _ShipNumber
/// and work out that level's stats, the abilities switched on, and the parts and gold the next
/// level costs. Database reads _ShipName straight from the prefab, so it must stay serialized.
/// </summary>
public class ShipData : MonoBehaviour 
{
	/// <summary>
	/// Ability ids run 1-17 as in Database._AbilityDescription, so _AbilityEnabled is indexed by id
	/// and slot 0 stays false.
	/// </summary>
	private const int _AbilityAmount = 18;
	private const int _AbilitySlotAmount = 10;

	[Header ("Ship info")]
	public string _ShipName;
	/// <summary>
	/// Tier digit plus a two-digit index, e.g. 101, 212, 308; the save key is "ShipLevel" + this.
	/// </summary>
	public int _ShipNumber;
	public int _ShipTier;
	/// <summary>
	/// Rarity: above 7 legendary, above 4 mystery, else normal.
	/// </summary>
	public int _ShipRare;
	/// <summary>
	/// Cannons on each side; they fire from children "CannonL" + i and "CannonR" + i.
	/// </summary>
	public int _CannonLeft;
	public int _CannonRight;
	/// <summary>
	/// Slots 1..10 hold ability ids of Database._AbilityDescription, 0 for none; slot i is
	/// switched on at ship level i * 3. Slot 0 is never set.
	/// </summary>
	public int[] _AbilitySlot = new int[_AbilitySlotAmount + 1];

	[Header ("Unlock")]
	public int _PlayerLevelToUnlock;
	public int _ShipGoldPrice;
	public int _ShipDiamondPrice;

	[Header ("Base status (level 1)")]
	[SerializeField] private float _BaseAttack;
	[SerializeField] private float _BaseHealthPoint;
	[SerializeField] private float _BaseSpeed;

	[Header ("Current status")]
	public int _ShipLevel;
	public float _ShipAttack;
	public float _ShipHealthPoint;
	public float _ShipSpeed;
	public bool[] _AbilityEnabled = new bool[_AbilityAmount];

	[Header ("Level up")]
	public int _ShipPart;
	public int _ShipMaxPart;
	public int _ShipLevelUpPrice;

	/// <summary>
	/// Called right after the ship is instantiated from Resources, before anything reads its
	/// status.
	/// </summary>
	public void StartLoadData()
	{
		UpdateStatus ();
	}

	/// <summary>
	/// Recalculates everything from the saved level; Shipyard calls it again after a level-up.
	/// </summary>
	public void UpdateStatus()
	{
		_ShipLevel = PlayerPrefs.GetInt ("ShipLevel" + _ShipNumber);

		UpdateAbility ();
		UpdateShipStatus ();
		UpdateLevelUpCost ();
	}

	private void UpdateAbility()
	{
		_AbilityEnabled = new bool[_AbilityAmount];

		// Slot i is on once the ship reaches level i * 3, as the shipyard shows it.
		for (int i = 1; i <= _AbilitySlotAmount; i++)
		{
			if (_AbilitySlot[i] != 0 && _ShipLevel >= i * 3)
			{
				_AbilityEnabled[_AbilitySlot[i]] = true;
			}
		}
	}

	/// <summary>
	/// The callers leave the growth open, so it is kept plain: attack and health gain 10% of their
	/// level-1 value per level above 1, speed gains 1% (it is added to 20 and multiplied by the
	/// tier for sailing). Abilities 1, 2 and 3 (ATK, HP, SPD +25%) multiply the result by 1.25.
	/// Level 0 (not owned yet) is shown as level 1, so it gets level-1 values.
	/// </summary>
	private void UpdateShipStatus()
	{
		int _StatusLevel = GetShownLevel ();

		_ShipAttack = StatusAtLevel (_BaseAttack, 10, _StatusLevel, _AbilityEnabled[1]);
		_ShipHealthPoint = StatusAtLevel (_BaseHealthPoint, 10, _StatusLevel, _AbilityEnabled[2]);
		_ShipSpeed = StatusAtLevel (_BaseSpeed, 1, _StatusLevel, _AbilityEnabled[3]);
	}

	/// <summary>
	/// Whole-number percentages and one division keep the shown values tidy, e.g. base 7 at level
	/// 2 gives 7.7.
	/// </summary>
	private float StatusAtLevel(float baseValue, int percentPerLevel, int level, bool boosted)
	{
		int _Percent = 100 + percentPerLevel * (level - 1);

		if (boosted)
		{
			return baseValue * _Percent * 125 / 10000f;
		}

		return baseValue * _Percent / 100f;
	}

	/// <summary>
	/// Cost of going from the current level to the next, also left open by the callers: 10 parts
	/// of the ship's tier and 100 gold per current level (level 1 to 2 costs 10 parts and 100
	/// gold, level 49 to 50 costs 490 parts and 4900 gold). _ShipPart is the tier's part pool,
	/// shared by every ship of that tier.
	/// </summary>
	private void UpdateLevelUpCost()
	{
		int _CostLevel = GetShownLevel ();

		_ShipPart = PlayerPrefs.GetInt ("ShipParttier" + _ShipTier);
		_ShipMaxPart = _CostLevel * 10;
		_ShipLevelUpPrice = _CostLevel * 100;
	}

	private int GetShownLevel()
	{
		if (_ShipLevel < 1)
		{
			return 1;
		}

		return _ShipLevel;
	}
}
