/*
 * Shows one of five chest types (1 wooden, 2 bronze, 3 silver, 4 golden, 5 black) on a pedestal,
 * lets the player step between them, and spends one owned chest when the open button is pressed.
 * Awake loads the owned counts and picks the lowest type with a nonzero count. ChangeChest swaps
 * the displayed model, label and count, then refreshes the buttons, guide panel and shadow, all of
 * which read _CurrentChestType and _CurrentChestOwned. Opening lowers the stored count, starts the
 * chest animation, and runs a timed coroutine that hides the canvas, zooms the camera, plays
 * sounds and requests a reward. _ChestOnOpening blocks another open until ShowCanvas clears it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class TreasureScene : MonoBehaviour
{
    [Header("Script")]
    [SerializeField]
    private UI _UIScript;
    [SerializeField]
    private RewardManager _RewardManagerScript;
    [SerializeField]
    private Database Database;

    [Header("Component")]
    [SerializeField]
    private Animator _ChestAnimator; 
    [SerializeField]
    private Animator _CameraAnimator;

    [Header("Treasure")]
    [SerializeField]
    private GameObject _ChestParent;
    [SerializeField]
    private GameObject _WoodenChest;
    [SerializeField]
    private GameObject _BronzeChest;
    [SerializeField]
    private GameObject _SilverChest;
    [SerializeField]
    private GameObject _GoldenChest;
    [SerializeField]
    private GameObject _BlackChest;
    /// <summary>
    /// Enabled only while the displayed type is owned, so an empty pedestal casts no shadow.
    /// </summary>
    [SerializeField]
    private GameObject _ShadowProjector;

    [Header("UI")]
    [SerializeField]
    private CanvasGroup _CanvasGroup;
    [SerializeField]
    private Text _ChestNameText;
    [SerializeField]
    private Text _ChestOwnedText;
    [SerializeField]
    private Button _ChangeTreasureBackButton;
    [SerializeField]
    private Button _ChangeTreasureNextButton;
    [SerializeField]
    private GameObject _FindMoreChestPanel;
    [SerializeField]
    private GameObject _AlertPanel;
    /// <summary>
    /// Shown and hidden through its CanvasGroup alpha, not by activating or deactivating the
    /// object.
    /// </summary>
    [SerializeField]
    private GameObject _GuidePanel;

    [Header("SFX")]
    private AudioSource _AudioSource;
    [SerializeField]
    private AudioClip _ChestOpening;
    [SerializeField]
    private AudioClip _ChestUnlocking;
    [SerializeField]
    private AudioClip _ChestChanging;

    /// <summary>
    /// Scene instance of the displayed chest; ChangeChest reassigns it only when the chosen type is
    /// owned.
    /// </summary>
    private GameObject _CurrentChest;

    /// <summary>
    /// Ranges from 1 to 5 and drives navigation, button state and the reward request.
    /// </summary>
    public int _CurrentChestType;

    /// <summary>
    /// Snapshot of the displayed type's count, taken in ChangeChest; the refresh helpers read it,
    /// and OpenTreasure updates only the per-type field below, not this one.
    /// </summary>
    private int _CurrentChestOwned;
    /// <summary>
    /// Cached copies of the five stored counts, filled by LoadPlayerData and updated after each
    /// open.
    /// </summary>
    private int _WoodenChestOwned;
    private int _BronzeChestOwned;
    private int _SilverChestOwned;
    private int _GoldenChestOwned;
    private int _BlackChestOwned;

    /// <summary>
    /// Set when an open starts and cleared only by ShowCanvas; it works as a lock against double
    /// opens.
    /// </summary>
    private bool _ChestOnOpening;
    /// <summary>
    /// Remembers the last state requested for the find-more panel, so the button can toggle it.
    /// </summary>
    private bool _FindMorePanelIsOn;

    void Awake()
    {
        // The audio source must be fetched before LoadTreasureScene, because ChangeChest plays a
        // sound.
        _AudioSource = GetComponent<AudioSource>();
        LoadTreasureScene();
    }

    public void LoadTreasureScene()
    {
        // Only the wooden key is checked as a first-run marker; when it is missing, all five
        // counts are seeded with 0.
        if (!PlayerPrefs.HasKey("WoodenChestOwned"))
        {
            PlayerData.Instance.SaveInt("WoodenChestOwned", 0);
            PlayerData.Instance.SaveInt("BronzeChestOwned", 0);
            PlayerData.Instance.SaveInt("SilverChestOwned", 0);
            PlayerData.Instance.SaveInt("GoldenChestOwned", 0);
            PlayerData.Instance.SaveInt("BlackChestOwned", 0);
        }

        // Runs after the seeding, so the cached fields read real stored values.
        LoadPlayerData();

        // Picks the lowest type that is owned. For example, wooden 0, bronze 0, silver 2 gives
        // ChangeChest(3). With nothing owned it falls back to type 1 and spawns no model.
        if (PlayerPrefs.GetInt("WoodenChestOwned") > 0)
        {
            ChangeChest(1);
        }
        else if (PlayerPrefs.GetInt("BronzeChestOwned") > 0)
        {
            ChangeChest(2);
        }
        else if (PlayerPrefs.GetInt("SilverChestOwned") > 0)
        {
            ChangeChest(3);
        }
        else if (PlayerPrefs.GetInt("GoldenChestOwned") > 0)
        {
            ChangeChest(4);
        }
        else if (PlayerPrefs.GetInt("BlackChestOwned") > 0)
        {
            ChangeChest(5);
        }
        else
        {
            ChangeChest(1);
        }
    }

    //Data

    private void LoadPlayerData()
    {
        // If the key is missing, the fields keep their default of 0.
        if (PlayerPrefs.HasKey("WoodenChestOwned"))
        {
            _WoodenChestOwned = PlayerPrefs.GetInt("WoodenChestOwned");
            _BronzeChestOwned = PlayerPrefs.GetInt("BronzeChestOwned");
            _SilverChestOwned = PlayerPrefs.GetInt("SilverChestOwned");
            _GoldenChestOwned = PlayerPrefs.GetInt("GoldenChestOwned");
            _BlackChestOwned = PlayerPrefs.GetInt("BlackChestOwned");
        }
    }

    //Change Chest

    public void ChangeChest(int chestType)
    {
         if (_CurrentChest != null)
        {
            // The outgoing chest plays its exit animation and is destroyed one second later, which
            // leaves time for that animation to play.
            _CurrentChest.GetComponent<Animator>().SetBool("ChestOut", true);
            StartCoroutine(WaitForDestroy(_CurrentChest, 1f));
        }      

        // The model is spawned from the stored PlayerPrefs count, while the label and count come
        // from the cached field. A value outside 1 to 5 matches no branch, but the sound and the
        // refreshes still run with the previous type.
        if(chestType == 1)
        {
            if (PlayerPrefs.GetInt("WoodenChestOwned") > 0)
            {
                _CurrentChest = Instantiate(_WoodenChest);
            }
          
            _ChestNameText.text = "Wooden Chest";
            _ChestOwnedText.text = _WoodenChestOwned.ToString();
            _CurrentChestType = 1;
            _CurrentChestOwned = _WoodenChestOwned;
        }
        else if(chestType == 2)
        {
            if (PlayerPrefs.GetInt("BronzeChestOwned") > 0)
            {
                _CurrentChest = Instantiate(_BronzeChest);
            }
 

            _ChestNameText.text = "Bronze Chest";
            _ChestOwnedText.text = _BronzeChestOwned.ToString();
            _CurrentChestType = 2;
            _CurrentChestOwned = _BronzeChestOwned;
        }
        else if (chestType == 3)
        {
            if (PlayerPrefs.GetInt("SilverChestOwned") > 0)
            {
                _CurrentChest = Instantiate(_SilverChest);
            }

            _ChestNameText.text = "Silver Chest";
            _ChestOwnedText.text = _SilverChestOwned.ToString();
            _CurrentChestType = 3;
            _CurrentChestOwned = _SilverChestOwned;
        }
        else if (chestType == 4)
        {
            if (PlayerPrefs.GetInt("GoldenChestOwned") > 0)
            {
                _CurrentChest = Instantiate(_GoldenChest);
            }

            _ChestNameText.text = "Golden Chest";
            _ChestOwnedText.text = _GoldenChestOwned.ToString();
            _CurrentChestType = 4;
            _CurrentChestOwned = _GoldenChestOwned;
        }
        else if (chestType == 5)
        {
            if (PlayerPrefs.GetInt("BlackChestOwned") > 0)
            {
                _CurrentChest = Instantiate(_BlackChest);
            }

            _ChestNameText.text = "Black Chest";
            _ChestOwnedText.text = _BlackChestOwned.ToString();
            _CurrentChestType = 5;
            _CurrentChestOwned = _BlackChestOwned;
        }

        // Restores full volume, because the opening timeline lowers it to 0.5.
        _AudioSource.volume = 1.0f;
        _AudioSource.PlayOneShot(_ChestChanging);

        // All five helpers read _CurrentChestType and _CurrentChestOwned, which are set above, so
        // they must run after the branch.
        ResetPositionNewChest();
        GetAnimator();
        UpdateActionButton();
        UpdateGuidePanel();
        UpdateShadow();
    }

    private void GetAnimator()
    {
        // Only an owned type has a spawned instance to take the animator from.
        if (_CurrentChestOwned > 0)
        {
            _ChestAnimator = _CurrentChest.GetComponent<Animator>();
        }
    }
    
    private void UpdateShadow()
    {
        if (_CurrentChestOwned > 0)
        {
            _ShadowProjector.active = true;
        }
        else
        {
            _ShadowProjector.active = false;
        }
    }
    
    private void ResetPositionNewChest()
    {
        if (_CurrentChestOwned > 0)
        {
            // Parents the chest to the anchor, places it at the local origin and resets its world
            // rotation.
            _CurrentChest.transform.parent = _ChestParent.transform;
            _CurrentChest.transform.localPosition = new Vector3(0, 0, 0);
            _CurrentChest.transform.rotation = Quaternion.identity;
        }
    }

    private void UpdateActionButton()
    {
        // Type 1 disables Back and type 5 disables Next, which matches the bounds checks in the
        // navigation handlers.
        if(_CurrentChestType == 1)
        {
            _ChangeTreasureBackButton.interactable = false;
            _ChangeTreasureNextButton.interactable = true;
        }
        else if (_CurrentChestType == 5)
        {
            _ChangeTreasureBackButton.interactable = true;
            _ChangeTreasureNextButton.interactable = false;
        }
        else
        {
            _ChangeTreasureBackButton.interactable = true;
            _ChangeTreasureNextButton.interactable = true;
        }
    }

    private void UpdateGuidePanel()
    {
        // With none owned the guide is made invisible through its alpha.
        if(_CurrentChestOwned == 0)
        {
            _GuidePanel.GetComponent<CanvasGroup>().alpha = 0;
        }
        else
        {
            _GuidePanel.GetComponent<CanvasGroup>().alpha = 1;
        }
    }

    //Open Chest

    public void OpenChestButtonOnClick()
    {
        // Ignores clicks while an opening sequence is still running.
        if(_ChestOnOpening == false)
        {
            OpenTreasure(_CurrentChestType);
        }
    }

    private void OpenTreasure(int chestType)
    {

        // All five branches follow the same steps. The check uses the cached count; the stored
        // count is decremented and read back. For example, wooden 3 becomes a stored 2 and the
        // label shows "2". A quest event is then reported through the QuestEvent component on the
        // GameObject named "Canvas".
        if (chestType == 1)
        {
            if (_WoodenChestOwned > 0)
            {
                _ChestOnOpening = true;
                //Wooden Chest
                PlayerData.Instance.SaveInt("WoodenChestOwned", PlayerPrefs.GetInt("WoodenChestOwned") - 1);
                _WoodenChestOwned = PlayerPrefs.GetInt("WoodenChestOwned");
                _ChestOwnedText.text = _WoodenChestOwned.ToString();
                _ChestAnimator.SetBool("ChestIsOpen", true);
                StartCoroutine(OpenChestTimeLine());
                GameObject.Find("Canvas").GetComponent<QuestEvent>().CheckQuestType(13, 1);
            }
            else
            {
                TreasureEmptyPanelOn();
            }
            
        }
        else if (chestType == 2)
        {
            if (_BronzeChestOwned > 0)
            {
                _ChestOnOpening = true;
                //Bronze Chest
                PlayerData.Instance.SaveInt("BronzeChestOwned", PlayerPrefs.GetInt("BronzeChestOwned") - 1);
                _BronzeChestOwned = PlayerPrefs.GetInt("BronzeChestOwned");
                _ChestOwnedText.text = _BronzeChestOwned.ToString();
                _ChestAnimator.SetBool("ChestIsOpen", true);
                StartCoroutine(OpenChestTimeLine());
                GameObject.Find("Canvas").GetComponent<QuestEvent>().CheckQuestType(13, 1);
            }
            else
            {
                TreasureEmptyPanelOn();
            }
        }
        else if (chestType == 3)
        {
            if (_SilverChestOwned > 0)
            {
                _ChestOnOpening = true;
                //Silver Chest
                PlayerData.Instance.SaveInt("SilverChestOwned", PlayerPrefs.GetInt("SilverChestOwned") - 1);
                _SilverChestOwned = PlayerPrefs.GetInt("SilverChestOwned");
                _ChestOwnedText.text = _SilverChestOwned.ToString();
                _ChestAnimator.SetBool("ChestIsOpen", true);
                StartCoroutine(OpenChestTimeLine());
                GameObject.Find("Canvas").GetComponent<QuestEvent>().CheckQuestType(13, 1);
            }
            else
            {
                TreasureEmptyPanelOn();
            }
        }
        else if (chestType == 4)
        {
            if (_GoldenChestOwned > 0)
            {
                _ChestOnOpening = true;
                //Golden Chest
                PlayerData.Instance.SaveInt("GoldenChestOwned", PlayerPrefs.GetInt("GoldenChestOwned") - 1);
                _GoldenChestOwned = PlayerPrefs.GetInt("GoldenChestOwned");
                _ChestOwnedText.text = _GoldenChestOwned.ToString();
                _ChestAnimator.SetBool("ChestIsOpen", true);
                StartCoroutine(OpenChestTimeLine());
                GameObject.Find("Canvas").GetComponent<QuestEvent>().CheckQuestType(13, 1);
            }
            else
            {
                TreasureEmptyPanelOn();
            }
        }
        else if (chestType == 5)
        {
            if (_BlackChestOwned > 0)
            {
                _ChestOnOpening = true;
                //Black Chest
                PlayerData.Instance.SaveInt("BlackChestOwned", PlayerPrefs.GetInt("BlackChestOwned") - 1);
                _BlackChestOwned = PlayerPrefs.GetInt("BlackChestOwned");
                _ChestOwnedText.text = _BlackChestOwned.ToString();
                _ChestAnimator.SetBool("ChestIsOpen", true);
                StartCoroutine(OpenChestTimeLine());
                GameObject.Find("Canvas").GetComponent<QuestEvent>().CheckQuestType(13, 1);
            }
            else
            {
                TreasureEmptyPanelOn();
            }
        }
    }

    private void TreasureEmptyPanelOn()
    {
        _UIScript.CallAlertPanel("OUT OF TREASURE", "Find more in CAMPAIGN.");
    }

    //Change Chest

    public void NextTreasureButtonOnClick()
    {
        // At type 5 nothing happens; otherwise it moves one type up, for example from 2 to 3.
        if(_CurrentChestType < 5)
        {
            ChangeChest(_CurrentChestType + 1);
        } 
    }

    public void BackTreasureButtonOnClick()
    {
        // At type 1 nothing happens; otherwise it moves one type down.
        if(_CurrentChestType > 1)
        {
            ChangeChest(_CurrentChestType - 1);
        }    
    }

    //Reward
    private void RandomReward(int chestType)
    {
        int rand = Random.Range(1, 10);
    }

    //Wait For Animation

    private IEnumerator WaitForDestroy(GameObject _GameObject, float _Time)
    {
        // Destroys the object that was passed in when the coroutine started, not whatever
        // _CurrentChest refers to by then.
        yield return new WaitForSeconds(_Time);

        Destroy(_GameObject);
    }

    private IEnumerator OpenChestTimeLine()
    {
        // Timeline: at 0 s it hides the canvas, zooms the camera and plays the unlocking sound at
        // half volume; at 1 s the opening sound plays at full volume; at 1.3 s the reward is
        // requested; at 3 s the zoom ends. This coroutine does not restore the canvas or clear
        // _ChestOnOpening; ShowCanvas does both.
        HideCanvas();
        _CameraAnimator.SetBool("CameraZoom", true);
        _AudioSource.volume = 0.5f;
        _AudioSource.PlayOneShot(_ChestUnlocking);
        yield return new WaitForSeconds(1f);
        _AudioSource.volume = 1f;
        _AudioSource.PlayOneShot(_ChestOpening);
        yield return new WaitForSeconds(0.3f);
        _RewardManagerScript.RandomReward(_CurrentChestType);
        yield return new WaitForSeconds(1.7f);
        _CameraAnimator.SetBool("CameraZoom", false);
    }

    //Fade

    public void HideCanvas()
    {
        // Needs a Fade component on this same GameObject.
        GetComponent<Fade>().FadeMeDown();
    }

    public void ShowCanvas()
    {
        GetComponent<Fade>().FadeMeUp();
        // Clearing the lock here is what lets OpenChestButtonOnClick accept the next open.
        _ChestOnOpening = false;
    }

    //Find More Chest Button
    public void FindMoreChestButtonOnClick()
    {
        // Each click flips the flag and fades the panel toward the new state.
        if (_FindMorePanelIsOn == false)
        {
            _FindMorePanelIsOn = true;
            _FindMoreChestPanel.GetComponent<Fade>().FadeMeUp();
        }
        else
        {
            _FindMorePanelIsOn = false;
            _FindMoreChestPanel.GetComponent<Fade>().FadeMeDown();
        }
    }
}
