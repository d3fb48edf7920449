using System;

/// <summary>
/// One player's saved progress as PlayerDataEncoding turns it into JSON (through JsonHelper and
/// JsonUtility) and back. Each field is named after its PlayerPrefs key; arrays hold the numbered
/// keys (CurrentQuestType0.., Relic1.., ScoreStage1.., ship levels by tier and index).
/// </summary>
[Serializable]
public class PlayerInfo
{
	public string PlayerName;
	public int PlayerLevel;
	public int PlayerExperience;
	public int PlayerGold;
	public int PlayerDiamond;

	// Quests, 0-based, QuestController._QuestSize entries
	public int[] CurrentQuestType;
	public int[] CurrentQuestStage;
	public int[] CurrentQuestProgress;
	public int[] CurrentQuestCompleted;

	public int CurrentStage;
	public int PlayingStage;
	public int ShipInUse;

	// Ship levels, 1-based by index within the tier
	public int[] Shiptier1Level;
	public int[] Shiptier2Level;
	public int[] Shiptier3Level;

	public int ShipParttier1;
	public int ShipParttier2;
	public int ShipParttier3;

	// Relics, 1-based
	public int[] Relic;
	public int RelicCollected;

	public int WoodenChestOwned;
	public int BronzeChestOwned;
	public int SilverChestOwned;
	public int GoldenChestOwned;
	public int BlackChestOwned;

	/// <summary>
	/// Scores of stages 1-16, 1-based. PlayerDataEncoding writes into it without allocating it, so
	/// it is created here with 17 slots.
	/// </summary>
	public int[] ScoreStage = new int[17];
	public int TotalScore;

	public int EasterEgg1;

	// Daily reward
	public string PlayDate;
	public int CurrentRewardDate;
	public int RecievedDate;
	public string LastActiveDate;
}
