using UnityEngine;

/// <summary>
/// The arrays are parallel and indexed by quest type, so they must all have the same length. Type 0
/// is reserved for slot 0.
/// </summary>
public class QuestDatabase : MonoBehaviour
{
    public string[] _QuestName; //Quest Game Name
    public Sprite[] _QuestSign; //Quest Game Pic
    public string[] _QuestDescription; //Quest Game Description
    public int[] _QuestTargetAmountStart; //The Target Amount for the quest to complete
    public int[] _QuestRewardType;
}
