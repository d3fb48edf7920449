/*
 * Runs the daily quests: a fixed set of slots, one per quest panel, each with a type, progress,
 * stage and claimed flag. These values live in PlayerPrefs under keys ending in the slot index,
 * and the public arrays are reloaded from there each time the UI refreshes. Awake rolls new quests
 * on first run or when the calendar date has changed, then draws the list. Slot 0 is always type
 * 0, and its progress counts the other slots that have been claimed. Claiming a slot sets its flag
 * and hands out a reward that grows with the player level.
 */
using UnityEngine;
using System;
using System.Globalization;
using UnityEngine.UI;
using System.Text;

namespace QuestGroup
{
    public class QuestController : MonoBehaviour
    {
        [Header("Script")]
        [SerializeField] private QuestDatabase _QuestDatabaseScript;

        //===I=N=T=E=R=F=A=C=E==

        //UI
        [Header("UI")]
        [Header("Quest Panel")]
        [SerializeField] private GameObject[] _QuestPanel;
        /// <summary>
        /// These UI arrays are indexed by slot, in parallel with _QuestPanel, so each needs at
        /// least _QuestPanel.Length entries.
        /// </summary>
        [SerializeField] private Text[] _QuestNameText;
        [SerializeField] private Text[] _QuestDescriptionText;
        [SerializeField] private Button[] _QuestRewardButton;
        [SerializeField] private Text[] _QuestRewardText;

        [SerializeField] private Image[] _QuestSign;
        [SerializeField] private Image[] _QuestProgressBar;

        /// <summary>
        /// Objects that show either "COMPLETED" or an "x/y" progress text; each needs a CanvasGroup
        /// and a Text component.
        /// </summary>
        [SerializeField]private GameObject[] _QuestCompletedText;

        [Header("Audio")]
        [SerializeField] private AudioClip _QuestSuccessAudio;
        [SerializeField] private AudioClip _NewQuestAudio;

        //==N=O=N=--=S=E=R=I=A=L=I=Z=E=====

        [Header("Non serialize")]
        public int[] _CurrentQuestType;
        public int[] _CurrentQuestProgressAmount;
        public int[] _CurrentQuestTargetAmount;
        public int[] _CurrentQuestStage;
        /// <summary>
        /// 1 once the slot's reward has been claimed, otherwise 0.
        /// </summary>
        public int[] _CurrentQuestCompleted;

        /// <summary>
        /// Read only in Awake, so a level gained later does not change rewards until this component
        /// loads again.
        /// </summary>
        private int _PlayerLevel;
        /// <summary>
        /// Counts the slots whose reward can be claimed right now; it drives the notice sign.
        /// </summary>
        public int _QuestCompletedAmount;
        private AudioSource _AudioSource;

        /// <summary>
        /// Static so QuestEvent can loop over the slots without a reference to this component.
        /// </summary>
        public static int _QuestSize = 0;


        void Awake() //Load all the needed data here
        {
            // The number of panels sets the number of slots. Every PlayerPrefs key and array index
            // below runs from 0 to _QuestSize - 1.
            _QuestSize = _QuestPanel.Length;

            AssignArraySize();

            // Needs a scene object named "Audio Source" with an AudioSource; reward sounds play
            // through it.
            _AudioSource = GameObject.Find("Audio Source").GetComponent<AudioSource>();
            if (PlayerPrefs.HasKey("PlayerLevel"))
            { _PlayerLevel = PlayerPrefs.GetInt("PlayerLevel"); }
            else
            {
                PlayerData.Instance.SaveInt("PlayerLevel", 1);
                _PlayerLevel = PlayerPrefs.GetInt("PlayerLevel");
            }

            // Must run before the loads, because they read the keys that a first-run reset writes.
            CheckFirstTime();

            LoadAllQuestType();
            LoadQuestProgress();
            LoadQuestIsCompleted();
            // Targets come from the database indexed by type, so the types have to be loaded
            // first.
            LoadAllQuestTarget();
            LoadAllQuestStage();

            // Runs after the loads. If the day has changed, ResetAllQuest rerolls every slot and
            // redraws the UI from the new keys.
            CheckDifferenceDate();

            UpdateAllQuestUI();
            QuestTypeChecking();
        }

