/*
 * On wake, seeds default graphics and frame-rate preferences. On request, it shows a loading panel
 * and loads a scene asynchronously, choosing the tutorial map when no PlayerLevel has been saved.
 */
using UnityEngine;
using System.Collections;

public class TitleScreen : MonoBehaviour {

    [SerializeField]
    private GameObject _LoadingPanel;
    private GameObject _LoadingPanelTemp;

    void Awake () {
        SetGraphicDefaultSetting ();
    }

    public void LoadMainmenuScene(){
        if (PlayerPrefs.HasKey ("PlayerLevel")) {
            ChangeScene ("Mainmenu");
        } else {
            ChangeScene ( "MapTutorial");
        }
    }

    //==Custom Function==//

    public void ChangeScene(string _SceneName){
        // The panel instance has to exist before the coroutine starts, because the loading loop
        // drives its Animator.
        _LoadingPanelTemp = Instantiate (_LoadingPanel);
        StartCoroutine (LoadNewScene(_SceneName));
    }

    IEnumerator LoadNewScene(string _SceneName) {
        // Restores normal time, since WaitForSeconds runs on scaled time and would never finish
        // while timeScale is zero.
        Time.timeScale = 1.0f;

        yield return new WaitForSeconds(1);
        AsyncOperation async = Application.LoadLevelAsync (_SceneName);

        while (!async.isDone) {
            // Once loading reaches 80 percent, this tells the panel's Animator to play its
            // finished state.
            if(async.progress >= 0.8F){
                _LoadingPanelTemp.GetComponent<Animator> ().SetBool("LoadingFinished", true);
            }

            yield return null;
        }
    }

    void SetGraphicDefaultSetting () {
        if(!PlayerPrefs.HasKey("GraphicSetting")){
            PlayerPrefs.SetInt ("GraphicSetting", 1);
        }

        if(!PlayerPrefs.HasKey("TargetFramerate")){
            PlayerPrefs.SetInt ("TargetFramerate", 45);
        }
    }
}
