/*
 * Sets a panel's heading and body text, then runs the attached Fade's up-to-down fade for the
 * given duration.
 */
using UnityEngine;
using UnityEngine.UI;

public class AlertPanel : MonoBehaviour
{
    [SerializeField] private Text _HeadText;
    [SerializeField] private Text _DescriptionText;

    public void ShowAlertPanel(string head, string description, float duration)
    {
        _HeadText.text = head;
        _DescriptionText.text = description;
        GetComponent<Fade>().FadeMeUptoDown(duration);
    }
}