        void AssignArraySize()
        {
            _CurrentQuestType = new int[_QuestSize];
            _CurrentQuestProgressAmount = new int[_QuestSize];
            _CurrentQuestTargetAmount = new int[_QuestSize];
            _CurrentQuestStage = new int[_QuestSize];
            _CurrentQuestCompleted = new int[_QuestSize];
        }

        void CheckFirstTime()
        {
            // Slot 0's type key is written by every reset, so its absence means quests were never
            // rolled.
            if (!PlayerPrefs.HasKey("CurrentQuestType0"))
            {
                ResetAllQuest();
            }
        }

        void CheatProgress(int questNO)
        {
            PlayerPrefs.SetInt("CurrentQuestProgress" + questNO, _CurrentQuestTargetAmount[questNO]);
            UpdateAllQuestUI();
        }

        /// <summary>
        /// Types are loaded before targets because each target is looked up by its slot's type.
        /// </summary>
        void LoadAllQuestData()
        {
            LoadAllQuestType();
            LoadAllQuestTarget();
            LoadAllQuestStage();
            LoadQuestProgress();
            LoadQuestIsCompleted();
        }

        void LoadAllQuestType()
        {
            for (int i = 0; i <= _QuestSize - 1; i++)
            { _CurrentQuestType[i] = LoadCurrentQuestTypeFromPlayerPrefs(i); }            
        }

        void LoadAllQuestTarget()
        {
            for (int i = 0; i <= _QuestSize - 1; i++)
            { _CurrentQuestTargetAmount[i] = _QuestDatabaseScript._QuestTargetAmountStart[_CurrentQuestType[i]]; }
        }

        void LoadAllQuestStage()
        {
            for (int i = 0; i <= _QuestSize - 1; i++)
            { _CurrentQuestStage[i] = LoadCurrentQuestStage(i); }
        }

        void LoadQuestProgress()
        {
            for (int i = 0; i <= _QuestSize - 1; i++)
            { _CurrentQuestProgressAmount[i] = LoadCurrentQuestProgressAmount(i); }            
        }

        void LoadQuestIsCompleted()
        {
            for (int i = 0; i <= _QuestSize - 1; i++)
            { _CurrentQuestCompleted[i] = LoadCurrentQuestIsCompleted(i); }
        }

        int LoadCurrentQuestTypeFromPlayerPrefs(int questNO)
        {
            int _LoadCurrentQuestType = PlayerPrefs.GetInt("CurrentQuestType" + questNO);
            return _LoadCurrentQuestType;
        }

        int LoadCurrentQuestProgressAmount(int questNO)
        {
            // A missing key is written as 0 first, so the slot has a stored value from then on.
            if (!PlayerPrefs.HasKey("CurrentQuestProgress" + questNO) || PlayerPrefs.GetString("CurrentQuestProgress") == null)
            { PlayerData.Instance.SaveInt("CurrentQuestProgress" + questNO, 0); }
            int _CurrentQuestProgressAmount = PlayerPrefs.GetInt("CurrentQuestProgress" + questNO);
            return _CurrentQuestProgressAmount;
        }

        int LoadCurrentQuestIsCompleted(int questNO)
        {
            if (!PlayerPrefs.HasKey("CurrentQuestCompleted" + questNO) || PlayerPrefs.GetString("CurrentQuestCompleted") == null)
            { PlayerData.Instance.SaveInt("CurrentQuestCompleted" + questNO, 0); }
            int _CurrentQuestCompleted = PlayerPrefs.GetInt("CurrentQuestCompleted" + questNO);
            return _CurrentQuestCompleted;
        }

        int LoadCurrentQuestStage(int questNO)
        {
            int _CurrentQuestStage = PlayerPrefs.GetInt("CurrentQuestStage" + questNO);
            return _CurrentQuestStage;
        }

        void RandomQuestType(int questNO)
        {
            if (questNO >0) //Starting from number 1 cause 0 is forbidden to be generated!
            {
                // Random.Range with int bounds leaves out the maximum, so with 20 quest names the
                // type falls between 1 and 19. Type 0 is kept for slot 0.
                PlayerData.Instance.SaveInt("CurrentQuestType" + questNO, Mathf.FloorToInt(UnityEngine.Random.Range(1, _QuestDatabaseScript._QuestName.Length)));
            }
            else
            {
                PlayerData.Instance.SaveInt("CurrentQuestType" + questNO, 0);
            }            
        }

