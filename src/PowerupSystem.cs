/*
 * Runs the pre-game power-up shop. Each slot is bought or refunded with gold, the choice is saved
 * in PlayerPrefs under "PowerupSelected" plus the slot number, and each button shows either its
 * price or "USE". Index 0 of every array is skipped, so slots run from 1. LoadPowerupSystem must
 * be called before any click, since it allocates the selection array and refunds any selection
 * still saved from a previous session.
 */
using UnityEngine;
using UnityEngine.UI;

public class PowerupSystem : MonoBehaviour {
    [Header("Powerup data")]
    [SerializeField] private PowerupData[] _PowerupData;
    [SerializeField] private AudioSource _AudioSource;

    [Header("UI")]
    [Header("Button")]
    [SerializeField] private Color _SelectedColor;
    [SerializeField] private Color _NonSelectedColor;
    [SerializeField] private Button[] _PowerupButton;
    [SerializeField] private Image[] _PowerupSignImage;
    [SerializeField] private Text[] _PowerupNameText;
    [SerializeField] private Text[] _PowerupPriceText;
    [SerializeField] private Image[] _PowerupPriceSign;
    [SerializeField] private AudioClip _PurchaseSFX;
    [SerializeField] private AudioClip _RefundSFX;
    
    private bool[] _PowerupSelected;

    /////////////////
    public void LoadPowerupSystem()
    {
        _PowerupSelected = new bool[_PowerupData.Length];

        LoadPowerupData();
        ResetSelectedPowerup();
    }

    private void ResetSelectedPowerup() {   // Reset and refund
        // Refunding gives the price back through PlayerData, so gold spent on a saved but unused
        // selection is returned.
        if (_PowerupData.Length > 1) {
            for (int i = 1; i < _PowerupData.Length; i++) {
                if (PlayerPrefs.GetInt("PowerupSelected" + i) == 1) {
                    PlayerPrefs.SetInt("PowerupSelected" + i, 0);
                    RefundPowerup(i);
                }
            }
        }
    }

    // General function -------------------------;

    public void OnClickPowerup(int slot) {
        // Clicking a selected slot refunds it, so each button toggles between bought and not
        // bought.
        if (!_PowerupSelected[slot]) {
            PurchasePowerup(slot);
        }
        else {
            RefundPowerup(slot);
        }
    }

    private void PurchasePowerup(int slot) {
        // Checks the gold stored in PlayerPrefs; with too little gold nothing changes, but the UI
        // is still redrawn.
        if (PlayerPrefs.GetInt("PlayerGold") >= _PowerupData[slot]._PowerupPrice) {
            PlayerData.Instance.DecreaseGold(_PowerupData[slot]._PowerupPrice);

            PlayerPrefs.SetInt("PowerupSelected" + slot, 1);
            _PowerupSelected[slot] = true;
            _AudioSource.PlayOneShot(_PurchaseSFX);
        }
        else {
            Debug.Log("Not enough gold");
        }

        UpdatePowerupUI();
    }

    private void RefundPowerup(int slot) {
        PlayerData.Instance.RecieveGold(_PowerupData[slot]._PowerupPrice);
        
        PlayerPrefs.SetInt("PowerupSelected" + slot, 0);
        _PowerupSelected[slot] = false;
        UpdatePowerupUI();
        _AudioSource.PlayOneShot(_RefundSFX);
    }

    private void UpdatePowerupUI() {
        if (_PowerupData.Length > 1) {
            for (int i = 1; i < _PowerupData.Length; i++) {
                if (_PowerupSelected[i]) {
                    UpdatePowerupButton(i, i, true);
                }
                else {
                    UpdatePowerupButton(i, i, false);
                }
            }
        }
    }

    ///////////////////

    private void LoadPowerupData() {
        if (_PowerupData.Length > 1)
        {
            // Runs over the button array but reads the data, image and text arrays at the same
            // index, so those must be at least as long.
            for (int i = 1; i < _PowerupButton.Length; i++)     // Skip the first powerup
            {
                _PowerupSignImage[i].sprite = _PowerupData[i]._PowerupSign;
                _PowerupNameText[i].text = _PowerupData[i]._PowerupName;
            }
        }                
        UpdatePowerupUI();
    }

    private void UpdatePowerupButton(int slot, int powerupType, bool selected) {
        // A selected slot shows "USE" and hides its price icon; otherwise the price and icon are
        // shown.
        if (selected) {
            _PowerupSignImage[slot].color = _SelectedColor;
            _PowerupPriceText[slot].text = "USE";
            _PowerupPriceSign[slot].enabled = false;
        }
        else {
            _PowerupSignImage[slot].color = _NonSelectedColor;
            _PowerupPriceText[slot].text = _PowerupData[powerupType]._PowerupPrice.ToString();
            _PowerupPriceSign[slot].enabled = true;
        }
    }
}
