/*
 * Holds global game state as a SingLeton: the save (GameData), the privilege, rank and language
 * tables, and the handler for coin purchases. InitData loads the tables through BaseDataModel from
 * JSON text resources; DataSys indexes Rank_list and Dic_privilege, so it relies on InitData
 * having run first. InitData also subscribes EByCoin to the EventCenter By_Coin event, which
 * checks Glod, runs the purchase callback and deducts the price. PlayerDataDmdCoin takes its value
 * either from the NetSys user info or from the local "LocalDmd" PlayerPrefs key, with
 * isgetLoadCoin deciding which source is read and whether writes are saved.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using System.Numerics;
using UnityEngine.Events;

public class MainData : SingLeton<MainData>
{
    private PlayerData gameData;
    public Dictionary<int, Privilege> Dic_privilege;
    public List<JsonRank> Rank_list;
    public List<Language> languages_list;
    private List<Transform> list_CenterDown;
    public Texture2D[] textures;
    public Sprite[] bulletSpr;
    public float shootDmd = 0;
    private float playerDataDmdCoin;
    public bool IsFull;
    public PlayerData GameData
    {
        get
        {
            if (gameData == null)
            {
                // The getter itself never assigns gameData; it returns whatever the field holds
                // after CreatGameData(false).
                MonoSingleton<DataSavaSys>.Instance.CreatGameData(false);
            }
            return gameData;
        }
        set
        {
            gameData = value;
        }
    }
    public List<Transform> List_CenterDown
    {
        get
        {
            if (list_CenterDown == null)
            {
                list_CenterDown = new List<Transform>();
            }
            return list_CenterDown;
        }

        // Assignments are ignored; the list is only ever created lazily by the getter.
        set
        {

        }
    }
    public void InitData()
    {
        // languages_list is filled before ReadRank, which builds rank names through
        // LanguageSys.GetLanguage.
        languages_list = BaseDataModel.ReadLanguageSys();
        
        Dic_privilege = BaseDataModel.ReadPrivilege();
        Rank_list = BaseDataModel.ReadRank();
        OnClickSpendEvet();
    }
    private void OnClickSpendEvet()
    {
        // Removing before adding keeps a single subscription when InitData runs more than once.
        EventCenter.RemoveListener<EBy_Glod, UnityAction, BigInteger>(EGameEvet.By_Coin, EByCoin);
        EventCenter.AddListener<EBy_Glod, UnityAction, BigInteger>(EGameEvet.By_Coin, EByCoin);
    }
    /// <summary>
    /// 购买机甲
    /// </summary>
    private void EByCoin(EBy_Glod eBy, UnityAction et, BigInteger spend)
    {
        // Turret purchases are checked and charged at the Buffer2Spend discounted price, while
        // items pay spend as given. Any other type, or too little Glod, opens NeedCoinWnd.
        switch (eBy)
        {
            case EBy_Glod.E_ByMache:
                if (DataSys.Buffer2Spend(spend) <= SingLeton<MainData>.Instance.GameData.Glod)
                {
                    SingLeton<MusicMgr>.Instance.PlaySound(MusicStr.Sound_SucceeBuy, false, 1);
                    // The callback runs before Glod is reduced, so it sees the balance from before
                    // the purchase.
                    et.Invoke();
                    // The discounted price is both checked and deducted.
                    SingLeton<MainData>.Instance.GameData.Glod -= DataSys.Buffer2Spend(spend);
                    MonoSingleton<UseTask>.Instance.BtnOnClick(TastType.E_BuyMechaTast);
                    MonoSingleton<UseTask>.Instance.EventAchievement(AchievementType.E_Mecha);
                }
                else
                {
                    SingLeton<WindowSys>.Instance.OpenWnd<NeedCoinWnd>();
                }
                break;
            case EBy_Glod.E_ByItem:
                if (spend <= SingLeton<MainData>.Instance.GameData.Glod)
                {
                    SingLeton<MusicMgr>.Instance.PlaySound(MusicStr.Sound_SucceeBuy, false, 1);
                    et.Invoke();
                    SingLeton<MainData>.Instance.GameData.Glod -= spend;
                }
                else
                {
                    SingLeton<WindowSys>.Instance.OpenWnd<NeedCoinWnd>();
                }
                break;
            default:
                SingLeton<WindowSys>.Instance.OpenWnd<NeedCoinWnd>();
                break;
        }
    }

    /// <summary>
    /// While true, the next read may load from the server user info, and writes are mirrored to
    /// PlayerPrefs.
    /// </summary>
    private bool isgetLoadCoin = true;
    public float PlayerDataDmdCoin
    {
        get
        {
            if (MonoSingleton<NetSys>.Instance.userInfo != null && isgetLoadCoin)
            {
                // float.Parse uses the current culture and throws on a non-numeric coins string.
                // After the first load, the flag stops further reloads and stops local saving.
                playerDataDmdCoin = float.Parse(MonoSingleton<NetSys>.Instance.userInfo.coins);
                isgetLoadCoin = false;
            }
            else 
            {
                if (playerDataDmdCoin == 0)
                {
                    // Outside that platform combination, a zero balance falls back to the locally
                    // saved value, or creates the key at 0, and local saving is turned back on.
                    if(!(LanguageSys.isChineseVersion && MonoSingleton<NetSys>.Instance.isBeVersion && DKWeChatUtils.Available())){
                        if (PlayerPrefs.HasKey("LocalDmd")) {
                            playerDataDmdCoin = PlayerPrefs.GetFloat("LocalDmd");
                        }
                        else {
                            PlayerPrefs.SetFloat("LocalDmd", 0);
                        }
                        isgetLoadCoin = true;
                        return playerDataDmdCoin;
                    }
                }
                // On that platform with no user info yet, the balance stays 0 and the next read
                // tries the server again.
                if (MonoSingleton<NetSys>.Instance.userInfo == null && LanguageSys.isChineseVersion && MonoSingleton<NetSys>.Instance.isBeVersion && DKWeChatUtils.Available())
                {
                    playerDataDmdCoin = 0;
                    isgetLoadCoin = true;
                }
            }
            return playerDataDmdCoin;
        }
        set
        {
            playerDataDmdCoin = value;
            if (isgetLoadCoin) {
                PlayerPrefs.SetFloat("LocalDmd", playerDataDmdCoin);
            }
        }
    }

    /// <summary>
    /// Only the in-memory value is cleared; "LocalDmd" in PlayerPrefs keeps its value for the next
    /// zero-balance read.
    /// </summary>
    public void ClearDataDmd() {
        playerDataDmdCoin = 0;
    }

}
public class BaseDataModel
{
    public static readonly string jsonPrivilege = "Json/privilege";
    public static readonly string jsonRank = "Json/Rank";
    public static readonly string jsonLanguage = "Json/language";
    /// <summary>
    /// 读取特权数据
    /// </summary>
    public static Dictionary<int, Privilege> ReadPrivilege()
    {
        // Dictionary keys are the list positions 0 to n-1, not the level field;
        // DataSys.GetPrivilege indexes by these positions.
        List<JsonPrivilege> lists = LitJson.JsonMapper.ToObject<List<JsonPrivilege>>(Resources.Load<TextAsset>(jsonPrivilege).text);
        Dictionary<int, Privilege> dictionaries = new Dictionary<int, Privilege>();
        for (int i = 0; i < lists.Count; i++)
        {
            Privilege privilege = new Privilege();
            privilege.level = lists[i].level;
            privilege.Spend = BigIntegers.MathfPow(lists[i].frist, 10, lists[i].two);
            privilege.fireUp = lists[i].fireUp;
            privilege.fireSpeed = lists[i].fireSpeed;
            privilege.robotSpend = lists[i].robotSpend;
            dictionaries.Add(i, privilege);
        }
        return dictionaries;
    }
    /// <summary>
    /// 读取等级数据
    /// </summary>
    /// <returns>读取等级数据</returns>
    public static List<JsonRank> ReadRank()
    {
        List<Rank> rank = LitJson.JsonMapper.ToObject<List<Rank>>(Resources.Load<TextAsset>(jsonRank).text);
        List<JsonRank> ranks = new List<JsonRank>();
        for (int i = 0; i < rank.Count; i++)
        {
            JsonRank jsonRank = new JsonRank()
            {
                Level = rank[i].Level,
            };
            // Name is expected as "id+n": id is parsed as a language key and n as 1 to 4 is turned
            // into a Roman numeral. Other n values log a warning, leave LuoMa unset and keep the
            // digit in the name, and a name without '+' throws.
            string[] strs = rank[i].Name.Split('+');
            switch (strs[1])
            {
                case "1":
                    strs[1] = "Ⅰ";
                    jsonRank.LuoMa = "Ⅰ";
                    break;
                case "2":
                    strs[1] = "Ⅱ";
                    jsonRank.LuoMa = "Ⅱ";
                    break;
                case "3":
                    strs[1] = "Ⅲ";
                    jsonRank.LuoMa = "Ⅲ";
                    break;
                case "4":
                    strs[1] = "Ⅳ";
                    jsonRank.LuoMa = "Ⅳ";
                    break;
                default:
                    Debug.LogWarning("数据错误");
                    break;
            }
            // Icons advance once every four ranks: entries 0 to 3 use lv1 and entries 4 to 7 use
            // lv2.
            jsonRank.Icon = "window-career-lv" + (i / 4 + 1);
            jsonRank.Name = LanguageSys.GetLanguage(int.Parse(strs[0])) + strs[1];
            jsonRank.Fire = BigIntegers.MathfPow(rank[i].Frist, 10, rank[i].Two);
            jsonRank.Type = rank[i].Type;
            jsonRank.AMP = rank[i].AMP;
            jsonRank.Spend = rank[i].Spend;
            ranks.Add(jsonRank);
        }
        return ranks;
    }
    /// <summary>
    /// 读取语言包
    /// </summary>
    public static List<Language> ReadLanguageSys()
    {
        return LitJson.JsonMapper.ToObject<List<Language>>(Resources.Load<TextAsset>(jsonLanguage).text);
    }
}