        void RandomQuestStage(int questNO)
        {
            // With no stage stored yet, or stage 0, every slot is bound to stage 1.
            if (PlayerPrefs.GetInt("CurrentStage") > 0)
            {
                int _QuestType = PlayerPrefs.GetInt("CurrentQuestType" + questNO);
                int _RandomStage = 0;
                // These three types keep stage 0, which lets them advance in any stage.
                if (_QuestType != 9 && _QuestType != 13 && _QuestType != 17)
                {
                    // The upper bound is left out, so with CurrentStage 5 the stage falls between
                    // 1 and 4.
                    _RandomStage = Mathf.FloorToInt(UnityEngine.Random.Range(1, PlayerPrefs.GetInt("CurrentStage")));
                }
                
                PlayerData.Instance.SaveInt("CurrentQuestStage" + questNO, _RandomStage);
            }
            else
            {
                PlayerData.Instance.SaveInt("CurrentQuestStage" + questNO, 1);
            }
        }

        void ResetProgress(int questNO)
        {
            PlayerData.Instance.SaveInt("CurrentQuestProgress" + questNO, 0);            
        }

        void ResetQuestCompleted(int questNO)
        {
            PlayerData.Instance.SaveInt("CurrentQuestCompleted" + questNO, 0);
        }

        void ResetCurrentQuestProgress(int questNO)
        {
            PlayerData.Instance.SaveInt("CurrentQuestProgress" + questNO, 0);

        }

        void ResetAllQuest()
        {
            for (int i = 0; i < (_QuestSize); i++)
            {
                ResetProgress(i);
                // The type is saved before the stage is rolled, because RandomQuestStage reads the
                // new type to decide whether the slot stays unbound.
                RandomQuestType(i);
                RandomQuestStage(i);                
                ResetQuestCompleted(i);
            }

            QuestTypeChecking();
            UpdateAllQuestUI();
            // Stores the reset time in the invariant culture, the format CheckDifferenceDate
            // parses.
            PlayerData.Instance.SaveString("LastActiveDate", Convert.ToString(DateTime.Now, CultureInfo.InvariantCulture));
        }

        void ResetAllQuestManual()
        {
            for (int i = 0; i < (_QuestSize); i++)
            {
                ResetProgress(i);
                // Sets each slot's type to its own index, so slot 0 keeps type 0 and slot 3 gets
                // type 3, instead of a random roll.
                PlayerData.Instance.SaveInt("CurrentQuestType" + i, i);             
                RandomQuestStage(i);
                ResetQuestCompleted(i);
            }

            UpdateAllQuestUI();
            PlayerData.Instance.SaveString("LastActiveDate", Convert.ToString(DateTime.Now, CultureInfo.InvariantCulture));
        }

        void SaveCurrentQuestProgress(int questNO, int value)
        {
            PlayerData.Instance.SaveInt("CurrentQuestProgress" + questNO, value);
        }

        void SaveCompletedQuest(int questNO)
        {
            _CurrentQuestCompleted[questNO] = 1;
            PlayerData.Instance.SaveInt("CurrentQuestCompleted" + questNO, 1);
        }

        /// <summary>
        /// A slot bound to a stage only advances when the type matches and the player is in that
        /// stage. A slot with stage 0 advances in any stage when the type matches.
        /// </summary>
        public void IncreaseQuestProgress(int questType)
        {
            for (int i = 0; i <= _QuestSize - 1; i++)
            {
                // Stage and type are read from PlayerPrefs, not the arrays, so a stage rolled
                // since the last reload still counts.
                if (PlayerPrefs.GetInt("CurrentQuestStage" + i) != 0)
                {
                    if (questType == PlayerPrefs.GetInt("CurrentQuestType" + i) && PlayerPrefs.GetInt("CurrentStage") == PlayerPrefs.GetInt("CurrentQuestStage" + i))
                    {
                        UpdateProgress(i, 1);
                    }
                }
                else if (questType == PlayerPrefs.GetInt("CurrentQuestType" + i))
                {
                    UpdateProgress(i, 1);
                }
            }
            // Progress is only saved here, so the refresh reloads it and shows the new counts.
            UpdateAllQuestUI();        
        }

        void UpdateProgress(int questNO, int increaseAmount)
        {
            // Adds to the stored value without touching the UI; callers refresh when they are
            // done.
            SaveCurrentQuestProgress(questNO, PlayerPrefs.GetInt("CurrentQuestProgress" + questNO) + increaseAmount);
        }

