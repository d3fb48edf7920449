using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a range of lines of a Dialogue on its panel ("Story Panel", "Tutorial Panel"), one line
/// at a time, and moves to the next line on each click of the panel. The panel is shown and hidden
/// through the CanvasGroup on this object; it stays active so GameObject.Find keeps finding it.
/// </summary>
public class DialogueManager : MonoBehaviour
{
    [Header("UI")]
    [SerializeField] private Text _CharacterNameText;
    [SerializeField] private Text _SentenceText;

    /// <summary>
    /// True from StartDialogue until the last line has been clicked away and the panel hidden.
    /// </summary>
    public bool _DialogueShowing;

    private Dialogue _CurrentDialogue;
    private int _CurrentLine;
    private int _LastLine;

    /// <summary>
    /// Plays the lines from firstLine to lastLine, both included. The speaker of line i is
    /// _CharacterName[_ChracterLine[i]].
    /// </summary>
    public void StartDialogue(Dialogue dialogue, int firstLine, int lastLine)
    {
        _CurrentDialogue = dialogue;
        _CurrentLine = firstLine;
        _LastLine = lastLine;
        _DialogueShowing = true;

        // The line is written before the panel shows, so the previous dialogue never flashes up.
        DisplaySentence();
        SetPanel(true);
    }

    /// <summary>
    /// The panel's Button calls this. After the last line the panel hides and the dialogue ends.
    /// A click while no dialogue is showing does nothing.
    /// </summary>
    public void DisplayNextSentence()
    {
        if (!_DialogueShowing)
        {
            return;
        }

        _CurrentLine++;
        if (_CurrentLine > _LastLine)
        {
            EndDialogue();
        }
        else
        {
            DisplaySentence();
        }
    }

    private void DisplaySentence()
    {
        _CharacterNameText.text = _CurrentDialogue._CharacterName[_CurrentDialogue._ChracterLine[_CurrentLine]];
        _SentenceText.text = _CurrentDialogue._Sentences[_CurrentLine];
    }

    private void EndDialogue()
    {
        SetPanel(false);
        _DialogueShowing = false;
    }

    private void SetPanel(bool on)
    {
        CanvasGroup _canvasGroup = GetComponent<CanvasGroup>();
        _canvasGroup.alpha = on ? 1 : 0;
        _canvasGroup.interactable = on;
        _canvasGroup.blocksRaycasts = on;
    }
}
