/*
 * Colors menu notice signs with an active or inactive color. Awake sets two of them from saved
 * data. The treasure sign lights when any of five chest counts is above zero. The black market
 * sign lights when gold is at least 700 or diamonds at least 100. The other signs change only
 * through their public setters.
 */
using UnityEngine;
using UnityEngine.UI;

public class NoticeSignManager : MonoBehaviour {
	[SerializeField] private Image _NoticeSignTreasure,_NoticeSignMission,_NoticeSignCampaign,_NoticeSignDailyLogin,_NoticeSignBlackmarket;
	[SerializeField] private Color _ActiveColor,_InactiveColor;
	void Awake(){
		UpdateNoticeSignTreasure();
		UpdateNoticeSignBlackmarket();
		
	}

	private void UpdateNoticeSignTreasure(){
		// The checks stop at the first chest type with a positive count; any one type is enough.
		if (PlayerPrefs.GetInt("WoodenChestOwned") > 0){
			UpdateNoticeTreasureChest(true);
		} else if (PlayerPrefs.GetInt("BronzeChestOwned") > 0){
			UpdateNoticeTreasureChest(true);
		} else if (PlayerPrefs.GetInt("SilverChestOwned") > 0){
			UpdateNoticeTreasureChest(true);
		} else if (PlayerPrefs.GetInt("GoldenChestOwned") > 0){
			UpdateNoticeTreasureChest(true);
		} else if (PlayerPrefs.GetInt("BlackChestOwned") > 0){
			UpdateNoticeTreasureChest(true);
		} else{
			UpdateNoticeTreasureChest(false);
		}
	}

	/// <summary>
	/// This parameterless version reads PlayerPrefs and passes the result to the bool overload with
	/// the same name.
	/// </summary>
	private void UpdateNoticeSignBlackmarket(){
		// Either currency alone is enough: 650 gold with 100 diamonds lights the sign.
		if (PlayerPrefs.GetInt("PlayerGold") >= 700 || PlayerPrefs.GetInt("PlayerDiamond") >= 100){
			UpdateNoticeSignBlackmarket(true);
		} else{
			UpdateNoticeSignBlackmarket(false);
		}
	}


	public void UpdateNoticeTreasureChest(bool isActive){
		if (isActive) {
			_NoticeSignTreasure.color = _ActiveColor;
		} else{
			_NoticeSignTreasure.color = _InactiveColor;
		}
	}

	public void UpdateNoticeSignMission(bool isActive){
		if (isActive) {
			_NoticeSignMission.color = _ActiveColor;
		} else{
			_NoticeSignMission.color = _InactiveColor;
		}
	}

	public void UpdateNoticeSignCampaign(bool isActive){
		if (isActive) {
			_NoticeSignCampaign.color = _ActiveColor;
		} else{
			_NoticeSignCampaign.color = _InactiveColor;
		}
	}

	public void UpdateNoticeSignDailyLogin(bool isActive){
		if (isActive) {
			_NoticeSignDailyLogin.color = _ActiveColor;
		} else{
			_NoticeSignDailyLogin.color = _InactiveColor;
		}
	}

	public void UpdateNoticeSignBlackmarket(bool isActive){
		if (isActive) {
			_NoticeSignBlackmarket.color = _ActiveColor;
		} else{
			_NoticeSignBlackmarket.color = _InactiveColor;
		}
	}
}
