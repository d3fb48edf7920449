/*
 * Shows and hides a pause panel through the Animator bool "PanelOn", pausing the game with
 * Time.timeScale and loading scenes behind a loading panel. Escape switches between pause and
 * resume by reading timeScale. Both button handlers do nothing until a 5-second coroutine started
 * in Awake marks the game as started. Scene changes set _Loading, which blocks Escape, then reset
 * timeScale, wait 3 seconds and load asynchronously.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PausePanel : MonoBehaviour
{
    public GameObject _LoadingPanel;
    [SerializeField] private Button _RestartButton;
    [SerializeField] private Button _LeaveButton;

    private Animator _AnimatorPanel;

    private bool _GameStarted;
    public bool _Loading;

    private void Awake()
    {
        _Loading = false;

        _AnimatorPanel = this.gameObject.GetComponent<Animator>();

        CheckMode();

        PanelOff();

        StartCoroutine(WaitGameStart());
    }

    private void Update()
    {
        // Escape is ignored once GameController reports the game ended or while a scene load is
        // pending.
        if (Input.GetKeyDown(KeyCode.Escape) && !GameController._GameEnd && !_Loading)
        {
            // Any timeScale other than exactly 1 counts as paused, so Escape then resumes.
            if (Time.timeScale == 1f)
            {
                PauseButtonOnClick();
            }
            else
            {
                ResumeButtonOnClick();
            }
        }
    }

    private void CheckMode()
    {
        if (GameController._CampaignMode || GameController._WantedMode)
        {
            _RestartButton.gameObject.SetActive(true);
        }
        // Survival is checked last, so if it is set along with another mode the Restart button
        // ends up hidden. With no mode flag set, the button keeps its scene state.
        if (GameController._SurvivalMode)
        {
            _RestartButton.gameObject.SetActive(false);
        }
    }

    public void PauseAndResume()
    {
        if (_AnimatorPanel.GetBool("PanelOn") != true)
        {
            PanelOn();
        }
        else
        {
            PanelOff();
        }
    }

    /// <summary>
    /// トランジションアニメーションを再生する
    /// </summary>
    private void PanelOn()
    {
        // The panel is moved under the object named "UI" each time it opens.
        this.transform.SetParent(GameObject.Find("UI").transform);
        _AnimatorPanel.SetBool("PanelOn", true);
    }

    private void PanelOff()
    {
        _AnimatorPanel.SetBool("PanelOn", false);
    }

    public void ChangeScene(string sceneName)
    {
        _Loading = true;
        PanelOff();
        Instantiate(_LoadingPanel);
        StartCoroutine(LoadNewScene(sceneName));
    }

    public void RestartScene()
    {
        _Loading = true;
        Instantiate(_LoadingPanel);
        StartCoroutine(LoadNewScene(SceneManager.GetActiveScene().name)); // 現在のシーン名を取得してreload
    }

    private IEnumerator WaitGameStart()
    {
        yield return new WaitForSeconds(5f);
        _GameStarted = true;
    }

    private IEnumerator LoadNewScene(string _SceneName)
    {
        // WaitForSeconds runs on scaled time, so at timeScale 0 the 3-second wait would never
        // finish.
        Time.timeScale = 1f;
        yield return new WaitForSeconds(3f);
        AsyncOperation async = Application.LoadLevelAsync(_SceneName);
        while (!async.isDone)
        {
            yield return null;
        }
    }

    private IEnumerator LoadGameScene(GameScene scene)
    {
        Time.timeScale = 1f;
        yield return new WaitForSeconds(3f);
        AsyncOperation async = Application.LoadLevelAsync(scene.name);
        while (!async.isDone)
        {
            yield return null;
        }
    }

    public void PauseButtonOnClick()
    {
        // Clicks in the first 5 seconds after Awake are ignored.
        if (_GameStarted)
        {
            PauseAndResume();
            Time.timeScale = 0f;
        }
    }

    public void ResumeButtonOnClick()
    {
        if (_GameStarted)
        {
            PauseAndResume();
            Time.timeScale = 1f;
        }
    }
}
