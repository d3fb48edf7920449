/*
 * Animates a level text, an experience bar and EXP text after the player gains EXP, and shows a
 * level-up panel. PrepareOldData must run first to load the starting values from PlayerData and
 * start the bar's lerp. StartShowPlayerLevel passes EXP to ExperienceIncrease, which either fills
 * the bar to the cap and keeps the overflow, or adds the EXP and reloads from PlayerData. When a
 * pending level-up bar is nearly full, FixedUpdate empties it, shows the panel, reloads level and
 * EXP, then feeds the overflow back in.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LevelSystem : MonoBehaviour
{
    [SerializeField] private Text _LevelText;
    [SerializeField] private Image _PlayerExperienceBar;
    [SerializeField] private Text _RecievedExperienceText;
    [SerializeField] private Text _CurrentExperienceText;
    [SerializeField] private GameObject _LevelUpPanel;
    private GameObject _LevelUpPanelTemp;
    private GameObject _Player;
    private Player _PlayerScript;

    private int _LevelTemp;
    private float _CurrentEXPTemp, _CurrentMaxEXPTemp;
    private float _LeftEXPTemp;
    private bool _WaitLevelUp;
    private bool _StartLerp;
    private int _ChestNumber;

    private void Awake()
    {
        _Player = GameObject.Find("Player");
        _PlayerScript = _Player.GetComponent<Player>();
    }

    private void FixedUpdate()
    {
        if (_StartLerp)
        {
            // Each physics step moves the fill 20% of the remaining distance, e.g. from 0 toward
            // 1: 0.2, 0.36, 0.488.
            _PlayerExperienceBar.fillAmount = Mathf.Lerp(_PlayerExperienceBar.fillAmount, _CurrentEXPTemp / _CurrentMaxEXPTemp, 0.2f);
        }

        // Lerp only approaches its target, so 0.99 counts as full.
        if (_WaitLevelUp && _PlayerExperienceBar.fillAmount >= 0.99f)
        {
            _PlayerExperienceBar.fillAmount = 0;
            StartCoroutine(ShowLevelUpPanel());

            UpdatePlayerLevelText();
            UpdateCurrentEXP();
            ExperienceIncrease(_LeftEXPTemp);
        }
    }

    public void PrepareOldData()
    {
        UpdatePlayerLevelText();
        UpdateCurrentEXP();
        _StartLerp = true;
    }

    public void StartShowPlayerLevel(float EXP)
    {
        // On the tutorial map no EXP is shown or added.
        if (Application.loadedLevelName != "MapTutorial")
        {
            _RecievedExperienceText.text = "EXP + " + EXP;
            ExperienceIncrease(EXP);
        }
    }

    private void UpdatePlayerLevelText()
    {
        _LevelText.text = PlayerData.Instance._PlayerLevel.ToString();
    }

    private void UpdateCurrentEXP()
    {
        _CurrentEXPTemp = PlayerData.Instance._PlayerCurrentExperience;
        _CurrentMaxEXPTemp = PlayerData.Instance._PlayerLevelUpExperience;
        _CurrentExperienceText.text = _CurrentEXPTemp + "/" + _CurrentMaxEXPTemp;
    }

    public void ExperienceIncrease(float EXP)
    {
        if (EXP + _CurrentEXPTemp >= _CurrentMaxEXPTemp)
        {
            // Current 80, max 100, EXP 50: currentEXP is 20, 30 is kept as overflow, and the bar's
            // target becomes 100/100.
            float currentEXP = _CurrentMaxEXPTemp - _CurrentEXPTemp;
            _LeftEXPTemp = EXP - currentEXP;

            _CurrentEXPTemp += currentEXP;
            // The part up to the cap is rounded up before storing, e.g. 20.5 becomes 21.
            PlayerData.Instance.IncreasePlayerExperience(Mathf.CeilToInt(currentEXP));
            // The bar keeps the full target until FixedUpdate shows the level-up and reloads EXP.
            _WaitLevelUp = true;
        }
        else
        {
            _CurrentEXPTemp += _LeftEXPTemp;
            PlayerData.Instance.IncreasePlayerExperience(Mathf.CeilToInt(EXP));
            _WaitLevelUp = false;
            // Reloading from PlayerData replaces the local sum made above.
            UpdateCurrentEXP();
        }
    }

    IEnumerator ShowLevelUpPanel()
    {
        // While a panel from an earlier level-up is held, a new one opens no panel.
        if (!_LevelUpPanelTemp)
        {
            CanvasFadingControl("Result Panel", true);
            _LevelUpPanelTemp = Instantiate(_LevelUpPanel);
            yield return new WaitForSeconds(5f);
            // The reference is cleared after five seconds; the instance itself is not destroyed
            // here.
            _LevelUpPanelTemp = null;
            CanvasFadingControl("Result Panel", false);
        }
    }

    /// <summary>
    /// Does nothing when no object has that name; true fades the canvas down, false fades it back
    /// up.
    /// </summary>
    private void CanvasFadingControl(string canvasName, bool hide)
    {
        if (GameObject.Find(canvasName))
        {
            if (hide)
            {
                if (GameObject.Find(canvasName))
                {
                    GameObject.Find(canvasName).GetComponent<Fade>().FadeMeDown();
                }
            }
            else
            {
                GameObject.Find(canvasName).GetComponent<Fade>().FadeMeUp();
            }
        }
    }
}
