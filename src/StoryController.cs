/*
 * Plays a level's story dialogue. On Awake it reads the stage number and player name from
 * PlayerPrefs, and in campaign mode it rebuilds the sentence, speaker and name arrays of three
 * Dialogue objects before any of them is shown. In every scene except MapTutorial, the opening
 * dialogue starts five seconds in. MeetBossDialogue and WinBossDialogue are the public entry
 * points for the boss encounter and victory. Each dialogue is passed to the DialogueManager on the
 * same GameObject starting from index 1, and the win dialogue also ends the stage as a win once it
 * closes.
 */
using UnityEngine;
using System.Collections;

public class StoryController : MonoBehaviour
{
    /// <summary>
    /// The three dialogues this controller plays. In campaign mode their arrays are replaced in
    /// code; otherwise they keep the contents they already hold, such as values serialized from the
    /// Inspector.
    /// </summary>
    public Dialogue _StartDialogue;
    public Dialogue _MeetBossDialogue;
    public Dialogue _WinBossDialogue;

    /// <summary>
    /// Fetched in StartScript from this same GameObject, so a DialogueManager must sit beside this
    /// component.
    /// </summary>
    private DialogueManager _DialogueManager;
    /// <summary>
    /// Set at the end of StartScript's setup. Each dialogue method checks it and calls StartScript
    /// itself while it is still false.
    /// </summary>
    private bool _ScriptReady;
    /// <summary>
    /// Read once in Awake, and AssignStageDialogue picks its branch from it. A missing key reads as
    /// 0, and 0 or any value above 16 matches no branch, so the dialogues stay unchanged.
    /// </summary>
    private int _PlayingStage;
    /// <summary>
    /// Cached from PlayerPrefs in StartScript and concatenated into several stage sentences.
    /// </summary>
    private string _PlayerName;
    
    void Awake()
    {
        // Must be read before StartScript, because StartScript builds the stage dialogue from this
        // value.
        _PlayingStage = PlayerPrefs.GetInt("PlayingStage");
        StartScript();
    }

    public void StartScript()
    {
        // Loaded before StartAssignDialogue because the stage sentences built there concatenate
        // it.
        _PlayerName = PlayerPrefs.GetString("PlayerName");
        // GetComponent returns null when no DialogueManager is attached, and every later dialogue
        // call dereferences this field.
        _DialogueManager = this.GetComponent<DialogueManager>();
        // The dialogue arrays are rewritten before the ready flag is raised, so no dialogue starts
        // from this script with partly assigned text.
        StartAssignDialogue();
        _ScriptReady = true;
        // Runs last, so any opening-dialogue coroutine it starts works with the finished
        // dialogues.
        CheckStage();
    }

    /// <summary>
    /// Decides from the loaded scene's name whether to play the opening dialogue or remove the
    /// story object.
    /// </summary>
    void CheckStage()
    {
        // Exact string comparison: any scene name other than MapTutorial gets the delayed opening
        // dialogue.
        if (Application.loadedLevelName != "MapTutorial")
        {
            StartCoroutine(StartStageDialogue());
        }
        else
        {
            // Destroys the whole GameObject, including the DialogueManager fetched from it, so no
            // story dialogue runs on the tutorial map. Unity applies Destroy at the end of the
            // frame, not at once.
            Destroy(this.gameObject);
        }
    }

    /// <summary>
    /// Waits five seconds of scaled game time, since WaitForSeconds follows Time.timeScale, and
    /// then tries to show the opening dialogue once.
    /// </summary>
    IEnumerator StartStageDialogue()
    {
        yield return new WaitForSeconds(5);
        // Awake has already set the flag through StartScript, so in normal flow this branch is
        // skipped.
        if (!_ScriptReady)
        {
            StartScript();
        }
        // If another dialogue is on screen when the delay ends, the opening dialogue is dropped,
        // not queued. Length > 1 demands at least one sentence after slot 0; stage 1 builds 3
        // slots, so it passes.
        if (!_DialogueManager._DialogueShowing && _StartDialogue._Sentences.Length > 1)
        {
            // Shows index 1 through the last index. For stage 1's array of length 3 this is
            // StartDialogue(_StartDialogue, 1, 2), which shows two lines.
            _DialogueManager.StartDialogue(_StartDialogue, 1, _StartDialogue._Sentences.Length - 1);
        }
    }

