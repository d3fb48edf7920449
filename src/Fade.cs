/*
 * Fades the CanvasGroup on this object by changing its alpha in coroutines, and switches
 * interactable and blocksRaycasts so a faded-out panel stops taking input. _OnFade is raised while
 * a fade runs. The Manual entry points retry after 3 s when it is set, while the Fast ones drop
 * the request. FadeMeDown and FadeMeUp ignore the flag and stop every coroutine on this component
 * first, including pending retries and AutoFade. Awake can start a delayed fade-out or a fade-in,
 * hold, fade-out sequence.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Fade : MonoBehaviour
{
    [SerializeField] private bool _AutoFadeDownOnAwake;
    [SerializeField] private bool _AutoFadeUpToDownOnAwake;
    [SerializeField] private float _TimeToWaitBeforeFade;

    /// <summary>
    /// Set and cleared by every fade coroutine except FadeDownThenDestroy. A fade cut off by
    /// StopAllCoroutines leaves the flag as it was until the next fade finishes.
    /// </summary>
    private bool _OnFade;
    

    

    private void Awake()    
    {
        // _TimeToWaitBeforeFade is the delay for the first option and the hold time for the
        // second.
        if(_AutoFadeDownOnAwake)
            StartCoroutine(WaitBeforeFadeDown(_TimeToWaitBeforeFade));

        if(_AutoFadeUpToDownOnAwake)
            FadeMeUptoDown(_TimeToWaitBeforeFade);
    }


    private IEnumerator WaitBeforeFadeDown(float time)
    {
        yield return new WaitForSeconds(time);
        FadeMeDown();
    }

    private IEnumerator WaitBeforeFadeUp(float time)
    {
        yield return new WaitForSeconds(time);
        FadeMeUp();
    }

    public void FadeMeDown()
    {
        // Stopping everything first keeps a queued WaitBeforeFadeUp, for example, from reversing
        // this fade later.
        StopAllCoroutines();
        StartCoroutine(FadeDown());
    }

    public void FadeMeUp()
    {
        StopAllCoroutines();
        StartCoroutine(FadeUp());
    }

    /// <summary>
    /// When busy, it does not wait for the running fade to end. It waits a fixed 3 s and then calls
    /// FadeMeDown, which fades at rate 2 rather than at the given speed.
    /// </summary>
    public void FadeMeDownManual(float speed)
    {
        if(!_OnFade)
            StartCoroutine(FadeDownManual(speed));
        else
            StartCoroutine(WaitBeforeFadeDown(3f));
    }

    public void FadeMeUpManual(float speed)
    {
        if (!_OnFade)
            StartCoroutine(FadeUpManual(speed));
        else
            StartCoroutine(WaitBeforeFadeUp(3f));
    }

    public void FadeMeUptoDown(float holdTime)
    {
        StartCoroutine(AutoFade(holdTime));
    }

    public void FadeMeDownThenDestroy()
    {
        StartCoroutine(FadeDownThenDestroy());
    }

    private IEnumerator FadeDown()
    {
        _OnFade = true;

        CanvasGroup _canvasGroup = GetComponent<CanvasGroup>();
        // Input is cut before the fade so a half-faded panel can't be clicked. FadeUp re-enables
        // input only once alpha reaches 1.
        _canvasGroup.interactable = false;
        _canvasGroup.blocksRaycasts = false;

        while (_canvasGroup.alpha > 0)
        {
            // A rate of 2 per second takes alpha from 1 to 0 in about 0.5 s.
            _canvasGroup.alpha -= Time.deltaTime * 2;
            yield return null;
        }

        yield return null;

        _OnFade = false;
    }

    private IEnumerator FadeUp()
    {
        _OnFade = true;

        CanvasGroup _canvasGroup = GetComponent<CanvasGroup>();

        while (_canvasGroup.alpha < 1)
        {
            _canvasGroup.alpha += Time.deltaTime * 2;
            yield return null;
        }

        yield return null;

        _canvasGroup.interactable = true;
        _canvasGroup.blocksRaycasts = true;

        _OnFade = false;
    }

    /// <summary>
    /// For example, a hold of 2 gives about 0.5 s fading in, 2 s fully visible with input on, then
    /// about 0.5 s fading out with input cut at the end.
    /// </summary>
    private IEnumerator AutoFade(float holdTime)
    {
        _OnFade = true;

        CanvasGroup _canvasGroup = GetComponent<CanvasGroup>();

        while (_canvasGroup.alpha < 1)
        {
            _canvasGroup.alpha += Time.deltaTime * 2;
            yield return null;
        }

        _canvasGroup.interactable = true;
        _canvasGroup.blocksRaycasts = true;

        yield return null;

        //Hold Time
        yield return new WaitForSeconds(holdTime);

        while (_canvasGroup.alpha > 0)
        {
            _canvasGroup.alpha -= Time.deltaTime * 2;
            yield return null;
        }

        _canvasGroup.interactable = false;
        _canvasGroup.blocksRaycasts = false;

        yield return null;

        _OnFade = false;
    }

    public void FadeMeDownFast()
    {
        if (!_OnFade)
            StartCoroutine(FadeDownFast());
    }

    public void FadeMeUpFast()
    {
        if (!_OnFade)
            StartCoroutine(FadeUpFast());
    }

    private IEnumerator FadeDownFast()
    {
        _OnFade = true;

        CanvasGroup _canvasGroup = GetComponent<CanvasGroup>();

        while (_canvasGroup.alpha > 0)
        {
            // A rate of 10 takes about 0.1 s for a full fade.
            _canvasGroup.alpha -= Time.deltaTime * 10;
            yield return null;
        }

        _canvasGroup.interactable = false;
        _canvasGroup.blocksRaycasts = false;

        yield return null;

        _OnFade = false;
    }

    private IEnumerator FadeUpFast()
    {
        _OnFade = true;

        CanvasGroup _canvasGroup = GetComponent<CanvasGroup>();

        // Unlike FadeUp, input is enabled before the fade-in starts.
        _canvasGroup.interactable = true;
        _canvasGroup.blocksRaycasts = true;

        while (_canvasGroup.alpha < 1)
        {
            _canvasGroup.alpha += Time.deltaTime * 10;
            yield return null;
        }

        yield return null;

        _OnFade = false;
    }

    private IEnumerator FadeDownManual(float speed)
    {
        _OnFade = true;

        CanvasGroup _canvasGroup = GetComponent<CanvasGroup>();
        _canvasGroup.interactable = false;
        _canvasGroup.blocksRaycasts = false;

        while (_canvasGroup.alpha > 0)
        {
            // Speed is alpha per second, so 4 takes about 0.25 s. With a speed of zero or below
            // the loop never ends and _OnFade stays true.
            _canvasGroup.alpha -= Time.deltaTime * speed;
            yield return null;
        }

        yield return null;

        _OnFade = false;
    }

    private IEnumerator FadeUpManual(float speed)
    {
        _OnFade = true;

        CanvasGroup _canvasGroup = GetComponent<CanvasGroup>();

        while (_canvasGroup.alpha < 1)
        {
            _canvasGroup.alpha += Time.deltaTime * speed;
            yield return null;
        }

        _canvasGroup.interactable = true;
        _canvasGroup.blocksRaycasts = true;

        yield return null;

        _OnFade = false;
    }

    private IEnumerator FadeDownThenDestroy()
    {
        CanvasGroup _canvasGroup = GetComponent<CanvasGroup>();
        _canvasGroup.interactable = false;
        _canvasGroup.blocksRaycasts = false;

        while (_canvasGroup.alpha > 0)
        {
            _canvasGroup.alpha -= Time.deltaTime * 2;
            yield return null;
        }

        yield return null;

        // Removes the whole GameObject, not just this component, once fully transparent.
        Destroy(gameObject);
    }
}
