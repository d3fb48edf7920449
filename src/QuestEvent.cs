/*
 * Turns gameplay events into quest progress saved in PlayerPrefs, and the scene and game mode
 * decide which quests count. Outside the tutorial and treasure scenes, survival mode updates the
 * survival missions, and campaign or wanted mode updates the daily quest slots numbered from 1.
 * The treasure scene updates daily quest slots in any mode. When a slot advances, the "Quest Alert
 * Panel" object is asked to show the quest.
 */
using UnityEngine;
using UnityEngine.UI;

public class QuestEvent : MonoBehaviour {

    public void CheckQuestType(int questType, int amount)
    {
        if (Application.loadedLevelName != "MapTutorial" && Application.loadedLevelName != "Treasure")
        {
            if (GameController._SurvivalMode)
            {
                if (UpdateSurvivalMissionProgress(questType, amount))
                {
                    GameObject.Find("Quest Alert Panel").GetComponent<QuestPanel>().QuestUpdate(questType);
                }
            }
            else if (GameController._CampaignMode || GameController._WantedMode)
            {
                // QuestController sets _QuestSize in its Awake; until then it is 0 and this loop
                // does nothing. Slot 0 is never matched here.
                for (int i = 1; i <= QuestGroup.QuestController._QuestSize; i++)
                {
                    // Every slot whose stored type matches advances, so two slots with the same
                    // type both gain the amount and both raise the alert.
                    if (questType == PlayerPrefs.GetInt("CurrentQuestType" + i))
                    {
                        UpdateProgress(i, amount);
                        GameObject.Find("Quest Alert Panel").GetComponent<QuestPanel>().QuestUpdate(questType);
                    }
                }
            }
        }
        else if (Application.loadedLevelName == "Treasure")
        {
            for (int i = 1; i <= QuestGroup.QuestController._QuestSize; i++)
            {
                if (questType == PlayerPrefs.GetInt("CurrentQuestType" + i))
                {
                    UpdateProgress(i, amount);
                    GameObject.Find("Quest Alert Panel").GetComponent<QuestPanel>().QuestUpdate(questType);
                }
            }
        }
    }

    void UpdateProgress(int questNO, int increaseAmount)
    {
        // Adds to the stored value, not a cached copy. For example, stored progress 4 with amount
        // 2 saves 6.
        SaveCurrentQuestProgress(questNO, (PlayerPrefs.GetInt("CurrentQuestProgress" + questNO)) + increaseAmount);

        // The quest list UI only exists in the main menu, so it is refreshed only there.
        if(Application.loadedLevelName =="Mainmenu")
        {
            GameObject.Find("Quest Panel").GetComponent<QuestGroup.QuestController>().UpdateAllQuestUI();
        }
    }

    void SaveCurrentQuestProgress(int questNO, int value)
    {
        PlayerData.Instance.SaveInt("CurrentQuestProgress" + questNO, value);
    }

    bool UpdateSurvivalMissionProgress(int missionType, int amount)
    {
        // Checks mission slots 1 to 5 and stops at the first slot whose type matches, so only one
        // mission advances per call.
        for (int i = 1; i < 6; i++)
        {
            if (missionType == PlayerPrefs.GetInt("SurvivalMissionType" + i))
            {
                PlayerPrefs.SetInt("SurvivalMissionProgress" + i, PlayerPrefs.GetInt("SurvivalMissionProgress" + i) + amount);
                return true;
            }
        }

        return false;
    }
}
