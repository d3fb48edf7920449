/*
 * Starts fully opaque and at once begins fading out through its Fade component.
 */
using UnityEngine;

public class OpenCover : MonoBehaviour
{
    void Awake()
    {
        GetComponent<CanvasGroup>().alpha = 1;
        GetComponent<Fade>().FadeMeDownManual(1f);
    }
}
