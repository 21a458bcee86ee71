/*
 * Loads the player's save data at startup and then keeps it saved, locally and to the network.
 * CreatGameData reads the local JSON file and, if asked, a network payload, keeps whichever copy
 * has the later stored time, resets daily values and starts periodic saving. Each save stamps time
 * slot 0 with the current time; ReadLoadData and ReadNetData read that slot back, which is what
 * the next comparison uses. LocalSave encrypts and writes the file, while TimeSave hands the JSON
 * to NetSys.
 */
using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

public class DataSavaSys : MonoSingleton<DataSavaSys>
{
    string _path;
    public string _Path
    {
        get
        {
            // The path is built lazily on first access and then cached.
            if (_path == null) { _path = Application.persistentDataPath + "/playerData.json"; }
            return _path;
        }
    }
    TimerCallBack localSaveCallBack; 
    TimerCallBack netSaveCallBack; 
    LocalSave loadSave;
    TimeSave netSaveWay;
    void Start()
    {
        Debug.Log(_Path);
    }


    /// <summary>
    /// Both timers call back with the intervals given in seconds: local saves every 0.1s, network
    /// saves every 30s.
    /// </summary>
    public void OpenSave()
    {
        localSaveCallBack = new TimerCallBack(LocalSaveWay);
        netSaveCallBack = new TimerCallBack(NetSaveWay);
        Timer.CallBackOfIntervalTimer(0.1f, true, localSaveCallBack);
        Timer.CallBackOfIntervalTimer(30f, true, netSaveCallBack);
    }
    public void StopSave()
    {
        Timer.DestroyTimer("LocalSaveWay");
        Timer.DestroyTimer("NetSaveWay");
    }

    private void LocalSaveWay(object[] objs)
    {
        if (loadSave == null) { loadSave = new LocalSave(); }
        // Stamps slot 0 before saving, so the file carries its own save time for ReadLoadData to
        // compare later.
        TimeSys.ChangeTime(0, DateTime.Now.ToString());
        loadSave.Save(_Path);
        EventCenter.Broadcast(EGameEvet.View_Updata);
    }
    private void NetSaveWay(object[] objs)
    {
        // Network saves are skipped until NetSys has user info.
        if (MonoSingleton<NetSys>.Instance.userInfo != null)
        {
            if (netSaveWay == null) { netSaveWay = new TimeSave(); }

            TimeSys.ChangeTime(0, DateTime.Now.ToString());
            netSaveWay.Save(_path);
        }
    }
    /// <summary>
    /// Strictly later only: equal times keep the local copy.
    /// </summary>
    public bool NetDataIsRecently(DateTime _netTime, DateTime _localTime)
    {
        if (_localTime < _netTime) return true;
        else return false;

    }

