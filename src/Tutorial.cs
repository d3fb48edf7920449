/*
 * Drives one-off tutorial dialogue. StartScript fills the shared Dialogue objects with sentences
 * and speaker indices chosen by the loaded scene name, then the public trigger methods ask the
 * DialogueManager to play a range of lines. Each trigger first runs StartScript if it has not run
 * yet, and does nothing while a dialogue is already showing. Four triggers record that they fired
 * in PlayerPrefs keys, so they show once across sessions; ten use bool fields, so they show once
 * per instance of this object. In any scene other than the tutorial map or the main menu,
 * CheckTutorialMap destroys this object right after setup.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class Tutorial : MonoBehaviour
{
    /// <summary>
    /// Its arrays are replaced whole for each scene; element 0 is left empty, so sentence n is
    /// element n, which matches the line numbers that the triggers pass.
    /// </summary>
    public Dialogue _MainDialogue;
    /// <summary>
    /// Alert lines are kept separate from the main dialogue, so they survive the scene-specific
    /// reassignment of the main arrays.
    /// </summary>
    public Dialogue _AlertDialogue;

    /// <summary>
    /// Fetched from this same GameObject in StartScript.
    /// </summary>
    DialogueManager _DialogueManager;

    [SerializeField]
    private GameObject _GuidePanel;
    GameObject _CurrentGuidePanel;
    GameObject _CurrentPointer;
    GameObject _CurrentFrameBlocker, _CurrentDescriptionText;
    [SerializeField]
    private GameObject _FocusImage;
    GameObject _CurrentFocusImage;

    /// <summary>
    /// One-shot flags for in-stage prompts; unlike the PlayerPrefs keys, they start false again
    /// whenever the object is recreated.
    /// </summary>
    bool _DialogueSharkShowed;
    bool _DialoguePowerUpShowed;
    bool _DialogueHealthBarrelShowed;
    bool _DialogueBombCrateShowed;
    bool _DialoguePirateTreasureShowed;
    bool _DialogueAttackedShowed;
    bool _DialogueRelicShowed;
    bool _DialogueBossFoundShowed;
    bool _DialoguePlayerDefeatShowed;
    bool _DialogueLowHealthPointShowed;
    /// <summary>
    /// Lets a trigger that is called before Awake run the setup first, so the manager and the
    /// sentences exist.
    /// </summary>
    bool _ScriptReady;

    void Awake()
    {
        StartScript();
    }

    public void StartScript()
    {
        // The manager must be set before CheckTutorialMap, because the delayed intro dialogue uses
        // it.
        _DialogueManager = GetComponent<DialogueManager>();
        StartAssignDialogue();
        _ScriptReady = true;
        CheckTutorialMap();
    }

    private void CheckTutorialMap()
    {
        // In the tutorial map the delayed intro starts; the main menu keeps the object; any other
        // scene destroys it.
        if(Application.loadedLevelName == "MapTutorial")
        {
            StartCoroutine(TutorialStartDialogue());
        }
        else if(Application.loadedLevelName != "Mainmenu")
        {
            Destroy(this.gameObject);
        }
    }

    //User Defined Call

    public void TutorialAfterDefeatedByCaptainRed()
    {
        if (_ScriptReady == false)
        {
            StartScript();
        }

        if (_DialogueManager._DialogueShowing == false)
        {
            // Plays only element 1; which sentence that is depends on the scene's assignment.
            _DialogueManager.StartDialogue(_MainDialogue, 1, 1);
        }
    }

    public void TutorialAfterName()
    {
        if (_ScriptReady == false)
        {
            StartScript();
        }

        if (_DialogueManager._DialogueShowing == false)
        {
            // Plays only main-dialogue element 2.
            _DialogueManager.StartDialogue(_MainDialogue, 2, 2);
        }
    }

    public void TutorialTreasureChestAlert()
    {
        if (_ScriptReady == false)
        {
            StartScript();
        }

        if (PlayerPrefs.HasKey("TutorialTreasureGuideShowed") == false && _DialogueManager._DialogueShowing == false)
        {
            // The key is written only when no other dialogue is showing, so a busy manager defers
            // this alert to a later call instead of using it up.
            PlayerPrefs.SetInt("TutorialTreasureGuideShowed", 1);
            _DialogueManager.StartDialogue(_MainDialogue, 3, 3);
        }
    }

    public void TutorialDailyRewardAlert()
    {
        if (_ScriptReady == false)
        {
            StartScript();
        }

        if (PlayerPrefs.HasKey("TutorialDailyRewardShowed") == false && _DialogueManager._DialogueShowing == false)
        {
            PlayerPrefs.SetInt("TutorialDailyRewardShowed", 1);
            _DialogueManager.StartDialogue(_MainDialogue, 4, 4);
        }
    }

    public void TutorialDailyMissionRewardAlert()
    {
        if (_ScriptReady == false)
        {
            StartScript();
        }

        if (PlayerPrefs.HasKey("TutorialMissionRewardShowed") == false && _DialogueManager._DialogueShowing == false)
        {
            PlayerPrefs.SetInt("TutorialMissionRewardShowed", 1);
            _DialogueManager.StartDialogue(_MainDialogue, 5, 5);
        }
    }

    public void TutorialUnlockNewStage()
    {
        if (_ScriptReady == false)
        {
            StartScript();
        }

        if (PlayerPrefs.HasKey("TutorialUnlockNewStageShowed") == false && _DialogueManager._DialogueShowing == false)
        {
            PlayerPrefs.SetInt("TutorialUnlockNewStageShowed", 1);
            _DialogueManager.StartDialogue(_MainDialogue, 6, 6);
        }
    }

    private IEnumerator TutorialStartDialogue()
    {
        yield return new WaitForSeconds(6f);

        if (_DialogueManager._DialogueShowing == false)
        {
            _DialogueManager.StartDialogue(_MainDialogue, 4, 7);
        }
    }

    public void TutorialShark()
    {
        if (_ScriptReady == false)
        {
            StartScript();
        }

        if(_DialogueSharkShowed == false && _DialogueManager._DialogueShowing == false)
        {
            // The flag is set before the dialogue starts, so a second trigger during playback is
            // ignored.
            _DialogueSharkShowed = true;
            _DialogueManager.StartDialogue(_MainDialogue, 12, 13);
        }
    }

    public void TutorialPowerup()
    {
        if (_ScriptReady == false)
        {
            StartScript();
        }

        if (_DialoguePowerUpShowed == false && _DialogueManager._DialogueShowing == false)
        {
            _DialoguePowerUpShowed = true;
            _DialogueManager.StartDialogue(_MainDialogue, 16, 16);
        }
    }

    public void TutorialHealthBarrel()
    {
        if (_ScriptReady == false)
        {
            StartScript();
        }

        if (_DialogueHealthBarrelShowed == false && _DialogueManager._DialogueShowing == false)
        {
            _DialogueHealthBarrelShowed = true;
            _DialogueManager.StartDialogue(_MainDialogue, 10, 10);
        }
    }

    public void TutorialBombCrate()
    {
        if (_ScriptReady == false)
        {
            StartScript();
        }

        if (_DialogueBombCrateShowed == false && _DialogueManager._DialogueShowing == false)
        {
            _DialogueBombCrateShowed = true;
            _DialogueManager.StartDialogue(_MainDialogue, 11, 11);
        }
    }

    public void TutorialPirateTreasure()
    {
        if (_ScriptReady == false)
        {
            StartScript();
        }

        if (_DialoguePirateTreasureShowed == false && _DialogueManager._DialogueShowing == false)
        {
            _DialoguePirateTreasureShowed = true;
            _DialogueManager.StartDialogue(_MainDialogue, 14, 14);
        }
    }

    public void TutorialAttacked()
    {
        if (_ScriptReady == false)
        {
            StartScript();
        }

        if (_DialogueAttackedShowed == false && _DialogueManager._DialogueShowing == false)
        {
            _DialogueAttackedShowed = true;
            _DialogueManager.StartDialogue(_MainDialogue, 8, 9);
        }
    }

    public void TutorialRelic()
    {
        if (_ScriptReady == false)
        {
            StartScript();
        }

        if (_DialogueRelicShowed == false && _DialogueManager._DialogueShowing == false)
        {
            _DialogueRelicShowed = true;
            _DialogueManager.StartDialogue(_MainDialogue, 15, 15);
        }
    }

    public void TutorialBossFound()
    {
        if (_ScriptReady == false)
        {
            StartScript();
        }

        if (_DialogueBossFoundShowed == false && _DialogueManager._DialogueShowing == false)
        {
            _DialogueBossFoundShowed = true;
            _DialogueManager.StartDialogue(_MainDialogue, 17, 19);
        }
    }

    public void TutorialPlayerDefeat()
    {
        if (_ScriptReady == false)
        {
            StartScript();
        }

        if (_DialoguePlayerDefeatShowed == false && _DialogueManager._DialogueShowing == false)
        {
            _DialoguePlayerDefeatShowed = true;
            _DialogueManager.StartDialogue(_MainDialogue, 20, 20);
        }
    }

    public void TutirialLowHealthPoint()
    {
        if (_ScriptReady == false)
        {
            StartScript();
        }

        if (_DialogueLowHealthPointShowed == false && _DialogueManager._DialogueShowing == false)
        {
            _DialogueLowHealthPointShowed = true;
            // This uses the alert dialogue, whose line 1 is assigned in the tutorial map and in
            // normal stages.
            _DialogueManager.StartDialogue(_AlertDialogue, 1, 1);
        }
    }

    //Guide Panel Controls

    void ShowGuidePanelAtGameObject(GameObject GOJ)
    {
        _CurrentGuidePanel = Instantiate(_GuidePanel);
        _CurrentGuidePanel.transform.SetParent(GOJ.transform);
        _CurrentGuidePanel.transform.localPosition = Vector3.zero;

        getChildGameObject(_CurrentGuidePanel, "Tutorial Guide Description Text").GetComponent<Text>().text = "TAP HERE";
    }

    void ShowFocusImageOnCanvas(GameObject target, GameObject targetCanvas)
    {
        _CurrentFocusImage = Instantiate(_FocusImage);
        _CurrentFocusImage.transform.SetParent(targetCanvas.transform);
        _CurrentFocusImage.GetComponent<RectTransform>().anchoredPosition = target.GetComponent<RectTransform>().localPosition;

        _CurrentFocusImage.transform.localScale = new Vector3(1f, 1f, 1f);
    }

    //Assign Dialogue

    private void AssignCharacterName()
    {
        // Speaker slots 1 to 3 are filled; element 0 stays null.
        _MainDialogue._CharacterName = new string[4];
        _MainDialogue._CharacterName[1] = "CAPTAIN YUTH";
        _MainDialogue._CharacterName[2] = "SAILOR DUM";
        _MainDialogue._CharacterName[3] = "PIRATE DANG";
    }

    void StartAssignDialogue()
    {
        AssignCharacterName();

        // The three checks are independent. The main menu gets only menu lines; the tutorial map
        // gets alert and tutorial lines; any other scene except the one named "Treasure" gets
        // alert and normal-stage lines. The "Treasure" scene receives only the speaker names.
        if (Application.loadedLevelName == "Mainmenu")
        {
            AssignMainmenuDialogue();
        }

        if (Application.loadedLevelName == "MapTutorial")
        {
            AssignAlertDialogue();
            AssignTutorialStageDialogue();
        }

        if (Application.loadedLevelName != "MapTutorial" && Application.loadedLevelName != "Mainmenu" && Application.loadedLevelName != "Treasure")
        {
            AssignAlertDialogue();
            AssignNormalStageDialogue();
        }
    }

    private void AssignTutorialStageDialogue()
    {
        // Size 21 holds indices 1 to 20, the highest being the one used by TutorialPlayerDefeat.
        _MainDialogue._Sentences = new string[21];
        _MainDialogue._ChracterLine = new int[21];

        _MainDialogue._Sentences[1] = "I’m Black, the versatility sailor you need.";
        _MainDialogue._ChracterLine[1] = 2;

        _MainDialogue._Sentences[2] = "I have some ship to show you.";
        _MainDialogue._ChracterLine[2] = 2;

        _MainDialogue._Sentences[3] = "Haha! Your ship is the nice one, this the way to mystery pirate world";
        _MainDialogue._ChracterLine[3] = 2;

        _MainDialogue._Sentences[4] = "Having been with you for 3 years, I have not felt well. I will help you  captain.";
        _MainDialogue._ChracterLine[4] = 2;

        _MainDialogue._Sentences[5] = "Excellent! This is place Red pirate live in, right? I will defeat all bad pirate out of this ocean.";
        _MainDialogue._ChracterLine[5] = 1;

        _MainDialogue._Sentences[6] = "You can attack all ship anytime you ready.";
        _MainDialogue._ChracterLine[6] = 1;

        _MainDialogue._Sentences[7] = "Roger that";
        _MainDialogue._ChracterLine[7] = 2;

        _MainDialogue._Sentences[8] = "We are attacked!";
        _MainDialogue._ChracterLine[8] = 2;

        _MainDialogue._Sentences[9] = "Why you so stamoede? Don’t you forget, we can fix the ship?";
        _MainDialogue._ChracterLine[9] = 1;

        _MainDialogue._Sentences[10] = "Captain! A TOOL CRATE overthere!! It help we fix the ship.";
        _MainDialogue._ChracterLine[10] = 2;

        _MainDialogue._Sentences[11] = "Beware!! RED CRATE is enemy bomb.";
        _MainDialogue._ChracterLine[11] = 1;

        _MainDialogue._Sentences[12] = "Sh sh sh sharkkkkk. A huge shark!!";
        _MainDialogue._ChracterLine[12] = 2;

        _MainDialogue._Sentences[13] = "These are where they live. You will see vortex warning before they coming up.";
        _MainDialogue._ChracterLine[13] = 1;

        _MainDialogue._Sentences[14] = "Ha ha That is pirate treasure. You found it! We should destroy the box first.";
        _MainDialogue._ChracterLine[14] = 2;

        _MainDialogue._Sentences[15] = "Hey Captain. Relic right? It will help us solve the puzzle on map then we can find hiding pirate in legend beneath the ocean.";
        _MainDialogue._ChracterLine[15] = 1;

        _MainDialogue._Sentences[16] = "Cannonball crate. Take it then our cannon will rage!";
        _MainDialogue._ChracterLine[16] = 2;

        _MainDialogue._Sentences[17] = "Hey! Chief of the red pirate.";
        _MainDialogue._ChracterLine[17] = 1;

        _MainDialogue._Sentences[18] = "You can’t escape, Captain Red.";
        _MainDialogue._ChracterLine[18] = 1;

        _MainDialogue._Sentences[19] = "Ha ha. I’ve heard you so long. You kill my henchman. But you still so inexperienced to defeat me.";
        _MainDialogue._ChracterLine[19] = 3;

        _MainDialogue._Sentences[20] = "Remember your captain. And I hope you will find the way to be a masterful pirate one day.";
        _MainDialogue._ChracterLine[20] = 3;
    }

    private void AssignMainmenuDialogue()
    {
        _MainDialogue._Sentences = new string[7];
        _MainDialogue._ChracterLine = new int[7];

        _MainDialogue._Sentences[1] = "Unfortunately we lost our captain... From now you are my new captain. What your name?";
        _MainDialogue._ChracterLine[1] = 2;

        _MainDialogue._Sentences[2] = "Nice to meet you ... you are my new commander.";
        _MainDialogue._ChracterLine[2] = 2;

        _MainDialogue._Sentences[3] = "Hey! you have a treasure chest that has not been opened yet.";
        _MainDialogue._ChracterLine[3] = 2;

        _MainDialogue._Sentences[4] = "Don't forget to recieve daily reward.";
        _MainDialogue._ChracterLine[4] = 2;

        _MainDialogue._Sentences[5] = "You've done the mission. To get rewarded.";
        _MainDialogue._ChracterLine[5] = 2;

        _MainDialogue._Sentences[6] = "View map of Captain. We have a new place to adventures.";
        _MainDialogue._ChracterLine[6] = 2;
    }

    private void AssignNormalStageDialogue()
    {
        // Size 4 holds indices 1 to 3.
        _MainDialogue._Sentences = new string[4];
        _MainDialogue._ChracterLine = new int[4];

        _MainDialogue._Sentences[1] = "Hey pirate! Stop and Surrender";
        _MainDialogue._ChracterLine[1] = 6;

        _MainDialogue._Sentences[2] = "I am a soldier and come to arrest you.";
        _MainDialogue._ChracterLine[2] = 6;

        _MainDialogue._Sentences[3] = "Common. If you can.";
        _MainDialogue._ChracterLine[3] = 1;
    }

    private void AssignAlertDialogue()
    {
        // Only element 1 is filled; the low-health trigger requests that element.
        _AlertDialogue._Sentences = new string[10];
        _AlertDialogue._ChracterLine = new int[10];

        _AlertDialogue._Sentences[1] = "Careful! Our ship is going to wreck.";
        _AlertDialogue._ChracterLine[1] = 2;
    }

    //Utility

    public GameObject getChildGameObject(GameObject fromGameObject, string withName)
    {
        // Passing true includes inactive children. The search also covers the root object itself
        // and returns the first match in the order returned, or null when no object has that name.
        Transform[] ts = fromGameObject.transform.GetComponentsInChildren<Transform>(true);
        foreach (Transform t in ts) 
        {
            if (t.gameObject.name == withName) 
            {
                return t.gameObject;
            }
        }
        return null;
    }
}
