/*
 * Keeps a limited count of plays in PlayerPrefs under configurable keys, next to a maximum, and
 * shows them as "current/max" text and a progress bar. StartEntrySystem must run first. It creates
 * both keys with 3 if they are absent, refills the count to the maximum when the calendar date has
 * changed since the last stored date, and then loads both values into the cached floats.
 * StartButtonOnClick spends one play, and RefillEntry restores the count to the maximum. The
 * entry-changing methods end in UpdateEntryInfo, which rereads PlayerPrefs, and FixedUpdate eases
 * the bar toward current/max.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Globalization;
using UnityStandardAssets.Utility;

public class EntrySystem : MonoBehaviour
{
    [Header("Saving")]
    [SerializeField] private string _CurrentEntryKeyName;
    [SerializeField] private string _MaxEntryKeyName;
    [Header("Date Time Reset")]
    [SerializeField] private string _LastActiveDateTimeKeyName;
    [SerializeField] private int _DayToReset;
    [Header("UI")]
    [SerializeField] private Text _EntryText;
    [SerializeField] private Button _StartButton;
    [SerializeField] private GameObject _RefillEntryPanel;
    [SerializeField] private Image _EntryProgressBar;

    /// <summary>
    /// Stored as floats so that current/max is a fractional division. Both are 0 until
    /// UpdateEntryInfo first runs, which makes the ratio NaN.
    /// </summary>
    private float _CurrentEntry;
    private float _MaxEntry;

    

    #region Default


    /// <summary>
    /// CheckFirstTime must come before CheckResetDate, because ResetEntry copies the stored
    /// maximum. UpdateEntryInfo comes last so the caches and text show any reset.
    /// </summary>
    public void StartEntrySystem()
    {
        CheckFirstTime();
        CheckResetDate();

        UpdateEntryInfo();
    }

    private void FixedUpdate()
    {
        UpdateEntryProgressBar();
    }

    /// <summary>
    /// Inside FixedUpdate, Time.deltaTime is the fixed step, so each call covers that fraction of
    /// the remaining gap. For example, at 0.02 s moving from 0 toward 0.6, the first step gives
    /// 0.012. A ratio above 1, reachable through AddEntry, leaves the bar where it is.
    /// </summary>
    private void UpdateEntryProgressBar()
    {
        if(_EntryProgressBar.fillAmount != (_CurrentEntry / _MaxEntry))
            if((_CurrentEntry/_MaxEntry) <= 1f)
                _EntryProgressBar.fillAmount = Mathf.Lerp(_EntryProgressBar.fillAmount, _CurrentEntry / _MaxEntry, Time.deltaTime * 1f);
    }

    /*
     * Free for test
     * 
     * Max Entry = 5
     * Current Entry = 5
    */
    void FreeForTest()
    {
        // The maximum is written first so the read on the next line returns 5.
        PlayerPrefs.SetInt(_MaxEntryKeyName, 5);
        PlayerPrefs.SetInt(_CurrentEntryKeyName, PlayerPrefs.GetInt(_MaxEntryKeyName));
    }

    /*
     * Check first entry
     * 
     * Max Entry = 3
     * Current Entry = 3
    */
    void CheckFirstTime()
    {
        // Only missing keys are seeded, so saved values survive later launches.
        if (!PlayerPrefs.HasKey(_MaxEntryKeyName))
            PlayerPrefs.SetInt(_MaxEntryKeyName, 3);

        if (!PlayerPrefs.HasKey(_CurrentEntryKeyName))
            PlayerPrefs.SetInt(_CurrentEntryKeyName, 3);
    }

    #endregion



    #region Entry Controller


    /// <summary>
    /// Checks the saved count rather than the cached float. With 1 saved, it returns true and
    /// leaves 0, and the next call returns false. The button is disabled here and is not re-enabled
    /// by this method.
    /// </summary>
    public bool StartButtonOnClick()
    {
        if (PlayerPrefs.GetInt(_CurrentEntryKeyName) > 0)
        {
            _StartButton.interactable = false;
            
            ReduceEntry(1);
            
            return true;
        }
        else
        {
            return false;
        }
    }

    public void RefillEntry()
    {
        // A maximum of 0 or below is treated as unset and is first replaced with 3.
        if (PlayerPrefs.GetInt(_MaxEntryKeyName) > 0)
            PlayerPrefs.SetInt(_CurrentEntryKeyName, PlayerPrefs.GetInt(_MaxEntryKeyName));
        else
        {
            PlayerPrefs.SetInt(_MaxEntryKeyName, 3);
            PlayerPrefs.SetInt(_CurrentEntryKeyName, PlayerPrefs.GetInt(_MaxEntryKeyName));
        }

        UpdateEntryInfo();
        
        CloseRefillEntryPanel();
    }

    /// <summary>
    /// No clamping, so the count can rise past the maximum.
    /// </summary>
    private void AddEntry(int amount)
    {
        PlayerPrefs.SetInt(_CurrentEntryKeyName, PlayerPrefs.GetInt(_CurrentEntryKeyName) + amount);
        UpdateEntryInfo();
    }

    private void AddMaxEntry(int amount)
    {
        PlayerPrefs.SetInt(_MaxEntryKeyName, PlayerPrefs.GetInt(_MaxEntryKeyName) + amount);
        UpdateEntryInfo();
    }

    /// <summary>
    /// Can go below zero if called without the positive check that StartButtonOnClick performs.
    /// </summary>
    private void ReduceEntry(int amount)
    {
        PlayerPrefs.SetInt(_CurrentEntryKeyName, PlayerPrefs.GetInt(_CurrentEntryKeyName) - amount);
        UpdateEntryInfo();
    }

    private void ResetEntry()
    {
        PlayerPrefs.SetInt(_CurrentEntryKeyName, PlayerPrefs.GetInt(_MaxEntryKeyName));
        UpdateEntryInfo();
    }

    #endregion



    #region UI Controller

    private void UpdateEntryInfo()
    {
        // PlayerPrefs.GetInt returns 0 for a missing key.
        _CurrentEntry = PlayerPrefs.GetInt(_CurrentEntryKeyName);
        _MaxEntry = PlayerPrefs.GetInt(_MaxEntryKeyName);

        UpdateEntryText();

        Debug.Log("CurrentEntry " + _CurrentEntry);
        Debug.Log("MaxEntry " + _MaxEntry);
        Debug.Log("Entry FA " + _CurrentEntry/_MaxEntry);
    }

    private void UpdateEntryText()
    {
        _EntryText.text = _CurrentEntry + "/" + _MaxEntry;
    }

    /// <summary>
    /// The button is enabled only while the cached count is above zero.
    /// </summary>
    private void UpdateStartButton()
    {
        if (_CurrentEntry > 0f)
            _StartButton.interactable = true;
        else
            _StartButton.interactable = false;
    }

    private void CheckResetDate()
    {
        // A true result means at least one calendar day has passed, and the count is then refilled
        // to the maximum.
        if (CheckDifferenceDate())
        {
            ResetEntry();
        }
    }

    public void ShowRefillEntryPanel()
    {
        // Requires an Animation component on the panel that holds clips named "PanelOn" and
        // "PanelOff".
        _RefillEntryPanel.GetComponent<Animation>().Play("PanelOn");
    }

    public void CloseRefillEntryPanel()
    {
        _RefillEntryPanel.GetComponent<Animation>().Play("PanelOff");
    }

    #endregion



    #region Check Date

    
    /*
     * 1. ตรวจว่ามี Key หรือยัง???
     * 
     * DateTime last open = now date;
     *
     * 2. เช็ค 1 อันล่าสุ-1 อันนี้เวลาที่ต่างเท่าไหร่???
     * 
     * Save Last date to save now date;
     *     
    */
    private bool CheckDifferenceDate()
    {
        // 1
        if (!PlayerPrefs.HasKey(_LastActiveDateTimeKeyName) ||
            PlayerPrefs.GetString(_LastActiveDateTimeKeyName) == string.Empty ||
            PlayerPrefs.GetString(_LastActiveDateTimeKeyName) == null)
        {
            // On first use it stores the current time, so the difference below is 0 and no reset
            // happens. Invariant culture keeps the stored text parseable by the invariant-culture
            // conversion that follows.
            PlayerData.Instance.SaveString(_LastActiveDateTimeKeyName, Convert.ToString(DateTime.Now, CultureInfo.InvariantCulture));
        }

        // Last date open
        string _lastDateOpen = PlayerPrefs.GetString(_LastActiveDateTimeKeyName);

        // equal Last date open value
        DateTime _oDate = Convert.ToDateTime(_lastDateOpen, CultureInfo.InvariantCulture);

        // Now date
        DateTime _now = DateTime.Now;

        // how much day we missing :(
        int _timeInt = Mathf.Abs((_now.Date - _oDate.Date).Days);

        // The difference compares dates only, ignoring the time of day. For example, 23:50
        // followed by 00:10 the next day gives 1, which causes a reset. Abs also counts a clock
        // moved backwards. Saving now means the next call measures from this call.
        PlayerData.Instance.SaveString(_LastActiveDateTimeKeyName, Convert.ToString(DateTime.Now, CultureInfo.InvariantCulture));

        // x where we away
        if (_timeInt >= 1)        
            return true;
        else
            return false;
    }

    #endregion
}
