/*
 * Runs a 30-day login reward calendar kept in three saved values: the day on offer, the count of
 * days claimed, and the time of the last claim. Awake moves the offer forward if a calendar day
 * has passed since that claim, finds the day buttons, seeds the counters on first run, paints each
 * button's state and builds each day's reward. OnRecieveReward records a claim, grants that day's
 * item and repaints.
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public class DailyLogin : MonoBehaviour {
	[SerializeField]
	private Sprite[] _ItemSprite;
	[SerializeField]
	private Color _ReceivedSignActiveColor;
	[SerializeField]
	private Color _ReceivedSignInactiveColor;
	/// <summary>
	/// Indexed by day 1–30, so slot 0 is unused and the length is 31. The two reward arrays below
	/// use the same layout.
	/// </summary>
	private GameObject[] _DailyButton = new GameObject[31];
	private int[] _DateRewardType = new int[31];
	private int[] _DateRewardAmount = new int[31];
	public bool _DailyRewardAvailable;

	/// <summary>
	/// UpdateUI and LoadRewardData need the buttons that AssignUI finds. On a first run
	/// CheckDifferenceDate has just stored the current time, so the gap is zero and nothing
	/// advances before the counters are seeded.
	/// </summary>
	void Awake () {
		CheckDifferenceDate();
		AssignUI();
		CheckRecievedReward();
		UpdateUI();
		LoadRewardData();				
	}
			
	private void CheckRecievedReward() {
		if(!PlayerPrefs.HasKey("RecievedDate")) {
			PlayerData.Instance.SaveInt("CurrentRewardDate", 01);
			PlayerData.Instance.SaveInt("RecievedDate", 00);
		}
	}
		
	/// <summary>
	/// UpdateUI comes last so it sees the raised claim count and locks this day's button.
	/// </summary>
	public void OnRecieveReward(int date) {
		SaveRecievedReward();
		GetReward(date);
		UpdateUI();
	}
		
	void GetReward(int date) {
		ShowRewardPanelAndSave(date);
	}
		
	void TestReducePlayDate() {
		DateTime PreviousPlayDate = DateTime.Now.AddDays(-1);
		PlayerData.Instance.SaveString("PlayDate", 
									   Convert.ToString(PreviousPlayDate, CultureInfo.InvariantCulture));
	}
		
	/// <summary>
	/// Moves the offer forward by at most one day per run, and only once the current offer has been
	/// claimed. Example: offer 3, claimed 3, checked a day later, gives offer 4. An unclaimed offer
	/// stays put however long the player is away.
	/// </summary>
	void CheckDifferenceDate() {
		if(!PlayerPrefs.HasKey("PlayDate") || 
			PlayerPrefs.GetString("PlayDate") == string.Empty || 
			PlayerPrefs.GetString("PlayDate") == null) {

			PlayerData.Instance.SaveString("PlayDate", 
										   Convert.ToString(DateTime.Now, CultureInfo.InvariantCulture));

		}

		string SavedPlayDate = PlayerPrefs.GetString("PlayDate");
		DateTime PlayDate = Convert.ToDateTime(SavedPlayDate, CultureInfo.InvariantCulture);
		DateTime CurrentDate = DateTime.Now;

		// Counts whole calendar days and ignores the time of day, so 23:50 to 00:10 the next day
		// counts as 1. Abs makes a clock moved backward count too.
		int DateDifference = Mathf.Abs((CurrentDate.Date - PlayDate.Date).Days);

		if(DateDifference >= 1) {
			if(PlayerPrefs.GetInt("CurrentRewardDate") == PlayerPrefs.GetInt("RecievedDate")) {
				// After day 30 is claimed the calendar restarts at day 1.
				if(PlayerPrefs.GetInt("RecievedDate") < 30) {									
					PlayerData.Instance.SaveInt("CurrentRewardDate", 
												PlayerPrefs.GetInt("CurrentRewardDate") + 1);	
				} else {
					ResetDailySystem();
				}

				Debug.Log("PlayDate: " + PlayerPrefs.GetString("PlayDate"));
				Debug.Log("CurrentRewardDate: " + PlayerPrefs.GetInt("CurrentRewardDate"));
				Debug.Log("RecievedDate: " + PlayerPrefs.GetInt("RecievedDate"));
			} 
		}
	}
		
	/// <summary>
	/// The day gap in CheckDifferenceDate is measured from this stamp, so it always counts from the
	/// latest claim.
	/// </summary>
	void SaveRecievedReward() {
		PlayerData.Instance.SaveString("PlayDate", 
									   Convert.ToString(DateTime.Now, CultureInfo.InvariantCulture));
		
		if(PlayerPrefs.GetInt("RecievedDate") < 30) {			 
			PlayerData.Instance.SaveInt("RecievedDate", 
										PlayerPrefs.GetInt("RecievedDate") + 1);
		} else {
			PlayerData.Instance.SaveInt("RecievedDate", 
										00);
		}
	}
		
	void ResetDailySystem() {		
		PlayerData.Instance.SaveInt("CurrentRewardDate", 01);
		PlayerData.Instance.SaveInt("RecievedDate", 00);
	}
		
	/// <summary>
	/// Example: claimed 3, offer 4 gives days 1–3 locked with the active sign colour, day 4
	/// clickable and the rest locked. When the offer equals the claim count, no day is clickable
	/// and false is sent to the notice sign.
	/// </summary>
	void UpdateUI() {
		int CurrentRewardDate = PlayerPrefs.GetInt("CurrentRewardDate");
		int RecievedDate = PlayerPrefs.GetInt("RecievedDate");

		_DailyRewardAvailable = false;
		
		for(int i = 1; i <= 30; i++) {
			getChildGameObject(_DailyButton[i], "Daily Day Text")
				.GetComponent<Text>().text = "DAY " + i;

			if(i <= RecievedDate) {
				_DailyButton[i].GetComponent<Button>().interactable = false;
				getChildGameObject(_DailyButton[i], "Daily Received Sign")
					.GetComponent<Image>().color = _ReceivedSignActiveColor;
			} else if(i == CurrentRewardDate) {
				_DailyButton[i].GetComponent<Button>().interactable = true;
				getChildGameObject(_DailyButton[i], "Daily Received Sign")
					.GetComponent<Image>().color = _ReceivedSignInactiveColor;

				_DailyRewardAvailable = true;
			} else {
				_DailyButton[i].GetComponent<Button>().interactable = false;
				getChildGameObject(_DailyButton[i], "Daily Received Sign")
					.GetComponent<Image>().color = _ReceivedSignInactiveColor;
			}
		}
		
		if(_DailyRewardAvailable == true) {
			GameObject.Find("Canvas").GetComponent<NoticeSignManager>()
				.UpdateNoticeSignDailyLogin(true);
		} else {
			GameObject.Find("Canvas").GetComponent<NoticeSignManager>()
				.UpdateNoticeSignDailyLogin(false);
		}

	}
		
	/// <summary>
	/// The multiplier rises with each 7-day block, and days 29–30 use 5. The remainder i % 7 picks
	/// the reward. Example: day 9 has remainder 2 in week 2, giving type 1 and amount 40. Day 28
	/// has remainder 0 in week 4, giving type 9. Types go no higher than 9, so _ItemSprite needs at
	/// least ten entries.
	/// </summary>
	void LoadRewardData() {
		int WeekMultiplier = 1;
		
		for(int i = 1; i <= 30; i++) {
			if(i <= 7) {
				WeekMultiplier = 1;
			} else if(i <= 14) {
				WeekMultiplier = 2;
			} else if(i <= 21) {
				WeekMultiplier = 3;
			} else if(i <= 28) {
				WeekMultiplier = 4;
			} else {
				WeekMultiplier = 5;
			}

			if(i % 7 == 1) {
				_DateRewardType[i] = 00;
				_DateRewardAmount[i] = 1500 * WeekMultiplier;
			} else if(i % 7 == 2) {
				_DateRewardType[i] = 01;
				_DateRewardAmount[i] = 20 * WeekMultiplier;
			} else if(i % 7 == 3) {
				_DateRewardType[i] = 02;
				_DateRewardAmount[i] = 50 * WeekMultiplier;
			} else if(i % 7 == 4) {
				_DateRewardType[i] = 03;
				_DateRewardAmount[i] = 75 * WeekMultiplier;
			} else if(i % 7 == 5) {
				_DateRewardType[i] = 04;
				_DateRewardAmount[i] = 100 * WeekMultiplier;
			} else if(i % 7 == 6) {
				_DateRewardType[i] = 05 + WeekMultiplier - 1;
				_DateRewardAmount[i] = 1;
			} else {
				_DateRewardType[i] = 06 + WeekMultiplier - 1;
				_DateRewardAmount[i] = 1;
			}

			getChildGameObject(_DailyButton[i], "Daily Reward Image")
				.GetComponent<Image>().sprite = _ItemSprite[_DateRewardType[i]];
			
			getChildGameObject(_DailyButton[i], "Daily Reward Quantity Text")
				.GetComponent<Text>().text = "x" + _DateRewardAmount[i];

		}
	}
		
	/// <summary>
	/// GameObject.Find sees only active objects, so a button that is inactive at Awake leaves its
	/// slot null.
	/// </summary>
	void AssignUI() {
		for(int i = 1; i <= 30; i++) {
			_DailyButton[i] = GameObject.Find("Daily Login Reward Button (" + i + ")");
		}
	}
	
	/// <summary>
	/// Searches the whole subtree, including inactive objects and the root itself, and returns the
	/// first name match or null.
	/// </summary>
	public GameObject getChildGameObject(GameObject fromGameObject, 
	                                     string withName) {
		Transform[] ts = fromGameObject.transform.GetComponentsInChildren<Transform>(true);

		foreach (Transform t in ts) 
			if (t.gameObject.name == withName) 
				return t.gameObject;

		return null;
	}

	/// <summary>
	/// The reward type also indexes Database's PlayerPrefs keys, so both tables must share one item
	/// order.
	/// </summary>
	void ShowRewardPanelAndSave(int date) {
		PlayerData.Instance.ReceiveItem(
			Database.Instance._ItemPlayerPrefsName[_DateRewardType[date]], 
			 _DateRewardAmount[date]);

		//reward panel
		RewardManager.Instance._ItemType[1] = _DateRewardType[date];
		RewardManager.Instance._ItemAmount[1] = _DateRewardAmount[date];
		RewardManager.Instance.CallItemPackReceive(1);	
	}
}