    /// <summary>
    /// When IsOneDay reports that the last save time and now differ, the lucky roll count goes back
    /// to 3 and the box and shoot values are cleared.
    /// </summary>
    public void RefreshWenkData()
    {
        if (!SingLeton<Sign>.Instance.IsOneDay(TimeSys.GetTime(0), DateTime.Now))
        {
            SingLeton<MainData>.Instance.GameData.LuckyRoll = 3;
            SingLeton<MainData>.Instance.GameData.BoxIson = false;
            SingLeton<MainData>.Instance.GameData.ShootDmd = 0;
        }
    }
    public PlayerData ReadLoadData(out DateTime localTime)
    {
        PlayerData data;
        if (File.Exists(_Path))
        {
            var readStr = File.ReadAllText(_Path, Encoding.UTF8);
            // Picks the format by keywords: neither keyword means encrypted text; both mean plain
            // current JSON; only one means plain old JSON.
            if (!readStr.Contains("byTimes") && !readStr.Contains("MaxLevel"))
            {
                readStr = DKCommonUtils.Decrypt(readStr);
                // After decryption, "byTimes" alone decides between the current and old layouts.
                if (!readStr.Contains("byTimes"))
                    data = DataAndJson.OldJson2Data(JsonMapper.ToObject<PlayerStrData_Old>(readStr));
                else
                    data = DataAndJson.Json2Data(JsonMapper.ToObject<PlayerStrData>(readStr));
            }
            else if (readStr.Contains("byTimes") && readStr.Contains("MaxLevel"))
                data = DataAndJson.Json2Data(JsonMapper.ToObject<PlayerStrData>(readStr));
            else
                data = DataAndJson.OldJson2Data(JsonMapper.ToObject<PlayerStrData_Old>(readStr));

        }
        else
        {
            data = new PlayerData();
        }

        localTime = TimeSys.GetTime(0, data);
        return data;
    }
    /// <summary>
    /// The network result maps each key to an object whose val string is lifted into a flat
    /// dictionary and re-serialised, so the usual JSON converters can read it.
    /// </summary>
    public PlayerData ReadNetData(string result, out DateTime NetTime)
    {
        var netDic = JsonMapper.ToObject<Dictionary<string, NetData>>(result);
        Dictionary<string, string> newDic = new Dictionary<string, string>();
        PlayerData data;
        foreach (var item in netDic)
        {
            newDic.Add(item.Key, item.Value.val);
        }
        var netJson = JsonMapper.ToJson(newDic);
        if (netJson.Contains("byTimes"))
            data = DataAndJson.Json2Data(JsonMapper.ToObject<PlayerStrData>(netJson));
        else
            data = DataAndJson.OldJson2Data(JsonMapper.ToObject<PlayerStrData_Old>(netJson));
        NetTime = TimeSys.GetTime(0, data);

        return data;
    }
    public void SaveLoadTime()
    {
        PlayerPrefs.SetString("LoadSaveTime", DateTime.Now.ToString());
    }
    /// <summary>
    /// Both times default to 1970 so a missing source always loses the comparison.
    /// </summary>
    public void CreatGameData(bool isNet, string result = null)
    {
        DateTime localTime = new DateTime(1970, 1, 1);
        DateTime NetTime = new DateTime(1970, 1, 1);
        var havePath = File.Exists(_Path);
        if (!havePath)
        {
            SingLeton<MusicMgr>.Instance.NewGameMusicInit();
        }
        var localData = File.Exists(_Path) ? ReadLoadData(out localTime) : new PlayerData();
        // Without a network request, NetTime stays at 1970 and the local data wins unless there is
        // no file.
        var netData = result != JsonObject.Empty && isNet ? ReadNetData(result, out NetTime) : new PlayerData();
        var net = NetDataIsRecently(NetTime, localTime);

        // With no local file the network copy is used; if there is no network result either, a
        // fresh PlayerData results. Example: local saved 10:00, net 10:05 gives net.
        SingLeton<MainData>.Instance.GameData = net || !havePath ? netData : localData;
        RefreshWenkData();
        OpenSave();
    }
}
public class TimeSave : ISaveWay
{
    public static float timer = 0;
    public void Save(string Path)
    {
        SingLeton<GlobalMonoMgr>.Instance.StartCoroutine(SaveWayAsync(DataAndJson.Data2Json(SingLeton<MainData>.Instance.GameData), Path));
    }
    IEnumerator SaveWayAsync(PlayerStrData data, string _Path)
    {
        var save = JsonMapper.ToJson(data);
        MonoSingleton<NetSys>.Instance.SaveData(save);
        yield return null;
    }
}
public class LocalSave : ISaveWay
{

    public void Save(string Path)
    {
        SingLeton<GlobalMonoMgr>.Instance.StartCoroutine(SaveWayAsync(DataAndJson.Data2Json(SingLeton<MainData>.Instance.GameData), Path));
    }



    /// <summary>
    /// Encrypts the JSON before writing, which is the form ReadLoadData detects by the missing
    /// keywords, then records the save time in PlayerPrefs.
    /// </summary>
    IEnumerator SaveWayAsync(PlayerStrData data, string _Path)
    {
        var jd = JsonMapper.ToJson(data);
        var save = DKCommonUtils.Encrypt(jd);
        File.WriteAllText(_Path, save, Encoding.UTF8);
        MonoSingleton<DataSavaSys>.Instance.SaveLoadTime();
        yield return null;
    }




}