        public void UpdateAllQuestUI()
        {
            // Reloads every slot from PlayerPrefs, so changes saved by QuestEvent or ReceiveReward
            // show up here.
            LoadAllQuestData();
            // Recomputes slot 0 on every refresh, so its progress follows the number of claimed
            // slots.
            CheckClearAllDailyQuest();

            // The text, images and buttons exist only in the main menu. In other scenes the
            // refresh stops after reloading and recounting.
            if (Application.loadedLevelName == "Mainmenu")
            {
                // Reset before the loop, because UpdateReceiveButton adds 1 for each claimable
                // slot.
                _QuestCompletedAmount = 0;
                int i;

                //Update all quest interface
                for (i = 0; i < _QuestSize; i++)
                {

                    int _QuestType = _CurrentQuestType[i];
                    _QuestNameText[i].text = _QuestDatabaseScript._QuestName[_QuestType];
                    // Appends the stored progress and the target, for example "... 3/10".
                    _QuestDescriptionText[i].text = _QuestDatabaseScript._QuestDescription[_QuestType] +" "+ PlayerPrefs.GetInt("CurrentQuestProgress" + i)+"/"+ _QuestDatabaseScript._QuestTargetAmountStart[_QuestType];
                    _QuestRewardText[i].text = RewardText(_QuestDatabaseScript._QuestRewardType[_QuestType]);
                    _QuestSign[i].sprite = _QuestDatabaseScript._QuestSign[_QuestType];
                    // Multiplying by 1f makes this float division; progress 3 of target 10 fills
                    // 0.3 of the bar.
                    _QuestProgressBar[i].fillAmount = ((PlayerPrefs.GetInt("CurrentQuestProgress" + i) *1f) / (_QuestDatabaseScript._QuestTargetAmountStart[_QuestType]*1f));
                    UpdateReceiveButton(i);
                }

                // Runs after every slot has been counted, so the sign reflects the full list.
                UpdateNoticeSign();
            }
        }

        void UpdateReceiveButton(int questNO)
        {
            int _QuestType = _CurrentQuestType[questNO];
            // A claimed slot is moved to sibling index 11 in its parent and shows a disabled
            // "RECEIVED" button. Otherwise the slot is claimable once its stored progress reaches
            // the target.
            if (PlayerPrefs.GetInt("CurrentQuestCompleted" + questNO) == 1)
            {
                _QuestPanel[questNO].transform.SetSiblingIndex(11);
                _QuestRewardButton[questNO].interactable = false;
                getChildGameObject(_QuestRewardButton[questNO].gameObject, "Quest Receive Text").GetComponent<Text>().text = "RECEIVED";
                _QuestCompletedText[questNO].GetComponent<CanvasGroup>().alpha = 1;
                _QuestCompletedText[questNO].GetComponent<Text>().text = "COMPLETED";
            }
            else if (PlayerPrefs.GetInt("CurrentQuestProgress" + questNO) >= (_CurrentQuestTargetAmount[questNO])
                && PlayerPrefs.GetInt("CurrentQuestCompleted" + questNO) == 0)
            {
                _QuestCompletedAmount++;
                _QuestRewardButton[questNO].interactable = true;
                getChildGameObject(_QuestRewardButton[questNO].gameObject, "Quest Receive Text").GetComponent<Text>().text = "RECEIVE";
                _QuestCompletedText[questNO].GetComponent<CanvasGroup>().alpha = 1;
                _QuestCompletedText[questNO].GetComponent<Text>().text = "COMPLETED";
            }
            else
            {
                // Still in progress: the button stays disabled and the text shows progress against
                // the database target, for example "2/5".
                _QuestRewardButton[questNO].interactable = false;
                getChildGameObject(_QuestRewardButton[questNO].gameObject, "Quest Receive Text").GetComponent<Text>().text = "RECEIVE";
                _QuestCompletedText[questNO].GetComponent<CanvasGroup>().alpha = 1;
                _QuestCompletedText[questNO].GetComponent<Text>().text = "" + PlayerPrefs.GetInt("CurrentQuestProgress" + questNO) + "/" + _QuestDatabaseScript._QuestTargetAmountStart[_QuestType];
            }
        }

