/*
 * Runs daily missions saved in PlayerPrefs. Each slot, from index 1 up to the panel count, has a
 * progress, a received flag and a mission type. These are saved under the key name followed by the
 * slot number and cached in parallel arrays. LoadMissionSystem must run before anything else: it
 * allocates the arrays, re-rolls every slot when the calendar day has changed, then loads the
 * saved values and redraws the panels. UpdateMissionProgress adds to a matching slot, and
 * ReceiveReward grants a reached slot's reward and marks it claimed.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;

public class MissionSystem : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; if several instances wake, the last one wins.
    /// </summary>
    public static MissionSystem Instance { get; set; }

    [Header("Mission data")]
    [SerializeField] private MissionData[] _MissionData;
    /// <summary>
    /// Types RandomMissionType will not draw. Entry 0 is not checked, matching the 1-based slots.
    /// </summary>
    [SerializeField] private int[] _MissionTypeExcluded;

    [Header("Saving")]
    [SerializeField] private string _MissionProgressKeyName;
    [SerializeField] private string _MissionReceivedKeyName;
    [SerializeField] private string _MissionTypeKeyName;
    /// <summary>
    /// Caches per slot, parallel to _MissionPanel and allocated only in LoadMissionSystem. The
    /// loops never fill or read index 0.
    /// </summary>
    private int[] _MissionProgress, _MissionReceived, _MissionType, _MissionTarget;

    [Header("Date Time Reset")]
    [SerializeField] private string _LastActiveDateTimeKeyName;
    [SerializeField] private int _DayToReset;

    [Header("UI")]
    [SerializeField] private MissionPanel[] _MissionPanel;

    [Header("SFX")]
    [SerializeField] private AudioSource _AudioSource;
    [SerializeField] private AudioClip _ReceiveRewardSFX;

    private void Awake()
    {
        SetInstance();
    }

    #region Mission
    public void SetInstance()
    {
        Instance = this;
    }

    /// <summary>
    /// ResetAllMission must come first: it draws the new types, whose targets are then written as
    /// progress, so every slot ends up ready to claim.
    /// </summary>
    public void CheatAllMission()
    {
        ResetAllMission();
        for (int i = 1; i < _MissionPanel.Length; i++)
        {
            PlayerPrefs.SetInt(_MissionProgressKeyName + i, _MissionData[_MissionType[i]]._MissionTarget);
            PlayerPrefs.SetInt(_MissionReceivedKeyName + i, 0);
        }
        LoadMissionData();
    }
    public void ResetMission()
    {
        ResetAllMission();
        LoadMissionData();
    }
    public void LoadMissionSystem()
    {
        _MissionProgress = new int[_MissionPanel.Length];
        _MissionReceived = new int[_MissionPanel.Length];
        _MissionType = new int[_MissionPanel.Length];
        _MissionTarget = new int[_MissionPanel.Length];

        if (CheckDifferenceDate())
        {
            ResetAllMission();
        }
        LoadMissionData();
    }
    /// <summary>
    /// Adds only to the first slot whose type matches and returns true; returns false when no slot
    /// has that type. Progress is not capped at the target. The cached arrays and the UI update
    /// only on the next load.
    /// </summary>
    public bool UpdateMissionProgress(int missionType, int amount)
    {
        for (int i = 1; i < _MissionPanel.Length; i++)
        {
            Debug.Log("Update Mission type:" + missionType + "Mission type" + _MissionType[i]);
            if (missionType == _MissionType[i])
            {
                Debug.Log("_MissionProgressKeyName: " + _MissionProgressKeyName + i + " , New quest progress" + PlayerPrefs.GetInt(_MissionProgressKeyName + missionType) + amount);
                PlayerPrefs.SetInt(_MissionProgressKeyName + i, PlayerPrefs.GetInt(_MissionProgressKeyName + i) + amount);
                return true;
            }
        }
        return false;
    }
    #endregion

    #region Button
    public void ReceiveReward(int number)
    {
        // Turned off first. LoadMissionData keeps it off afterwards because the received flag
        // becomes 1.
        _MissionPanel[number]._ReceiveButton.interactable = false;
        if (_ReceiveRewardSFX != null)
        {
            _AudioSource.PlayOneShot(_ReceiveRewardSFX);
        }
        ShowRewardPanelAndSave(_MissionData[_MissionType[number]]._RewardDatabaseType, _MissionData[_MissionType[number]]._RewardAmount);
        PlayerPrefs.SetInt(_MissionReceivedKeyName + number, 1);

        LoadMissionData();
    }
    #endregion

    #region Methods
    private void LoadMissionData()
    {
        if (_MissionPanel.Length > 1)
        {
            for (int i = 1; i < _MissionPanel.Length; i++)
            {
                CheckPlayerPrefsData(i);

                _MissionProgress[i] = PlayerPrefs.GetInt(_MissionProgressKeyName + i);
                _MissionReceived[i] = PlayerPrefs.GetInt(_MissionReceivedKeyName + i);
                _MissionType[i] = PlayerPrefs.GetInt(_MissionTypeKeyName + i);
            }
        }

        UpdateMissionUI();
    }
    private void CheckPlayerPrefsData(int number)
    {
        // A slot missing any one of its three keys is re-rolled as a whole, so a fresh install
        // starts with random types and zero progress.
        if (!PlayerPrefs.HasKey(_MissionProgressKeyName + number) || !PlayerPrefs.HasKey(_MissionReceivedKeyName + number) || !PlayerPrefs.HasKey(_MissionTypeKeyName + number))
        {
            ResetMission(number);
        }
    }
    private void ResetAllMission()
    {
        if (_MissionPanel.Length > 1)
        {
            for (int i = 1; i < _MissionPanel.Length; i++)
            {
                ResetMission(i);
            }
        }
    }

    private void ResetMission(int number)
    {
        PlayerPrefs.SetInt(_MissionProgressKeyName + number, 0);
        PlayerPrefs.SetInt(_MissionReceivedKeyName + number, 0);
        // RandomMissionType also writes the type into _MissionType, so slots rolled later in the
        // same reset avoid it.
        PlayerPrefs.SetInt(_MissionTypeKeyName + number, RandomMissionType(number));
    }
    /// <summary>
    /// Draws types 1 to _MissionData.Length - 1, since int Random.Range excludes its maximum. It
    /// tries up to 100 times for a type that is not excluded and not already in _MissionType. That
    /// check includes this slot's own previous type and the old types of slots not yet re-rolled.
    /// If all 100 tries fail, the last draw is kept.
    /// </summary>
    private int RandomMissionType(int number)
    {
        int randomNumber = 0;
        bool checkRepeatingType, checkExcludedType;
        for (int i = 0; i < 100; i++)
        {
            randomNumber = Random.Range(1, _MissionData.Length);
            checkRepeatingType = false;
            checkExcludedType = false;

            for (int j = 1; j < _MissionTypeExcluded.Length; j++)
            {
                if (randomNumber == _MissionTypeExcluded[j])
                {
                    checkExcludedType = true;
                }
            }
            for (int k = 1; k < _MissionType.Length; k++)
            {
                if (randomNumber == _MissionType[k])
                {
                    checkRepeatingType = true;
                }
            }

            if (!checkRepeatingType && !checkExcludedType)
            {
                break;
            }

        }
        _MissionType[number] = randomNumber;
        return randomNumber;
    }

    private void UpdateMissionUI()
    {
        if (_MissionPanel.Length > 1)
        {
            for (int i = 1; i < _MissionPanel.Length; i++)
            {
                int missionTypeTemp = _MissionType[i];
                _MissionPanel[i]._MissionSign.sprite = _MissionData[missionTypeTemp]._MissionSign;
                _MissionPanel[i]._MissionBackgroundSign.color = _MissionData[missionTypeTemp]._MissionSignColor;
                _MissionPanel[i]._MissionNameText.text = _MissionData[missionTypeTemp]._MissionName;
                _MissionPanel[i]._MissionDescriptionText.text = _MissionData[missionTypeTemp]._MissionDescription;
                _MissionPanel[i]._RewardSign.sprite = _MissionData[missionTypeTemp]._RewardSprite;
                _MissionPanel[i]._RewardAmountText.text = "x" + _MissionData[missionTypeTemp]._RewardAmount.ToString();

                float missionProgress = _MissionProgress[i];
                float missionTarget = _MissionData[missionTypeTemp]._MissionTarget;
                // Float division gives the fill: progress 3 of target 10 fills 0.3.
                _MissionPanel[i]._MissionProgressBar.fillAmount = (missionProgress / missionTarget);

                // Three states. Claimed: shows COMPLETED with the button off. Reached but
                // unclaimed: shows the count and enables the button. Otherwise: shows the count
                // and keeps the button off.
                if (_MissionProgress[i] >= _MissionData[missionTypeTemp]._MissionTarget && _MissionReceived[i] == 1)
                {
                    _MissionPanel[i]._MissionProgressText.text = "COMPLETED";
                    _MissionPanel[i]._ReceiveButton.interactable = false;
                    _MissionPanel[i]._ReceiveText.text = "RECEIVE";
                }
                else if (_MissionProgress[i] >= _MissionData[missionTypeTemp]._MissionTarget && _MissionReceived[i] == 0)
                {
                    _MissionPanel[i]._MissionProgressText.text = _MissionProgress[i] + "/" + _MissionData[missionTypeTemp]._MissionTarget;
                    _MissionPanel[i]._ReceiveButton.interactable = true;
                    _MissionPanel[i]._ReceiveText.text = "RECEIVE";
                }
                else
                {
                    _MissionPanel[i]._MissionProgressText.text = _MissionProgress[i] + "/" + _MissionData[missionTypeTemp]._MissionTarget;
                    _MissionPanel[i]._ReceiveButton.interactable = false;
                    _MissionPanel[i]._ReceiveText.text = "RECEIVE";
                }
            }
        }

    }

    /// <summary>
    /// Adds the item under the database's PlayerPrefs name for this reward type. It then fills slot
    /// 1 of RewardManager's type and amount arrays and asks it to show pack 1.
    /// </summary>
    private void ShowRewardPanelAndSave(int rewardType, int amount)
    {
        PlayerData.Instance.ReceiveItem(Database.Instance._ItemPlayerPrefsName[rewardType], amount);
        RewardManager.Instance._ItemType[1] = rewardType;
        RewardManager.Instance._ItemAmount[1] = amount;
        RewardManager.Instance.CallItemPackReceive(1);
    }

    /// <summary>
    /// Compares calendar dates and always saves the current time, so any other date counts as a
    /// new day.
    /// </summary>
    private bool CheckDifferenceDate()
    {
        // When the stamp is missing or empty it is seeded with now, so the first check compares
        // today with today and returns false.
        if (!PlayerPrefs.HasKey(_LastActiveDateTimeKeyName) || PlayerPrefs.GetString(_LastActiveDateTimeKeyName) == string.Empty || PlayerPrefs.GetString(_LastActiveDateTimeKeyName) == null)
        {
            PlayerData.Instance.SaveString(_LastActiveDateTimeKeyName, System.Convert.ToString(System.DateTime.Now, System.Globalization.CultureInfo.InvariantCulture));
        }

        string lastActiveDateTime = PlayerPrefs.GetString(_LastActiveDateTimeKeyName);
        // Saving and parsing both use the invariant culture, so the stamp reads back the same on
        // any device locale.
        System.DateTime lastDateTimeConvert = System.Convert.ToDateTime(lastActiveDateTime, System.Globalization.CultureInfo.InvariantCulture);
        System.DateTime nowDateTimeConvert = System.DateTime.Now;
        // Only calendar dates count. 23:59 one day to 00:01 the next is 1 day and triggers a
        // reset; 00:01 to 23:59 on the same day is 0.
        int differenceDate = Mathf.Abs((nowDateTimeConvert.Date - lastDateTimeConvert.Date).Days);
        // Saved on every call, so the next check measures from this one.
        PlayerData.Instance.SaveString(_LastActiveDateTimeKeyName, System.Convert.ToString(System.DateTime.Now, System.Globalization.CultureInfo.InvariantCulture));
        if (differenceDate >= 1)
        {
            return true;
        }
        return false;
    }
    #endregion
}
