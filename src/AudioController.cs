/*
 * Keeps two persisted toggles, overall sound and background music, in PlayerPrefs and shows each
 * on a button sprite and a status label. Awake reads both keys and writes 1 (on) for any key that
 * is missing. Sound state sets AudioListener.volume directly, while music state goes to a
 * BGMSource that rereads the same key. Each click flips the flag, saves it, then redraws the UI.
 */
using UnityEngine;
using UnityEngine.UI;

public class AudioController : MonoBehaviour {

    [SerializeField] private GameObject _SoundSwitchButton;
    [SerializeField] private GameObject _BGMSwitchButton;
    [SerializeField] private Text _SoundStatusText;
    [SerializeField] private Text _BGMStatusText;
    [SerializeField] private Sprite _MuteSign;
    [SerializeField] private Sprite _UnmuteSign;

    [SerializeField] private BGMSource _BGMSourceScipt;

    /// <summary>
    /// True when all audio is muted, which is stored as AudioMute 0; a stored 1 means sound on.
    /// </summary>
    bool _SoundOff;
    bool _BGMOff;

    void Awake()
    {
        CheckSoundStatus();
        CheckBGMStatus();
    }

    void CheckSoundStatus()
    {
        if (PlayerPrefs.HasKey("AudioMute"))
        {
            // A stored 1 means sound on, and any other value means off.
            if (PlayerPrefs.GetInt("AudioMute") == 1)
            {
                _SoundOff = false;
            }
            else
            {
                _SoundOff = true;
            }
        }
        else
        {
            PlayerPrefs.SetInt("AudioMute", 1);
            _SoundOff = false;
        }

        // Volume 0 silences every AudioSource through the listener; music muting is separate and
        // only affects BGMSource.
        AudioListener.volume = _SoundOff ? 0 : 1;
        UpdateSoundStatusUI();
    }

    void CheckBGMStatus()
    {
        if (PlayerPrefs.HasKey("BGM"))
        {
            if (PlayerPrefs.GetInt("BGM") == 1)
            {
                _BGMOff = false;
            }
            else
            {
                _BGMOff = true;
            }
        }
        else
        {
            PlayerPrefs.SetInt("BGM", 1);
            _BGMOff = false;
        }

        UpdateBGMStatusUI();
    }

    public void OnClickMuteSwitch()
    {
        if (_SoundOff)
            UnMuteSound();
        else
            MuteSound();

        UpdateSoundStatusUI();
    }

    public void OnClickMuteBGMSwitch()
    {
        if (_BGMOff)
            UnMuteBGM();
        else
            MuteBGM();

        UpdateBGMStatusUI();
    }

    void MuteSound()
    {
        _SoundOff = true;
        AudioListener.volume = 0;

        PlayerPrefs.SetInt("AudioMute", 0);
    }

    void UnMuteSound()
    {
        _SoundOff = false;
        AudioListener.volume = 1;
        PlayerPrefs.SetInt("AudioMute", 1);
    }

    /// <summary>
    /// The key is written before UpdateBGMStatus because BGMSource.CheckBGMStatus reads BGM from
    /// PlayerPrefs, not from this flag.
    /// </summary>
    void MuteBGM()
    {
        _BGMOff = true;
        PlayerPrefs.SetInt("BGM", 0);
        UpdateBGMStatus();
    }

    void UnMuteBGM()
    {
        _BGMOff = false;
        PlayerPrefs.SetInt("BGM", 1);
        UpdateBGMStatus();
    }

    void UpdateSoundStatusUI()
    {
        if (_SoundOff)
        {
            _SoundSwitchButton.GetComponent<Image>().sprite = _MuteSign;
            _SoundStatusText.text = "SOUND OFF";
        }
        else
        {
            _SoundSwitchButton.GetComponent<Image>().sprite = _UnmuteSign;
            _SoundStatusText.text = "SOUND ON";
        }
    }

    void UpdateBGMStatusUI()
    {
        if (_BGMOff)
        {
            _BGMSwitchButton.GetComponent<Image>().sprite = _MuteSign;
            _BGMStatusText.text = "BGM OFF";
        }
        else
        {
            _BGMSwitchButton.GetComponent<Image>().sprite = _UnmuteSign;
            _BGMStatusText.text = "BGM ON";
        }
    }

    void UpdateBGMStatus()
    {
        // With no BGMSource assigned, only the pref and the UI change; the music picks up the
        // setting when a BGMSource next checks the key.
        if (_BGMSourceScipt != null)
        {
            _BGMSourceScipt.CheckBGMStatus();
        }
    }
}
