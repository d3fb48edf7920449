/*
 * Keeps the graphics tier and the target framerate as PlayerPrefs values and reflects each on a
 * row of three buttons. Awake writes defaults for any missing key (tier 1, 45 fps). It then
 * applies the stored values through the same public methods the buttons call. As a result, the
 * button for the current choice is the one left non-interactable after every change.
 */
using UnityEngine;
using UnityEngine.UI;

public class GraphicSettingController : MonoBehaviour
{
    [Header("Graphic")]
    [SerializeField] private Button _GraphicButton1;
    [SerializeField] private Button _GraphicButton2;
    [SerializeField] private Button _GraphicButton3;

    [Header("Framerate")]
    [SerializeField] private Button _FramerateButton1;
    [SerializeField] private Button _FramerateButton2;
    [SerializeField] private Button _FramerateButton3;

    private void Awake() {
        SetDefaultSetting();
    }

    private void SetDefaultSetting() {
        // Graphic setting
        if (!PlayerPrefs.HasKey("GraphicSetting")) {
            PlayerPrefs.SetInt("GraphicSetting", 1);
        }
        ChangeGraphicSetting(PlayerPrefs.GetInt("GraphicSetting"));

        // Target framerate
        if (!PlayerPrefs.HasKey("TargetFramerate")) {
            PlayerPrefs.SetInt("TargetFramerate", 45);
        }
        ChangeTargetFramerate(PlayerPrefs.GetInt("TargetFramerate"));
    }

    /// <summary>
    /// The tier picks the shadow distance: tier 1 uses 0 and turns shadows off, tier 2 uses 300 and
    /// tier 3 uses 500. Any other value, such as 0 or 4, falls back to 300 and stores tier 2.
    /// </summary>
    public void ChangeGraphicSetting(int tier) {
        if (tier == 1) {
            QualitySettings.shadowDistance = 0f;
            PlayerPrefs.SetInt("GraphicSetting", 1);
        }
        else if (tier == 2) {
            QualitySettings.shadowDistance = 300f;
            PlayerPrefs.SetInt("GraphicSetting", 2);
        }
        else if (tier == 3) {
            QualitySettings.shadowDistance = 500f;
            PlayerPrefs.SetInt("GraphicSetting", 3);
        }
        else {
            QualitySettings.shadowDistance = 300f;
            PlayerPrefs.SetInt("GraphicSetting", 2);
        }
        UpdateGraphicButtonUI();
    }

    /// <summary>
    /// The button for the stored tier is made non-interactable so it reads as selected. An unknown
    /// stored value leaves all three enabled.
    /// </summary>
    private void UpdateGraphicButtonUI() {
        if (PlayerPrefs.GetInt("GraphicSetting") == 1) {
            _GraphicButton1.interactable = false;
            _GraphicButton2.interactable = true;
            _GraphicButton3.interactable = true;
        } else if (PlayerPrefs.GetInt("GraphicSetting") == 2) {
            _GraphicButton1.interactable = true;
            _GraphicButton2.interactable = false;
            _GraphicButton3.interactable = true;
        } else if (PlayerPrefs.GetInt("GraphicSetting") == 3) {
            _GraphicButton1.interactable = true;
            _GraphicButton2.interactable = true;
            _GraphicButton3.interactable = false;
        } else {
            _GraphicButton1.interactable = true;
            _GraphicButton2.interactable = true;
            _GraphicButton3.interactable = true;
        }
    }

    /// <summary>
    /// The value is stored exactly as given, with no clamping. The buttons map 30, 45 and 60 to the
    /// first, second and third; any other number enables all three.
    /// </summary>
    public void ChangeTargetFramerate(int framerate) {
        PlayerPrefs.SetInt("TargetFramerate", framerate);
        UpdateFramrateUI();
    }

    private void UpdateFramrateUI() {
        if (PlayerPrefs.GetInt("TargetFramerate") == 30) {
            _FramerateButton1.interactable = false;
            _FramerateButton2.interactable = true;
            _FramerateButton3.interactable = true;
        } else if (PlayerPrefs.GetInt("TargetFramerate") == 45) {
            _FramerateButton1.interactable = true;
            _FramerateButton2.interactable = false;
            _FramerateButton3.interactable = true;
        } else if (PlayerPrefs.GetInt("TargetFramerate") == 60) {
            _FramerateButton1.interactable = true;
            _FramerateButton2.interactable = true;
            _FramerateButton3.interactable = false;
        } else  {
            _FramerateButton1.interactable = true;
            _FramerateButton2.interactable = true;
            _FramerateButton3.interactable = true;
        }
    }
}