        void UpdateNoticeQuest(bool isActive)
        {
            GameObject.Find("Canvas").GetComponent<NoticeSignManager>().UpdateNoticeSignMission(isActive);
        }

        void UpdateNoticeSign()
        {
            if (_QuestCompletedAmount > 0)
            {
                UpdateNoticeQuest(true);
            }
            else
            {
                UpdateNoticeQuest(false);
            }
        }

        public void ReceiveReward(int questNO)
        {
            // The button is disabled first, so pressing it again before the refresh cannot claim
            // twice.
            _QuestRewardButton[questNO].interactable = false;
            // Only the saved flag is set here; the refresh below reloads it into the array and
            // shows "RECEIVED".
            PlayerData.Instance.SaveInt("CurrentQuestCompleted" + questNO, 1);
            _AudioSource.PlayOneShot(_QuestSuccessAudio);
            // The reward comes from the slot's quest type through the database's reward type list.
            ShowRewardPanelAndSave(_QuestDatabaseScript._QuestRewardType[_CurrentQuestType[questNO]]);
            UpdateAllQuestUI();
        }

        void ShowRewardPanelAndSave(int rewardType)
        {
            // Grants the item through PlayerData, using the item's PlayerPrefs name from Database.
            // The amount is calculated again below for the reward popup, and both results match
            // because the level does not change in between.
            PlayerData.Instance.ReceiveItem(Database.Instance._ItemPlayerPrefsName[rewardType], RewardCalculate(rewardType));
            // Fills entry 1 of RewardManager's arrays, then asks it to show entry 1.
            RewardManager.Instance._ItemType[1] = rewardType;
            RewardManager.Instance._ItemAmount[1] = RewardCalculate(rewardType);
            RewardManager.Instance.CallItemPackReceive(1);
        }    

        string RewardText(int rewardType)
        {
            string _RewardText;
            // The labels follow RewardCalculate type by type. At level 3, type 0 reads "3500 Gold"
            // and type 5 reads "x2 Wooden Treasure".
            if (rewardType == 0)
            {
                _RewardText = RewardCalculate(rewardType) + " Gold";
            }
            else if (rewardType == 1)
            {
                _RewardText = RewardCalculate(rewardType) + " Diamond";
            }
            else if (rewardType == 2)
            {
                _RewardText = "x"+ RewardCalculate(rewardType) + " Ship Parts I";
            }
            else if (rewardType == 3)
            {
                _RewardText = "x" + RewardCalculate(rewardType) + " Ship Parts II";
            }
            else if (rewardType == 4)
            {
                _RewardText = "x" + RewardCalculate(rewardType) + " Ship Parts III";
            }
            else if (rewardType == 5)
            {
                _RewardText = "x" + RewardCalculate(rewardType) + " Wooden Treasure";
            }
            else if (rewardType == 6)
            {
                _RewardText = "x" + RewardCalculate(rewardType) + " Bronze Treasure";
            }
            else if (rewardType == 7)
            {
                _RewardText = "x" + RewardCalculate(rewardType) + " Silver Treasure";
            }
            else if (rewardType == 8)
            {
                _RewardText = "x" + RewardCalculate(rewardType) + " Golden Treasure";
            }
            else if (rewardType == 9)
            {
                _RewardText = "x" + RewardCalculate(rewardType) + " Black Treasure";
            }
            else
            {
                // Any other type is labelled as gold, matching the gold amount RewardCalculate
                // gives it.
                _RewardText = RewardCalculate(rewardType) + " Gold";
            }

            return _RewardText;
        }

