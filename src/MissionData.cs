/*
 * Serializable entry for one mission type: its icon, text, target count, and a reward whose type
 * indexes the database's item names.
 */
using System;
using UnityEngine;

[System.Serializable]
public class MissionData
{
    public Sprite _MissionSign;
    public Color _MissionSignColor;
    public string _MissionName;
    public string _MissionDescription;
    public int _MissionTarget;

    public Sprite _RewardSprite;
    public int _RewardDatabaseType;
    public int _RewardAmount;
}
