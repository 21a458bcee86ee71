/*
 * Reads an 8×8 grid of Toggle children into a byte layout and stores it in an encrypted JSON list
 * of layouts on disk. MapSave must run before Save, because Save writes whatever newmapdata holds.
 */
using LitJson;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class MapCreater : MonoBehaviour
{

    public int index;

    private byte[] newmapdata;
    private List<byte[]> dic_Map;
    /// <summary>
    /// 获取index 图层数据
    /// </summary>
    public void MapSave()
    {
        newmapdata = new byte[8 * 8];

        // Child i maps to cell i, so the first 64 children must carry a Toggle; on stores 1 and
        // off stores 0.
        for (int i = 0; i < newmapdata.Length; i++)
        {
            if (this.transform.GetChild(i).GetComponent<Toggle>().isOn)
            {
                newmapdata[i] = 1;
            }
            else
            {
                newmapdata[i] = 0;
            }
        }
        Debug.Log("数据已设置");
    }

    /// <summary>
    /// 保存index 图层数据到本地
    /// </summary>
    public void Save()
    {
        string filePath = Application.persistentDataPath + "/map.json";
        Debug.Log(filePath);
        // With no file yet, the list starts with only this layout, whatever index is.
        if (!File.Exists(filePath))
        {
            dic_Map = new List<byte[]>();
            dic_Map.Add(newmapdata);
        }
        else
        {
            //存在
            string info = DKCommonUtils.Decrypt(File.ReadAllText(filePath, Encoding.UTF8));
            dic_Map = JsonMapper.ToObject<List<byte[]>>(info);
            // An existing slot is overwritten; otherwise the layout is appended. With 2 stored
            // layouts and index 5, it becomes entry 2, not entry 5.
            if (dic_Map.Count > index)
            {
                dic_Map[index] = newmapdata;
            }
            else
            {
                dic_Map.Add(newmapdata);
            }
        }
        string str = JsonMapper.ToJson(dic_Map);
        File.WriteAllText(filePath, DKCommonUtils.Encrypt(str), Encoding.UTF8);
    }
}
