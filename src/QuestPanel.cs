/*
 * Shows a sliding alert with a quest's sign and name when that quest advances. It uses the
 * QuestDatabase, Fade, CanvasGroup and AudioSource on the same object.
 */
using UnityEngine;
using UnityEngine.UI;

public class QuestPanel : MonoBehaviour {

    [Header("UI")]
    [SerializeField] private Image _QuestSignImage;
    [SerializeField] private Text _QuestName;

    [SerializeField] private AudioClip _QuestUpdateAudio;

    public void QuestUpdate(int questType)
    {
        // The alert only restarts when nearly hidden, so an alert already on screen is not
        // changed.
        if(GetComponent<CanvasGroup>().alpha <= 0.1f)
        {
            //Insert Quest Name Into label
            _QuestSignImage.sprite = GetComponent<QuestDatabase>()._QuestSign[questType];
            _QuestName.text = GetComponent<QuestDatabase>()._QuestName[questType];

            //Then slide the panel 
            GetComponent<Fade>().FadeMeUptoDown(1f);
            GetComponent<AudioSource>().PlayOneShot(_QuestUpdateAudio);
        }
    }
}
