/*
 * Serializable set of UI references for one mission slot. MissionSystem fills it from the slot's
 * MissionData and enables its receive button once the target is met.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class MissionPanel
{
    public GameObject _MissionPanel;
    public Image _MissionSign, _MissionBackgroundSign;
    public Text _MissionNameText, _MissionDescriptionText;
    public Image _MissionProgressBar;
    public Text _MissionProgressText;
    public Image _RewardSign;
    public Text _RewardAmountText;
    public Button _ReceiveButton;
    public Text _ReceiveText;
}