    /// <summary>
    /// Ensures the dialogues are built, then shows the meet-boss lines if nothing else is on
    /// screen.
    /// </summary>
    public void MeetBossDialogue()
    {
        if (!_ScriptReady)
        {
            StartScript();
        }
        // Stages whose branch assigns no meet-boss lines (10, 12 and 15) leave this dialogue as it
        // was. An array with only slot 0 shows nothing.
        if (!_DialogueManager._DialogueShowing && _MeetBossDialogue._Sentences.Length > 1)
        {
            // Stage 2 builds four slots, so this becomes StartDialogue(_MeetBossDialogue, 1, 3)
            // and shows three lines.
            _DialogueManager.StartDialogue(_MeetBossDialogue, 1, _MeetBossDialogue._Sentences.Length - 1);
        }
    }

    /// <summary>
    /// Returns true only when the win dialogue was started and the stage-win coroutine scheduled.
    /// On false, nothing was started and this method has not ended the stage.
    /// </summary>
    public bool WinBossDialogue()
    {
        if (!_ScriptReady)
        {
            StartScript();
        }
        // Same busy and length checks as the other dialogues. Stage 3's win array has length 2, so
        // only slot 1 is shown.
        if (!_DialogueManager._DialogueShowing && _WinBossDialogue._Sentences.Length > 1)
        {
            _DialogueManager.StartDialogue(_WinBossDialogue, 1, _WinBossDialogue._Sentences.Length - 1);
            // StartCoroutine runs the coroutine at once up to its first yield. The wait loop
            // therefore relies on StartDialogue having already set _DialogueShowing by this point.
            StartCoroutine(WinStageAfterDialogue());
            return true;
        }
        return false;
    }

    /// <summary>
    /// The boss win was left to the story: the stage ends as a win once the win dialogue is over.
    /// </summary>
    IEnumerator WinStageAfterDialogue()
    {
        // Polls once per frame until the manager reports that no dialogue is showing.
        while (_DialogueManager._DialogueShowing)
        {
            yield return null;
        }
        // The object is looked up by name when the dialogue closes, so an active GameObject named
        // exactly UI carrying a GameController must exist then.
        GameObject.Find("UI").GetComponent<GameController>().GameEnd(true);
    }

    /// <summary>
    /// Only campaign mode rewrites the dialogues; otherwise all three keep their existing sentences
    /// and names.
    /// </summary>
    void StartAssignDialogue()
    {
        if(GameController._CampaignMode)
        {
            AssignCharacterName(_StartDialogue);
            AssignCharacterName(_MeetBossDialogue);
            AssignCharacterName(_WinBossDialogue);
            // Must come after the name assignment, because several stage sentences read
            // _WinBossDialogue._CharacterName, which has to hold the 20-entry table by then.
            AssignStageDialogue();
        }
    }

    /// <summary>
    /// Gives a dialogue a new 20-entry speaker name table. Each call allocates its own array, so
    /// the three dialogues never share one, and any earlier names are replaced.
    /// </summary>
    void AssignCharacterName(Dialogue dialogue)
    {
        dialogue._CharacterName = new string[20];
        // Slot 0 is the player's captain title, read again from PlayerPrefs and upper-cased, so a
        // stored name abc becomes CAPTAIN ABC.
        dialogue._CharacterName[0] = "CAPTAIN " + PlayerPrefs.GetString("PlayerName").ToUpper();
        // The rest are fixed names. Every speaker number assigned in AssignStageDialogue falls
        // within 0 to 19, the range of this table.
        dialogue._CharacterName[1] = "CAPTAIN YUTH";
        dialogue._CharacterName[2] = "SAILOR DUM";
        dialogue._CharacterName[3] = "PIRATE DANG";
        dialogue._CharacterName[4] = "PIRATE SAMUTH";
        dialogue._CharacterName[5] = "PIRATE KIMHAN";
        dialogue._CharacterName[6] = "PIRATE MARI";
        dialogue._CharacterName[7] = "CAPTAIN JORMTHUP";
        dialogue._CharacterName[8] = "PIRATE THONG";
        dialogue._CharacterName[9] = "PIRATE NAVA";
        dialogue._CharacterName[10] = "PIRATE SHARAMH";
        dialogue._CharacterName[11] = "THREE BROTHERS VARI";
        dialogue._CharacterName[12] = "THREE BROTHERS VARAT";
        dialogue._CharacterName[13] = "THREE BROTHERS VARUT";
        dialogue._CharacterName[14] = "PIRATE PHUSAR";
        dialogue._CharacterName[15] = "PIRATE MAPRAO";
        dialogue._CharacterName[16] = "PIRATE WASU";
        dialogue._CharacterName[17] = "PIRATE SAMI";
        dialogue._CharacterName[18] = "PIRATE KHIRI";
        dialogue._CharacterName[19] = "PIRATE KUMPIR";
    }