        /// <summary>
        /// The amounts scale with the player level. At level 3, gold is 500 + 3000 = 3500, diamonds
        /// are 5 + 9 = 14, and parts are 5 + 75 = 80. Treasures round the level / 10 up, so
        /// level 25 gives 1 + 3 = 4. Any unknown type falls back to level × 1000
        /// gold.
        /// </summary>
        int RewardCalculate(int rewardType)
        {
            int _RewardAmount;
            if (rewardType == 0)
            {
                _RewardAmount = 500 + (_PlayerLevel * 1000);//Golds
            }
            else if (rewardType == 1)
            {
                _RewardAmount = 5 + (_PlayerLevel * 3);//Diamond
            }
            else if (rewardType == 2)
            {
                _RewardAmount = 5 + (_PlayerLevel * 25);//Ship Parts I
            }
            else if (rewardType == 3)
            {
                _RewardAmount = 5 + (_PlayerLevel * 25);//Ship Parts II
            }
            else if (rewardType == 4)
            {
                _RewardAmount = 5 + (_PlayerLevel * 25);//Ship Parts III
            }
            else if (rewardType == 5)
            {
                _RewardAmount = 1 + Mathf.CeilToInt(_PlayerLevel / 10f);//Wooden Treasure
            }
            else if (rewardType == 6)
            {
                _RewardAmount = 1 + Mathf.CeilToInt(_PlayerLevel / 10f);//Bronze Treasure
            }
            else if (rewardType == 7)
            {
                _RewardAmount = 1 + Mathf.CeilToInt(_PlayerLevel / 10f);//Silver Treasure
            }
            else if (rewardType == 8)
            {
                _RewardAmount = 1 + Mathf.CeilToInt(_PlayerLevel / 10f);//Golden Treasure
            }
            else if (rewardType == 9)
            {
                _RewardAmount = 1 + Mathf.CeilToInt(_PlayerLevel / 10f);//Black Treasure
            }
            else
            {
                _RewardAmount = _PlayerLevel * 1000;//Unknown in Database -> Give gold instead
            }

            return _RewardAmount;
        }

        void CheckClearAllDailyQuest()
        {
            int _TotalCompletedDailyQuest = 0;

            // Starts at 1, so slot 0 never counts itself.
            for (int i = 1; i < _QuestSize; i++)
            {
                if (PlayerPrefs.GetInt("CurrentQuestCompleted" + i) == 1)
                {
                    _TotalCompletedDailyQuest++;
                    UpdateProgress(0,1);
                }
            }

            // Slot 0's progress is set to the count, whatever its earlier value. With three slots
            // claimed, it becomes 3.
            PlayerPrefs.SetInt("CurrentQuestProgress" + 0, _TotalCompletedDailyQuest);
        }

        /// <summary>
        /// The stored date is written and parsed in the invariant culture, so a change of device
        /// region reads it the same. Any change in calendar date, forward or backward, rerolls the
        /// quests.
        /// </summary>
        void CheckDifferenceDate()
        {
            // A missing or empty date is set to now, so the first check finds no difference.
            if (!PlayerPrefs.HasKey("LastActiveDate") || PlayerPrefs.GetString("LastActiveDate") == string.Empty || PlayerPrefs.GetString("LastActiveDate") == null)
            {
                PlayerData.Instance.SaveString("LastActiveDate", Convert.ToString(DateTime.Now, CultureInfo.InvariantCulture));
            }

            string _LastActiveDate = PlayerPrefs.GetString("LastActiveDate");
            DateTime _CurrentDate = Convert.ToDateTime(_LastActiveDate, CultureInfo.InvariantCulture);
            DateTime _MyCurrentDate = DateTime.Now;

            // Only calendar dates are compared. For example, 23:50 one day and 00:10 the next
            // differ by 1 day and trigger a reroll. Abs makes a clock set backward reroll too.
            int _DifferentDay = Mathf.Abs((_MyCurrentDate.Date - _CurrentDate.Date).Days);

            if (_DifferentDay >= 1)
            {
                //Call quest reset
                ResetAllQuest();
                // ResetAllQuest has already saved the date; this saves it again with the current
                // time.
                PlayerData.Instance.SaveString("LastActiveDate", Convert.ToString(DateTime.Now, CultureInfo.InvariantCulture));
            }        
        }

        public GameObject getChildGameObject(GameObject fromGameObject, string withName)
        {
            // The true argument includes inactive objects. The parent itself is in the result, so
            // its own name can match. Returns null when nothing matches.
            Transform[] ts = fromGameObject.transform.GetComponentsInChildren<Transform>(true);
            foreach (Transform t in ts) if (t.gameObject.name == withName) return t.gameObject;
            return null;
        }

        void QuestTypeChecking()
        {
            for (int _QuestNO = 1; _QuestNO < _QuestSize; _QuestNO++)
            {
                if (PlayerPrefs.GetInt("CurrentQuestType") + _QuestNO == 0)
                {
                    // Stops after one reset, since ResetAllQuestManual rewrites every slot.
                    ResetAllQuestManual();
                    break;
                }
            }
        }
    }
}
