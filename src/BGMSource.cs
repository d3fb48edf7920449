/*
 * Plays background music from a clip list on this object's AudioSource and follows the BGM
 * PlayerPrefs key, where 1 means play. A delayed track change fades the current track down on each
 * physics step until the coroutine swaps clips. A new track starts at volume 0, and FixedUpdate
 * eases it toward 0.3 while no change is waiting. Muting just holds the volume at 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BGMSource : MonoBehaviour {

    [SerializeField] private AudioClip[] _BGMList;

    /// <summary>
    /// _Waiting blocks the fade-in and _Changing drives the fade-out; both stay true until the
    /// Waiting coroutine finishes.
    /// </summary>
    bool _Waiting;
    bool _Changing;
    bool _IsMuted;
    float _MaxVolume = 0.3f;

    private void Awake()
    {
        CheckBGMStatus();
        if(!_IsMuted && _BGMList.Length > 0)
        {
            ChangeBGM(0, 5f);
        }
    }

    private void FixedUpdate()
    {
        if (!_IsMuted)
        {
            if (GetComponent<AudioSource>().volume < _MaxVolume && (!_Waiting))
            {
                // A Lerp factor of 0.01 closes 1% of the gap on each step, e.g. 0 rises to 0.003
                // on the first step, so the rise is gradual and slows as it nears 0.3.
                GetComponent<AudioSource>().volume = Mathf.Lerp(GetComponent<AudioSource>().volume, 0.3f, 0.01f);
            }
            if (_Changing)
            {
                GetComponent<AudioSource>().volume = Mathf.Lerp(GetComponent<AudioSource>().volume, 0, 0.02f);
            }
        }
    }

    public void CheckBGMStatus()
    {
        if (PlayerPrefs.GetInt("BGM") == 1)
        {
            // Music muted at load never got a track, so unmuting starts the first one.
            if (_IsMuted && GetComponent<AudioSource>().clip == null && _BGMList.Length > 0)
            {
                ChangeBGM(0);
            }
            _IsMuted = false;
            GetComponent<AudioSource>().volume = _MaxVolume;
        }
        else
        {
            _IsMuted = true;
            GetComponent<AudioSource>().volume = 0;
        }
    }

    public void ChangeBGM(int track)
    {
        _Waiting = false;

        GetComponent<AudioSource>().volume = 0;
        // track must be a valid index into _BGMList, or the array access throws.
        GetComponent<AudioSource>().clip = _BGMList[track];
        ResumeBGM();
    }

    public void ChangeBGM(int track, float delay)
    {
        _Waiting = true;
        _Changing = true;

        StartCoroutine(Waiting(track, delay));
    }

    public void ResumeBGM()
    {
        GetComponent<AudioSource>().Play();
    }

    public void PauseBGM()
    {
        GetComponent<AudioSource>().Pause();
    }

    public void StopBGM()
    {
        GetComponent<AudioSource>().Stop();
    }

    IEnumerator Waiting(int track, float delay)
    {
        yield return new WaitForSeconds(delay);

        _Changing = false;
        _Waiting = false;
        GetComponent<AudioSource>().volume = 0;
        GetComponent<AudioSource>().clip = _BGMList[track];
        ResumeBGM();
    }
}
