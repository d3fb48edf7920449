/*
 * Switches scene objects on and off once, at Awake, to match the graphics tier saved in
 * PlayerPrefs. Each tier has its own list of objects to enable and list to disable.
 */
using UnityEngine;

public class GraphicSettingObjectController : MonoBehaviour
{
    [Header("Performance Graphic Setting")]
    [SerializeField] private GameObject[] _EnablePerformanceGOJ;
    [SerializeField] private GameObject[] _DisablePerformanceGOJ;
    [Header("Beatiful Graphic Setting")]
    [SerializeField] private GameObject[] _EnableBeatifulGOJ;
    [SerializeField] private GameObject[] _DisableBeatifulGOJ;
    [Header("Fantastic Graphic Setting")]
    [SerializeField] private GameObject[] _EnableFantasticGOJ;
    [SerializeField] private GameObject[] _DisableFantasticGOJ;

    private void Awake() {
        // With no saved key, or a tier outside 1 to 3, no object is touched and the scene keeps
        // its authored state.
        if (PlayerPrefs.HasKey("GraphicSetting")) {
            if (PlayerPrefs.GetInt("GraphicSetting") == 1) {
                SetGameObjectTarget(_EnablePerformanceGOJ, _DisablePerformanceGOJ);
            }else if (PlayerPrefs.GetInt("GraphicSetting") == 2) {
                SetGameObjectTarget(_EnableBeatifulGOJ, _DisableBeatifulGOJ);
            }else if (PlayerPrefs.GetInt("GraphicSetting") == 3) {
                SetGameObjectTarget(_EnableFantasticGOJ, _DisableFantasticGOJ);
            }
        }
    }

    private void SetGameObjectTarget(GameObject[] enable, GameObject[] disable) {
        // Enabling runs before disabling, so an object listed in both arrays of a tier ends up
        // inactive.
        for (int i = 0; i < enable.Length; i++)
        {
            enable[i].SetActive(true);
        }
        for (int i = 0; i < disable.Length; i++)
        {
            disable[i].SetActive(false);
        }
    }
}
