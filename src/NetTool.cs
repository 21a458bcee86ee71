/*
 * Downloads an image with WWW inside a coroutine. When there is no download error, it wraps the
 * whole texture in a Sprite with its pivot at the bottom-left corner and puts it on a UI Image.
 * Callers run these methods through StartCoroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NetTool : MonoSingleton<NetTool>
{
    #region 添加图片
    //图片下载
    public IEnumerator GetImage(string url, Image image)
    {
        using WWW www = new WWW(url);
        yield return www;
        if (string.IsNullOrEmpty(www.error))
        {
            Texture2D texture2D = www.texture;
            Sprite sprite = Sprite.Create(texture2D, new Rect(0, 0, texture2D.width, texture2D.height), new Vector2(0, 0));//对sprite进行初始化
            image.sprite = sprite;
        }
    }

    //图片下载
    public IEnumerator GetImage(string url, Image image, EGameEvet eGame)
    {
        using WWW www = new WWW(url);
        yield return www;
        // This variant broadcasts eGame after the sprite is set and shows any exception as a tip;
        // a download error triggers neither.
        try
        {
            if (string.IsNullOrEmpty(www.error))
            {
                Texture2D texture2D = www.texture;
                Sprite sprite = Sprite.Create(texture2D, new Rect(0, 0, texture2D.width, texture2D.height), new Vector2(0, 0));//对sprite进行初始化
                image.sprite = sprite;
                EventCenter.Broadcast(eGame);
            }
        }
        catch (System.Exception E)
        {
            SingLeton<WindowSys>.Instance.OpenTips(E.Message);
        }

    }
    #endregion
}
