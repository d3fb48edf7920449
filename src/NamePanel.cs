/*
 * Asks for a captain name when none is saved. Awake fades the panel in and, if a Tutorial Panel
 * exists, moves the tutorial on. Confirming checks the text, saves it as PlayerName, fades out,
 * refreshes the top panel and moves the tutorial on again.
 */
using UnityEngine;
using UnityEngine.UI;

public class NamePanel : MonoBehaviour
{
    [SerializeField] private Text _CaptainNameInputText, _GuideText;
    [SerializeField] private Button _ConfirmButton;

    public void Awake()
    {
        CheckFirstTime();
    }
    private void CheckFirstTime()
    {
        // An empty saved value counts as no name, so it brings the panel back too.
        if (!PlayerPrefs.HasKey("PlayerName") || PlayerPrefs.GetString("PlayerName") == string.Empty)
        {
            GetComponent<Fade>().FadeMeUp();
            if (GameObject.Find("Tutorial Panel"))
            {
                GameObject.Find("Tutorial Panel").GetComponent<Tutorial>().TutorialAfterDefeatedByCaptainRed();
            }
        }
    }
    public void OnConfirm()
    {
        if (CheckInputText(_CaptainNameInputText.text))
        {
            PlayerData.Instance.SaveString("PlayerName", _CaptainNameInputText.text);
            GetComponent<Fade>().FadeMeDown();
            // Needs an object named Top Panel that has a TopPanel component.
            GameObject.Find("Top Panel").GetComponent<TopPanel>().UpdatePlayerInfoUI();
            if (GameObject.Find("Tutorial Panel"))
            {
                GameObject.Find("Tutorial Panel").GetComponent<Tutorial>().TutorialAfterName();
            }
        }
    }

    private bool CheckInputText(string text)
    {
        // Rules are checked in order, and only the first failure is shown in _GuideText. "Ab1"
        // passes; "ab" fails on length; "ab c" fails on the space.
        if (text.Length < 3)
        {
            _GuideText.text = "Captain name must contains at least 3 characters";
            return false;
        }
        foreach (char letter in text)
        {
            if ((letter < 'a' || letter > 'z') && (letter < 'A' || letter > 'Z') && (letter < '0' || letter > '9'))
            {
                _GuideText.text = "Captain name must contains only a-z / A-Z / 0-9";
                return false;
            }
        }
        return true;
    }
}
