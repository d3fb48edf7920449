/*
 * Fills the end-of-level result panel when it wakes. The score and the gold and diamonds collected
 * come from the GameController, while the gold and diamond totals are read from PlayerPrefs. A
 * coroutine then drives the LevelSystem on the level result panel: it prepares the old data at
 * once and half a second later shows the player level for the score. In the tutorial map only,
 * buttons are switched on or off by whether the EnemyManager reports the boss as called.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class ResultPanel : MonoBehaviour
{
	[Header("Script")]
	[SerializeField] private GameController _GameControllerScript;
	[SerializeField] private EnemyManager _EnemyManagerScript;
	[Header("Player Data")]
	[SerializeField] private Text _ScoreText;
	[SerializeField] private GameObject _LevelResultPanel;
	[SerializeField] private Text _LevelText;
	[SerializeField] private Text _CurrentEXP;
	[SerializeField] private Text _EXPCollected;
	[SerializeField] private Text _GoldText;
	[SerializeField] private Text _GoldCollected;
	[SerializeField] private Text _DiamondText;
	[SerializeField] private Text _DiamondCollected;
	[SerializeField] private Button _MainmenuButton;
	[SerializeField] private Button _RestartButton;
	[SerializeField] private Button _NextButton;
	[SerializeField] private Button _TreasureButton;
	[SerializeField] private AudioClip _StarUnlockedSound;

	// Use this for initialization
	void Awake ()
	{
		// Values are read once here, so the panel shows the score and amounts as they stand when
		// this object wakes; later changes are not reflected.
		ShowResultData ();
		UpdateButtonUI ();
	}

	public void ShowResultData ()
	{

		_ScoreText.text = _GameControllerScript._Score.ToString();//Current score

		_GoldText.text = PlayerPrefs.GetInt ("PlayerGold").ToString ();//Total gold
		// The plus prefix marks the amount as gained in this run, e.g. 25 collected shows "+25"
		// beside the total.
		_GoldCollected.text = "+" + _GameControllerScript._GoldCollected;//Collected gold

		_DiamondText.text = PlayerPrefs.GetInt ("PlayerDiamond").ToString ();//Total diamond
		_DiamondCollected.text = "+" + _GameControllerScript._DiamondCollected;//Collected diamond

		StartCoroutine (StartResultTimeline ());
	}

	public void PlayStarSound (int starNumber)
	{
		// Plays the star sound only for an unlocked star, e.g. with _StarUnlocked 2, calls for 1
		// and 2 play and 3 stays silent.
		if (starNumber <= _GameControllerScript._StarUnlocked) {
			GetComponent<AudioSource> ().PlayOneShot (_StarUnlockedSound);
		}
	}

	void UpdateButtonUI ()
	{
		// Only the tutorial map changes buttons; in any other scene each button keeps the
		// interactable state it already had.
		if (Application.loadedLevelName == "MapTutorial") {
			// Boss called leaves only the main menu button usable; otherwise only restart is
			// usable. Each button is null-checked, so a scene may omit any of them.
			if (_EnemyManagerScript._BossCalled) {
				if (_MainmenuButton != null) {
					_MainmenuButton.interactable = true;
				}
				if (_RestartButton != null) {
					_RestartButton.interactable = false;
				}
				if (_NextButton != null) {
					_NextButton.interactable = false;
				}
				if (_TreasureButton != null) {
					_TreasureButton.interactable = false;
				}
			} else {
				if (_MainmenuButton != null) {
					_MainmenuButton.interactable = false;
				}
				if (_RestartButton != null) {
					_RestartButton.interactable = true;
				}
				if (_NextButton != null) {
					_NextButton.interactable = false;
				}
				if (_TreasureButton != null) {
					_TreasureButton.interactable = false;
				}
			}
		}
	}

	IEnumerator StartResultTimeline ()
	{
		_LevelResultPanel.GetComponent<LevelSystem> ().PrepareOldData ();
		// PrepareOldData must run first; the level display starts only after this half-second
		// delay, with the current score.
		yield return new WaitForSeconds (0.5f);
		_LevelResultPanel.GetComponent<LevelSystem> ().StartShowPlayerLevel (_GameControllerScript._Score);
	}
}