    /// <summary>
    /// Replaces sentence and speaker arrays per stage, with _ChracterLine[i] as the speaker number
    /// paired with _Sentences[i]. In every branch, slot 0 of each new array stays unset because the
    /// dialogue methods start at index 1. A dialogue a branch does not touch keeps its previous
    /// arrays.
    /// </summary>
    void AssignStageDialogue()
    {
        // Stage 1 rebuilds all three dialogues: two opening lines, one boss line and three win
        // lines.
        if (_PlayingStage == 1)
        {
            // The two arrays are sized together so each sentence index has a speaker entry; new
            // int[] fills unset speakers with 0.
            _StartDialogue._Sentences = new string[3];
            _StartDialogue._ChracterLine = new int[3];
            _StartDialogue._Sentences[1] = "This is my first journey for being captain. I will do my best like captain Yuth did. ";
            _StartDialogue._ChracterLine[1] = 0;
            _StartDialogue._Sentences[2] = "You can do it!.";
            _StartDialogue._ChracterLine[2] = 2;

            _MeetBossDialogue._Sentences = new string[2];
            _MeetBossDialogue._ChracterLine = new int[2];
            _MeetBossDialogue._Sentences[1] = " You dare to get rid of my followers. Who are you? But you still inexperienced to handle with me, huh?";
            _MeetBossDialogue._ChracterLine[1] = 4;

            _WinBossDialogue._Sentences = new string[4];
            _WinBossDialogue._ChracterLine = new int[4];
            _WinBossDialogue._Sentences[1] = "Who are you and what are you here for?";
            _WinBossDialogue._ChracterLine[1] = 4;
            // The name is fixed into the string here, so a name changed later only shows once
            // StartScript rebuilds the dialogues.
            _WinBossDialogue._Sentences[2] = "My name is " + _PlayerName + " I am looking for a compass of fate which the pirate used to riot up the sea. I will take the compass to Phuket Island.";
            _WinBossDialogue._ChracterLine[2] = 0;
            _WinBossDialogue._Sentences[3] = "Compass of Destiny? It can lead you to the world of the dead momentarily. But you have to pay with your sailor's life.";
            _WinBossDialogue._ChracterLine[3] = 4;
        }
        else if (_PlayingStage == 2)
        {
            // Stage 2 assigns no opening lines, so the start dialogue keeps its previous contents.
            _MeetBossDialogue._Sentences = new string[4];
            _MeetBossDialogue._ChracterLine = new int[4];
            _MeetBossDialogue._Sentences[1] = "You are " + _PlayerName + " I'm waiting for. I have heard that you were looking for a compass of fate?";
            _MeetBossDialogue._ChracterLine[1] = 5;
            _MeetBossDialogue._Sentences[2] = "Yeah I'll put it in where it should be.";
            _MeetBossDialogue._ChracterLine[2] = 0;
            _MeetBossDialogue._Sentences[3] = "Oh, that's it. So if you can beat me, I will tell you where it is and who occupied the compass of fate.";
            _MeetBossDialogue._ChracterLine[3] = 5;

            _WinBossDialogue._Sentences = new string[3];
            _WinBossDialogue._ChracterLine = new int[3];
            _WinBossDialogue._Sentences[1] = "I don't believe I'm losing a new captain like you. As agreed I will tell the address and who occupied the compass of fate.";
            _WinBossDialogue._ChracterLine[1] = 5;
            // Reads name slot 6 from the table AssignCharacterName just built, so the sentence
            // contains that fixed name.
            _WinBossDialogue._Sentences[2] = "The compass is with a golden pirate woman named "+ _WinBossDialogue._CharacterName[6] + " She lives on the Tao island."; 
            _WinBossDialogue._ChracterLine[2] = 5;
        }
        else if (_PlayingStage == 3)
        {
            // Stage 3 rebuilds all three dialogues, with one or two lines after slot 0 in each.
            _StartDialogue._Sentences = new string[2];
            _StartDialogue._ChracterLine = new int[2];
            _StartDialogue._Sentences[1] = "This is the address of pirate. According to the"  + _WinBossDialogue._CharacterName[5] + " has told.";
            _StartDialogue._ChracterLine[1] = 2;

            _MeetBossDialogue._Sentences = new string[3];
            _MeetBossDialogue._ChracterLine = new int[3];
            _MeetBossDialogue._Sentences[1] = "Hello Captain "+ _PlayerName + " I look into your eyes. It filled with courage like I was before I had the compass of fate.";
            _MeetBossDialogue._ChracterLine[1] = 6;
            _MeetBossDialogue._Sentences[2] = "But it's a compass, it has only one owner. If you want it, you have to get rid of me.";
            _MeetBossDialogue._ChracterLine[2] = 6;

            _WinBossDialogue._Sentences = new string[2];
            _WinBossDialogue._ChracterLine = new int[2];
            _WinBossDialogue._Sentences[1] = "Get the compass you're looking for. Remember to use it only when it's needed. Otherwise, you will lose your sailor after using it.";
            _WinBossDialogue._ChracterLine[1] =  6;
        }
        else if (_PlayingStage == 4)
        {
            // Stage 4 sets one opening line, one boss line and two win lines.
            _StartDialogue._Sentences = new string[2];
            _StartDialogue._ChracterLine = new int[2];
            _StartDialogue._Sentences[1] = "I hope there are no obstacles on my way. The compass returned to the Tao island.";
            _StartDialogue._ChracterLine[1] = 0;

            _MeetBossDialogue._Sentences = new string[2];
            _MeetBossDialogue._ChracterLine = new int[2];
            _MeetBossDialogue._Sentences[1] = "You are bringing a compass to the island. You can't go to the island if you do not have the gold key of the island.";
            _MeetBossDialogue._ChracterLine[1] = 7;

            _WinBossDialogue._Sentences = new string[3];
            _WinBossDialogue._ChracterLine = new int[3];
            _WinBossDialogue._Sentences[1] = "Okay, I see your intentions. I'll give you directions to Kut island. You have to travel from here to the north,";
            _WinBossDialogue._ChracterLine[1] = 7;
            _WinBossDialogue._Sentences[2] = "then you will find a large rock filled. Be careful with it It may cause the ship collapsed.";
            _WinBossDialogue._ChracterLine[2] =  7;
        }
        else if (_PlayingStage == 5)
        {
            // Stage 5's opening has five slots, so StartDialogue receives the range 1 to 4.
            _StartDialogue._Sentences = new string[5];
            _StartDialogue._ChracterLine = new int[5];
            // Slot 7 is read from the win dialogue's table. The start dialogue holds an identical
            // table of its own, so either gives the same text.
            _StartDialogue._Sentences[1] = "Captain " + _PlayerName + "The "+ _WinBossDialogue._CharacterName[7] + " told us to come here,";
            _StartDialogue._ChracterLine[1] = 2;
            _StartDialogue._Sentences[2] = "why did not we meet it? " + _WinBossDialogue._CharacterName[7] + " Tell us, should we go back? Captain";
            _StartDialogue._ChracterLine[2] = 2;
            _StartDialogue._Sentences[3] = "Do not have to worry. We're on the right track, let's get in!";
            _StartDialogue._ChracterLine[3] = 0;
            _StartDialogue._Sentences[4] = "Roger that!";
            _StartDialogue._ChracterLine[4] = 2;

            _MeetBossDialogue._Sentences = new string[5];
            _MeetBossDialogue._ChracterLine = new int[5];
            _MeetBossDialogue._Sentences[1] = "I'm looking for the gold key of the island.";
            _MeetBossDialogue._ChracterLine[1] = 0;
            _MeetBossDialogue._Sentences[2] = "The key to pass to the Phuket island Isn't it?";
            _MeetBossDialogue._ChracterLine[2] = 8;
            _MeetBossDialogue._Sentences[3] = "Yes, bring it to me, I need to bring the compass of destiny to the Phuket island.";
            _MeetBossDialogue._ChracterLine[3] = 0;
            _MeetBossDialogue._Sentences[4] = "Hmm, I know you have a compass of fate? I want to get it right now. Give it to me!";
            _MeetBossDialogue._ChracterLine[4] = 8;

            _WinBossDialogue._Sentences = new string[3];
            _WinBossDialogue._ChracterLine = new int[3];
            _WinBossDialogue._Sentences[1] = "I want to tell you the truth that there is no gold key that you want.";
            _WinBossDialogue._ChracterLine[1] = 8;
            _WinBossDialogue._Sentences[2] = "No need to use gold key because even you have a compass of fate, you can enter the island easily.";
            _WinBossDialogue._ChracterLine[2] = 8;
        }
        else if (_PlayingStage == 6)
        {
            // Stage 6 leaves the opening dialogue untouched and sets only the two boss dialogues.
            _MeetBossDialogue._Sentences = new string[4];
            _MeetBossDialogue._ChracterLine = new int[4];
            _MeetBossDialogue._Sentences[1] = "Hey !! Stop, I heard that you're still taking the compass to Phuket island.";
            _MeetBossDialogue._ChracterLine[1] = 9;
            _MeetBossDialogue._Sentences[2] = "Yes, I will keep it and don't let anyone use it in wrong way.";
            _MeetBossDialogue._ChracterLine[2] = 0;
            _MeetBossDialogue._Sentences[3] = "So on, you have to defeat me first.";
            _MeetBossDialogue._ChracterLine[3] = 9;

            _WinBossDialogue._Sentences = new string[4];
            _WinBossDialogue._ChracterLine = new int[4];
            _WinBossDialogue._Sentences[1] = "Why don't you get rid of me? I'm indebted to your life. I will repay you by giving you this.";
            _WinBossDialogue._ChracterLine[1] = 9;
            _WinBossDialogue._Sentences[2] = "Take this Pistrol of destroyer.";
            _WinBossDialogue._ChracterLine[2] = 9;
            _WinBossDialogue._Sentences[3] = "It will help you fight the surroundings that will hurt you easily. Just one shot only.";
            _WinBossDialogue._ChracterLine[3] = 9;
        }
        else if (_PlayingStage == 7)
        {
            _StartDialogue._Sentences = new string[4];
            _StartDialogue._ChracterLine = new int[4];
            _StartDialogue._Sentences[1] = "How can it shoot? There is no bullet box.";
            _StartDialogue._ChracterLine[1] = 2;
            _StartDialogue._Sentences[2] = "Never mind. Now, it's time to bring the compass to the island. Your duty is watching out for pirates.";
            _StartDialogue._ChracterLine[2] = 0;
            _StartDialogue._Sentences[3] = "Yes, sir.";
            _StartDialogue._ChracterLine[3] = 2;

            _MeetBossDialogue._Sentences = new string[4];
            _MeetBossDialogue._ChracterLine = new int[4];
            _MeetBossDialogue._Sentences[1] = "I can touch that. You bring the compass of fate with.";
            _MeetBossDialogue._ChracterLine[1] = 10;
            _MeetBossDialogue._Sentences[2] = "I brought it back to the Phuket island This is so that the pirates can not be used in the wrong way.";
            _MeetBossDialogue._ChracterLine[2] = 0;
            _MeetBossDialogue._Sentences[3] = "Hahaha Let's see if you can do it.";
            _MeetBossDialogue._ChracterLine[3] = 10;

            _WinBossDialogue._Sentences = new string[5];
            _WinBossDialogue._ChracterLine = new int[5];
            _WinBossDialogue._Sentences[1] = "You are worth with this compass. You don't need to leave it in this island anymore.";
            _WinBossDialogue._ChracterLine[1] = 10 ;
            _WinBossDialogue._Sentences[2] = "Please keep it safe and then the compass will help you without losing another of your sailor.";
            _WinBossDialogue._ChracterLine[2] = 10;
            _WinBossDialogue._Sentences[3] = "Before going to other island, I want you to get rid of 3 pirate brothers on the Changisland, Pai island, Phangan island";
            _WinBossDialogue._ChracterLine[3] = 10;
            _WinBossDialogue._Sentences[4] = "These pirates are immoral. They get rid of everyone around here, even pirates.";
            _WinBossDialogue._ChracterLine[4] = 10;
        }
        else if (_PlayingStage == 8)
        {
            // Stage 8 sets only the boss dialogues, as stages 6 and 9 do.
            _MeetBossDialogue._Sentences = new string[4];
            _MeetBossDialogue._ChracterLine = new int[4];
            _MeetBossDialogue._Sentences[1] = "You are one of the three pirates of Vengeance.";
            _MeetBossDialogue._ChracterLine[1] = 0;
            _MeetBossDialogue._Sentences[2] = "Yes, i am the big brother of the Andaman Peninsula.";
            _MeetBossDialogue._ChracterLine[2] = 11;
            _MeetBossDialogue._Sentences[3] = "Why do you come here? Do you want to be a sea ghost in my peninsula, huh?";
            _MeetBossDialogue._ChracterLine[3] = 11;

            _WinBossDialogue._Sentences = new string[4];
            _WinBossDialogue._ChracterLine = new int[4];
            _WinBossDialogue._Sentences[1] = "Why I'm losing. I always think that the sword would protect me all the time I use it.";
            _WinBossDialogue._ChracterLine[1] = 11;
            _WinBossDialogue._Sentences[2] = "Sword?";
            _WinBossDialogue._ChracterLine[2] = 0;
            _WinBossDialogue._Sentences[3] = "Yes. I get it from my brother, it will help me only point it to the head of the ship and blessed to the god.";
            _WinBossDialogue._ChracterLine[3] = 11;
        }
        else if (_PlayingStage == 9)
        {
            // Stage 9 gives each boss dialogue a single line, the smallest arrays that still pass
            // the Length > 1 check.
            _MeetBossDialogue._Sentences = new string[2];
            _MeetBossDialogue._ChracterLine = new int[2];
            _MeetBossDialogue._Sentences[1] = "Hahaha, my brother is really crazy Because of its authenticity. So he made it worse. I will show myself I am the master of this peninsula.";
            _MeetBossDialogue._ChracterLine[1] = 12;

            _WinBossDialogue._Sentences = new string[2];
            _WinBossDialogue._ChracterLine = new int[2];
            _WinBossDialogue._Sentences[1] = "This sword is an artificial one.";
            _WinBossDialogue._ChracterLine[1] = 12;
        }
        else if (_PlayingStage == 10)
        {
            // Stage 10 assigns no meet-boss lines, so MeetBossDialogue shows whatever that
            // dialogue already held.
            _StartDialogue._Sentences = new string[2];
            _StartDialogue._ChracterLine = new int[2];
            _StartDialogue._Sentences[1] = "This is the place where the Red Pirates hiding.";
            _StartDialogue._ChracterLine[1] = 0;

            // Eleven slots give the longest run of any stage: StartDialogue is called with 1 and
            // 10.
            _WinBossDialogue._Sentences = new string[11];
            _WinBossDialogue._ChracterLine = new int[11];
            _WinBossDialogue._Sentences[1] = "Thank you Captain...";
            _WinBossDialogue._ChracterLine[1] = 13;
            // This sentence is the player's name alone, spoken by speaker 0.
            _WinBossDialogue._Sentences[2] = _PlayerName;
            _WinBossDialogue._ChracterLine[2] = 0;
            _WinBossDialogue._Sentences[3] = "Captain " + _PlayerName + " Thank you to help me from Captain Red's prison. " ;
            _WinBossDialogue._ChracterLine[3] = 13;
            _WinBossDialogue._Sentences[4] = "I am one of the three brothers of Vengeance. For helping me I will pay this to you. Hope it help you in times of crisis.";
            _WinBossDialogue._ChracterLine[4] = 13;
            _WinBossDialogue._Sentences[5] = "Hey, sir.Just a moment, I've heard the crew of the Red Pirates talking about there is captain trying to overcome the red pirates.";
            _WinBossDialogue._ChracterLine[5] = 13;
            _WinBossDialogue._Sentences[6] = "But he can't, so the Red Pirates take him to one place. But don't ask me his name, the crew didn't talk about that.";
            _WinBossDialogue._ChracterLine[6] = 13;
            _WinBossDialogue._Sentences[7] = "His named Captain Yutsu. He is my captain. Can you tell me where the ship is?";
            _WinBossDialogue._ChracterLine[7] = 0;
            _WinBossDialogue._Sentences[8] = "Hmm I don't know exactly about where he take captain Yutsu go.";
            _WinBossDialogue._ChracterLine[8] = 13;
            _WinBossDialogue._Sentences[9] = "But, I've heard that the Red Pirates are looking for scary deep water creatures";
            _WinBossDialogue._ChracterLine[9] = 13;
            _WinBossDialogue._Sentences[10] = "that eat human and engulf the boat as well. I just know this. Good luck";
            _WinBossDialogue._ChracterLine[10] =  13;
        }
        else if (_PlayingStage == 11)
        {
            // Stage 11 rebuilds all three dialogues, with four opening lines shown as 1 to 4.
            _StartDialogue._Sentences = new string[5];
            _StartDialogue._ChracterLine = new int[5];
            _StartDialogue._Sentences[1] = "This place is so beauti...";
            _StartDialogue._ChracterLine[1] = 2;
            _StartDialogue._Sentences[2] = "!!!!!!";
            _StartDialogue._ChracterLine[2] = 2;
            _StartDialogue._Sentences[3] = "What is it? What a big hit under our ship.";
            _StartDialogue._ChracterLine[3] = 2;
            _StartDialogue._Sentences[4] = "It is a giant animal as young brother has told me.";
            _StartDialogue._ChracterLine[4] = 0;

            _MeetBossDialogue._Sentences = new string[3];
            _MeetBossDialogue._ChracterLine = new int[3];
            _MeetBossDialogue._Sentences[1] = "You came here to meet the chief of the red pirates, right?";
            _MeetBossDialogue._ChracterLine[1] = 14;
            _MeetBossDialogue._Sentences[2] = "But sorry, the Captain of the Red Pirates is not here. And you can't go out of this place.";
            _MeetBossDialogue._ChracterLine[2] = 14;

            _WinBossDialogue._Sentences = new string[3];
            _WinBossDialogue._ChracterLine = new int[3];
            _WinBossDialogue._Sentences[1] = "Haha, even I defeated. I won't tell you where the Captain of the Red Pirates is?";
            _WinBossDialogue._ChracterLine[1] = 14;
            _WinBossDialogue._Sentences[2] = "And hopefully the other Red captain's boss will tell you hahaha...";
            _WinBossDialogue._ChracterLine[2] = 14;
        }
        else if (_PlayingStage == 12)
        {
            // Stage 12 sets only the opening and win dialogues.
            _StartDialogue._Sentences = new string[2];
            _StartDialogue._ChracterLine = new int[2];
            _StartDialogue._Sentences[1] = "It must be here that the red pirates. Like we've been traveling with Captain Yuth.";
            _StartDialogue._ChracterLine[1] = 2;

            _WinBossDialogue._Sentences = new string[3];
            _WinBossDialogue._ChracterLine = new int[3];
            _WinBossDialogue._Sentences[1] = "No one intervenes. Tell the position of the Red Pirates. Captain";
            _WinBossDialogue._ChracterLine[1] = 2;
            _WinBossDialogue._Sentences[2] = "........";
            _WinBossDialogue._ChracterLine[2] = 0;
        }
        else if (_PlayingStage == 13)
        {
            // Stage 13's win dialogue switches speakers partway, from 3 to 1 and then 0, so not
            // all seven slots belong to the boss.
            _StartDialogue._Sentences = new string[2];
            _StartDialogue._ChracterLine = new int[2];
            _StartDialogue._Sentences[1] = "Be careful, this is a very narrow place and it is also a risk that we will be pirated by the pirates.";
            _StartDialogue._ChracterLine[1] = 0;

            _MeetBossDialogue._Sentences = new string[4];
            _MeetBossDialogue._ChracterLine = new int[4];
            _MeetBossDialogue._Sentences[1] = "You have come a long way. But not far enough to stop me.";
            _MeetBossDialogue._ChracterLine[1] = 3;
            _MeetBossDialogue._Sentences[2] = "I came to stop the Red Captain and I will help Captain";
            _MeetBossDialogue._ChracterLine[2] = 0;
            _MeetBossDialogue._Sentences[3] = "These guys are really naive. Let me teach you all the time.";
            _MeetBossDialogue._ChracterLine[3] = 3;

            _WinBossDialogue._Sentences = new string[7];
            _WinBossDialogue._ChracterLine = new int[7];
            _WinBossDialogue._Sentences[1] = "Compass of Fate, Pistol of destroyer and Sword of venge. Three of these things belonged to the pirate.";
            _WinBossDialogue._ChracterLine[1] =  3;
            _WinBossDialogue._Sentences[2] = "Controller of Pirate Rules and Protection of the Sea One day the pirates were murdered.";
            _WinBossDialogue._ChracterLine[2] =  3;
            _WinBossDialogue._Sentences[3] = "But one day I met the pirates. The name of the pirate is the Y...";
            _WinBossDialogue._ChracterLine[3] =  3;
            _WinBossDialogue._Sentences[4] = "Pang!!";
            _WinBossDialogue._ChracterLine[4] = 1;
            _WinBossDialogue._Sentences[5] = "Captain Yuth!";
            _WinBossDialogue._ChracterLine[5] = 0;
            _WinBossDialogue._Sentences[6] = "Finally, the Red Pirates are legendary. This ship will bring it to the army itself.";
            _WinBossDialogue._ChracterLine[6] = 1;
        }
        else if(_PlayingStage == 14)
        { 
            // Stage 14 sets only the boss dialogues, all spoken as name slot 17.
            _MeetBossDialogue._Sentences = new string[3];
            _MeetBossDialogue._ChracterLine = new int[3];
            _MeetBossDialogue._Sentences[1] = "Previously, I met a pirate ship. They robbed my henchman. But I saw the captain on that ship. Wearing army uniforms like you.";
            _MeetBossDialogue._ChracterLine[1] = 17;
            _MeetBossDialogue._Sentences[2] = "So you would be the same ship. I will take you hostage. To negotiate with you.";
            _MeetBossDialogue._ChracterLine[2] = 17;

            _WinBossDialogue._Sentences = new string[3];
            _WinBossDialogue._ChracterLine = new int[3];
            // Reads slot 17 of this dialogue's own name table while its arrays are being replaced.
            // Only _Sentences and _ChracterLine change here, so the table is intact.
            _WinBossDialogue._Sentences[1] = "The Pirate " + _WinBossDialogue._CharacterName[17] +" will refer to";
            _WinBossDialogue._ChracterLine[1] = 17;
            _WinBossDialogue._Sentences[2] = "Captain ButI still do not understand why the captain Yuth robbed these pirates.";
            _WinBossDialogue._ChracterLine[2] = 17;
        }
        else if (_PlayingStage == 15)
        {
            // Stage 15 sets only the opening dialogue; both boss dialogues keep their previous
            // contents.
            _StartDialogue._Sentences = new string[3];
            _StartDialogue._ChracterLine = new int[3];
            _StartDialogue._Sentences[1] =  "Here is full of ruins. Hope is not the captain Yuth's actions.";
            _StartDialogue._ChracterLine[1] = 0;
            _StartDialogue._Sentences[2] = "I hope so.";
            _StartDialogue._ChracterLine[2] = 2;

        }
        else if (_PlayingStage == 16)
        {
            _StartDialogue._Sentences = new string[2];
            _StartDialogue._ChracterLine = new int[2];
            _StartDialogue._Sentences[1] = "Why is this so quiet.";
            _StartDialogue._ChracterLine[1] = 2;

            _MeetBossDialogue._Sentences = new string[10];
            _MeetBossDialogue._ChracterLine = new int[10];
            _MeetBossDialogue._Sentences[1] = "Why did you kill the red captain You taught us not to kill anyone.";
            _MeetBossDialogue._ChracterLine[1] = 0;
            _MeetBossDialogue._Sentences[2] = "Kill it, I call it sacrifice In order to relieve the resentment of this ship that was abandoned by the captain. I have to dive into the deep sea.";
            _MeetBossDialogue._ChracterLine[2] = 1;
            _MeetBossDialogue._Sentences[3] = "What are you talking about?";
            _MeetBossDialogue._ChracterLine[3] = 0;
            _MeetBossDialogue._Sentences[4] = "Haha, it's the rays of destruction. It will burn all the ships that come near.";
            _MeetBossDialogue._ChracterLine[4] = 1;
            _MeetBossDialogue._Sentences[5] = "And I heard that. You possess the compass of fate. Pistol of Extermination and Sword of Vengeance Bring it to me, and I will let you go.";
            _MeetBossDialogue._ChracterLine[5] = 1;
            _MeetBossDialogue._Sentences[6] = "What do you want it to be?";
            _MeetBossDialogue._ChracterLine[6] = 0;
            _MeetBossDialogue._Sentences[7] = "You hear the story of the assassin of the pirate. The pirates are the ones who hijacked my pirate.";
            _MeetBossDialogue._ChracterLine[7] = 1;
            _MeetBossDialogue._Sentences[8] = "In order to be above the pirates. How about the ocean? And I will use all the pirates to take possession of it.";
            _MeetBossDialogue._ChracterLine[8] = 1;
            _MeetBossDialogue._Sentences[9] = "And you will be the first pirate. To be served";
            _MeetBossDialogue._ChracterLine[9] = 1;

            _WinBossDialogue._Sentences = new string[3];
            _WinBossDialogue._ChracterLine = new int[3];
            _WinBossDialogue._Sentences[1] = "I will die, but I still have many followers in the ocean who follow my ideology. And they will never stop until they have covered the ocean.";
            _WinBossDialogue._ChracterLine[1] = 1;
            _WinBossDialogue._Sentences[2] = "Well, my crew and I will get rid of those pirates.";
            _WinBossDialogue._ChracterLine[2] = 0;
        }
    }
}
