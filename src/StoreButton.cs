/*
 * Sells one configured item for gold and diamonds. OnPurchase checks both PlayerPrefs balances
 * against the prices, deducts them through PlayerData on success, then grants the item, shows it
 * through RewardManager and advances a quest for some item types. Otherwise it shows an alert for
 * the missing currency.
 */
using UnityEngine;

public class StoreButton : MonoBehaviour
{
    [Header("Script")]
    [SerializeField] private RewardManager _RewardManagerScript = default(RewardManager);
    [SerializeField] private UI _UISscript = default(UI);
    [SerializeField] private TopPanel _TopPanelScript = default(TopPanel);

    [Header("Item data")]
    [SerializeField] private int _ItemType = default(int);
    [SerializeField] private int _GoldPrice = default(int);
    [SerializeField] private int _DiamondPrice = default(int);
    [SerializeField] private int _Quantity = default(int);
    [SerializeField] private string _PlayerPrefsName = default(string);

    [SerializeField] private GameObject _AlertPanel = default(GameObject);

    public void OnPurchase()
    {
        // Both balances must cover their prices; a price of 0 always passes its check.
        if(PlayerPrefs.GetInt("PlayerGold") >= _GoldPrice && PlayerPrefs.GetInt("PlayerDiamond") >= _DiamondPrice)
        {
            PlayerData.Instance.SaveInt("PlayerGold", PlayerPrefs.GetInt("PlayerGold")-_GoldPrice);
            PlayerData.Instance.SaveInt("PlayerDiamond", PlayerPrefs.GetInt("PlayerDiamond")-_DiamondPrice);
            OnPurchaseSuccess();
        }
        else if(_GoldPrice > 0 && PlayerPrefs.GetInt("PlayerGold") < _GoldPrice)
        {
            _UISscript.CallAlertPanel("NOT ENOUGH GOLD", "you need " + (_GoldPrice - PlayerPrefs.GetInt("PlayerGold")) + " Gold");
        }
        else if(_DiamondPrice > 0)
        {
            _UISscript.CallAlertPanel("NOT ENOUGH DIAMOND", "you need " + (_DiamondPrice - PlayerPrefs.GetInt("PlayerDiamond")) + " Diamond");
        }
    }

    private void OnPurchaseSuccess()
    {
        // Refreshes the top panel with the deducted balances. It is refreshed again, through the
        // object named "Top Panel", after the item is granted and PlayerData reloads from
        // PlayerPrefs.
        _TopPanelScript.UpdatePlayerInfoUI();
        RecieveItem();
        PlayerData.Instance.LoadPlayerDataFromPlayerPref();
        GameObject.Find("Top Panel").GetComponent<TopPanel>().UpdatePlayerInfoUI();
    }

    //give reward to buyer
    private void RecieveItem()
    {
        CallRecievePanel();
    }

    //call recieve reward panel
    private void CallRecievePanel()
    {
        PlayerData.Instance.ReceiveItem(_PlayerPrefsName, _Quantity);
        // Slot 1 of the reward arrays carries this single purchase, and CallItemPackReceive is
        // passed 1 to match.
        _RewardManagerScript._ItemType[1] = _ItemType;
        _RewardManagerScript._ItemAmount[1] = 1;
        _RewardManagerScript.CallItemPackReceive(1);


        //Quest add for buy Diamond, Gold or Energy
        if (_ItemType == 5 || _ItemType == 6 || _ItemType == 7 || _ItemType == 8 || _ItemType == 9)
        {
            GameObject.Find("Canvas").GetComponent<QuestEvent>().CheckQuestType(17, 1);
        }
    }

    //it helps to get that child called
    public GameObject getChildGameObject(GameObject fromGameObject, string withName)
    {
        // Passing true includes inactive children, and the search also covers fromGameObject
        // itself. The first object with a matching name is returned, or null if none matches.
        Transform[] ts = fromGameObject.transform.GetComponentsInChildren<Transform>(true);
        foreach (Transform t in ts) if (t.gameObject.name == withName) return t.gameObject;
        return null;
    }
}
