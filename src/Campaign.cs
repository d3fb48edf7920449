using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The campaign map on "Campaign Panel": stage buttons "Stage Button 1".."Stage Button 16" are
/// playable up to the saved "CurrentStage", and the map content is eased so that a chosen stage
/// button sits in the middle of the view.
/// </summary>
public class Campaign : MonoBehaviour
{
    /// <summary>
    /// The stage that the last won campaign stage unlocked, -1 after winning a replayed stage, 0
    /// for none. GameController sets it; the menu opens on the campaign map while it is not 0.
    /// </summary>
    public static int _StageUnlock = 0;

    [Header("Map")]
    // The stage buttons are children of this content, so centring a button means moving the
    // content by minus the button's local position.
    [SerializeField] private RectTransform _MapContent;
    [SerializeField] private float _MapSnappingSpeed = 10f;

    private const int _StageAmount = 16;

    private bool _MapSnapping;
    private Vector2 _MapTargetPosition;

    void Start()
    {
        StartLoadPlayerData();
    }

    void Update()
    {
        if (_MapSnapping)
        {
            Vector2 current = _MapContent.anchoredPosition;
            float t = Time.deltaTime * _MapSnappingSpeed;
            _MapContent.anchoredPosition = new Vector2(Mathf.Lerp(current.x, _MapTargetPosition.x, t), Mathf.Lerp(current.y, _MapTargetPosition.y, t));

            // Once within a unit the map is put exactly on the target and left free again.
            if (Mathf.Abs(_MapTargetPosition.x - current.x) < 1 && Mathf.Abs(_MapTargetPosition.y - current.y) < 1)
            {
                _MapContent.anchoredPosition = _MapTargetPosition;
                _MapSnapping = false;
            }
        }
    }

    /// <summary>
    /// Stages up to "CurrentStage" are playable and the later ones locked. A newly unlocked stage
    /// is centred once and the unlock hint is shown; _StageUnlock is then cleared.
    /// </summary>
    public void StartLoadPlayerData()
    {
        int currentStage = PlayerPrefs.GetInt("CurrentStage");

        for (int i = 1; i <= _StageAmount; i++)
        {
            GameObject.Find("Stage Button " + i).GetComponent<Button>().interactable = i <= currentStage;
        }

        if (_StageUnlock > 0)
        {
            MapRecenter(_StageUnlock);

            if (GameObject.Find("Tutorial Panel"))
            {
                GameObject.Find("Tutorial Panel").GetComponent<Tutorial>().TutorialUnlockNewStage();
            }
        }
        _StageUnlock = 0;
    }

    public void SetPlayingStage(int stage)
    {
        PlayerPrefs.SetInt("PlayingStage", stage);
    }

    /// <summary>
    /// Starts easing the map so that stage button n comes to the centre.
    /// </summary>
    public void MapRecenter(int stage)
    {
        Vector3 buttonPosition = GameObject.Find("Stage Button " + stage).transform.localPosition;
        _MapTargetPosition = new Vector2(-buttonPosition.x, -buttonPosition.y);
        _MapSnapping = true;
    }

    public void StopMapSnapping()
    {
        _MapSnapping = false;
    }
}
