/*
 * Fills the top bar with the player's name, level, gold and diamond counts from PlayerPrefs, and
 * sets the level bar from PlayerData experience. Its buttons forward to the UI component on the
 * Canvas object.
 */
using UnityEngine;
using UnityEngine.UI;

public class TopPanel : MonoBehaviour {

	[SerializeField]
	private Image _PlayerLevelBar;
	[SerializeField]
	private Text _PlayerName;
	[SerializeField]
	private Text _PlayerLevel;
	[SerializeField]
	private Text _PlayerGold;
	[SerializeField]
	private Text _PlayerDiamond;

	private float _CurrentEXPTemp;
	private float _CurrentMaxEXPTemp;

	private UI _UIScript;

	void Awake () {
		// Needs a GameObject named Canvas with a UI component, otherwise this lookup throws.
		_UIScript = GameObject.Find ("Canvas").GetComponent<UI> ();
	}

	public void UpdatePlayerInfoUI () {
		// Nothing is refreshed until a PlayerName has been saved.
		if(PlayerPrefs.HasKey("PlayerName")){
			_PlayerName.text = PlayerPrefs.GetString("PlayerName").ToUpper();
			_PlayerLevel.text = PlayerPrefs.GetInt ("PlayerLevel").ToString ();
			_PlayerGold.text = PlayerPrefs.GetInt ("PlayerGold").ToString();
			_PlayerDiamond.text = PlayerPrefs.GetInt ("PlayerDiamond").ToString();
			
			UpdateCurrentEXP ();
			// For example, 50 of 200 experience gives a fill of 0.25.
			_PlayerLevelBar.fillAmount = _CurrentEXPTemp / _CurrentMaxEXPTemp;
		}
	}

	void UpdateCurrentEXP () {
		_CurrentEXPTemp = PlayerData.Instance._PlayerCurrentExperience;
		_CurrentMaxEXPTemp = PlayerData.Instance._PlayerLevelUpExperience;
	}

	//-----Button-----//

	public void BackButtonOnClick () {
		_UIScript.BackButtonOnClick ();
	}

	public void SettingButtonOnClick () {
		_UIScript.ChangePanel ("Setting Panel");
	}
}
