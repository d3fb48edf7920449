/*
 * Shows the result of a ship level-up: the ship's name, level and stats, a parts counter that
 * counts down from the amount held before the upgrade to the tier's current amount, and a notice
 * for any ability tied to the new level. Awake reads its state from the Shipyard on the object
 * named Parent Ship. That Shipyard's _CurrentShip and _OldParts must therefore be set before this
 * panel is created. Awake fills the texts, starts the counter coroutine, then checks the ability
 * notice.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class ShipLevelUpPanel : MonoBehaviour 
{
	private Shipyard _ShipyardScript;
	private ShipData _ShipDatascript;

	[SerializeField] private Text _ShipName;
	[SerializeField] private Text _NewLevelText;
	[SerializeField] private Text _PartsText;
	[SerializeField] private Text _AttackPoint;
	[SerializeField] private Text _DefensePoint;
	[SerializeField] private Text _HealthPoint;

	[SerializeField] private GameObject _AbilityUnlockPanel;
	[SerializeField] private Text _AbilityUnlockText;
	[SerializeField] private Image _AbilityUnlockLight;
	[SerializeField] private Color _AbilityNormalTypeColor;
	[SerializeField] private Color _AbilityMysteryTypeColor;
	[SerializeField] private Color _AbilityLegendaryTypeColor;

	private int _OldPartsAmount;
	private int _NewPartsAmount;
	private bool _PartsAmountIsLerp;
	private int _CurrentPartShowing;

	void Awake()
	{
		_ShipyardScript = GameObject.Find ("Parent Ship").GetComponent<Shipyard> ();
		_ShipDatascript = _ShipyardScript._CurrentShip.GetComponent<ShipData>();
		_OldPartsAmount = _ShipyardScript._OldParts;
		// Parts are pooled per ship tier, so the target is what the tier has left after the
		// upgrade spent its parts.
		_NewPartsAmount = PlayerPrefs.GetInt ("ShipParttier" + _ShipDatascript._ShipTier);
		LoadShipStatus ();
		CheckAbilityUnlock ();
	}

	public void LoadShipStatus()
	{
		_ShipName.text = _ShipDatascript._ShipName;
		_NewLevelText.text = _ShipDatascript._ShipLevel.ToString ();
		// The counter starts at the pre-upgrade amount, and FixedUpdate then moves it toward
		// _NewPartsAmount.
		_PartsText.text = _OldPartsAmount.ToString ();
		_AttackPoint.text = _ShipDatascript._ShipAttack.ToString ();
		_DefensePoint.text = _ShipDatascript._ShipSpeed.ToString ();
		_HealthPoint.text = _ShipDatascript._ShipHealthPoint.ToString ();
		StartCoroutine (WaitForUpdateNewLevel());
	}

	public void FixedUpdate () 
	{
		// Runs only after the coroutine raises the flag and seeds the shown count. It stops once
		// the shown count equals the target, so the text settles on the new amount.
		if (_PartsAmountIsLerp == true && _CurrentPartShowing != _NewPartsAmount) 
		{
			// The count only falls (parts are spent), so Floor keeps it moving when a 5% step is
			// below 1. Example: from 10 toward 0, Lerp gives 9.5, shown as 9, and so on down to 0.
			_CurrentPartShowing = (int)Mathf.Floor(Mathf.Lerp (_CurrentPartShowing, _NewPartsAmount, 0.05f));
			_PartsText.text = _CurrentPartShowing.ToString ();
		}
	}

	IEnumerator WaitForUpdateNewLevel()
	{
		_PartsAmountIsLerp = true;
		_CurrentPartShowing = _OldPartsAmount;
		yield return new WaitForSeconds (1);
		_NewLevelText.text = _ShipDatascript._ShipLevel.ToString ();
		yield return new WaitForSeconds (0.3f);
	}

	private void CheckAbilityUnlock()
	{
		int _CurrentShipLevel = _ShipDatascript._ShipLevel;
		// A notice can appear only at levels that are multiples of 3, up to 50. The slot is level
		// / 5, so level 15 checks slot 3 and level 12 checks slot 2. At other levels the panel's
		// alpha is left unchanged.
		int _CheckAbilitySlot = _CurrentShipLevel / 5;
		if (_CurrentShipLevel % 3 == 0 && _CurrentShipLevel <= 50)
		{
			if (_ShipDatascript._AbilitySlot[_CheckAbilitySlot] != 0)
			{
				_AbilityUnlockPanel.GetComponent<CanvasGroup>().alpha = 1;
				// The description is looked up by the ability id stored in the slot, as
				// Shipyard.LoadAbility does.
				_AbilityUnlockText.text = Database.Instance._AbilityDescription[_ShipDatascript._AbilitySlot[_CheckAbilitySlot]];
				// Ids above 11 get the legendary color, 7 to 11 the mystery color, and lower ids
				// the normal color.
				if (_ShipDatascript._AbilitySlot[_CheckAbilitySlot] > 11)
				{
					_AbilityUnlockLight.color = _AbilityLegendaryTypeColor;
				}
				else if (_ShipDatascript._AbilitySlot[_CheckAbilitySlot] > 6)
				{
					_AbilityUnlockLight.color = _AbilityMysteryTypeColor;
				}
				else
				{
					_AbilityUnlockLight.color = _AbilityNormalTypeColor;
				}
			}

			else
			{
				_AbilityUnlockPanel.GetComponent<CanvasGroup>().alpha = 0;
			}
		}
	}

	/// <summary>
	/// Searches the object itself and all its descendants, inactive ones included, and returns the
	/// first with exactly this name, or null when none matches.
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
