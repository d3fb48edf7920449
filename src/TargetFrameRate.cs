/*
 * At startup, applies the saved TargetFramerate preference, or 30 when it is missing or below 25.
 */
using UnityEngine;

public class TargetFrameRate : MonoBehaviour {

    int _Target = 30;
    // Use this for initialization
    void Awake () {
        if(PlayerPrefs.HasKey("TargetFramerate") && PlayerPrefs.GetInt("TargetFramerate") >= 25){
            _Target = PlayerPrefs.GetInt ("TargetFramerate");
        }else{
            _Target = 30;
        }
        
        Application.targetFrameRate = _Target;
    }
}
