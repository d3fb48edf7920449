using UnityEngine;

public class PlatformDependentController : MonoBehaviour
{
    [Header("GameObject to disabled on IOS")]
    [SerializeField]
    private GameObject[] _TargetGOJ;

    /// <summary>
    /// On iOS every non-null target is turned off on Awake. Null entries in the array are skipped.
    /// </summary>
    private void Awake()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            SetActive(false);
        }
    }

    private void SetActive(bool enable)
    {
        if (_TargetGOJ.Length > 0)
        {
            for (var i = 0; i < _TargetGOJ.Length; i++)
            {
                if (_TargetGOJ[i] != null)
                {
                    _TargetGOJ[i].SetActive(enable);
                }

            }
        }
    }
}
