/*
 * Toggles the alpha of the CanvasGroup on each listed object between 0 and 1, flipping on every
 * SwitchCanvasAlpha call.
 */
using UnityEngine;

public class HideCanvasController : MonoBehaviour
{
    [SerializeField] private GameObject[] _CanvasToHide;
    
    /// <summary>
    /// Starts true, so the first call hides.
    /// </summary>
    private bool _ShowCanvas = true;

    public void SwitchCanvasAlpha() {
        if (_ShowCanvas) {
            HideAllCanvas();
        } else  {
            ShowAllCanvas();
        }
    }

    private void HideAllCanvas() {
        if (_CanvasToHide.Length >= 1)
        {
            for (int i = 0; i < _CanvasToHide.Length; i++)
            {
                // Null entries and objects without a CanvasGroup are skipped. Only alpha changes,
                // so hidden panels keep their raycast and interaction settings.
                if (_CanvasToHide[i] != null && _CanvasToHide[i].GetComponent<CanvasGroup>() != null) {
                    _CanvasToHide[i].GetComponent<CanvasGroup>().alpha = 0f;
                }
            }
        }
        _ShowCanvas = false;
    }

    private void ShowAllCanvas() {
        if (_CanvasToHide.Length >= 1)
        {
            for (int i = 0; i < _CanvasToHide.Length; i++)
            {
                if (_CanvasToHide[i] != null && _CanvasToHide[i].GetComponent<CanvasGroup>() != null) {
                    _CanvasToHide[i].GetComponent<CanvasGroup>().alpha = 1f;
                }
            }
        }
        _ShowCanvas = true;
    }
}
