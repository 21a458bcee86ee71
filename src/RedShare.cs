/*
 * Builds the share card: GetShare loads the QR image from NetSys.QRPath, shows it with the
 * player's nickname and starts loading the avatar. Start binds CaptrueScreen, which calls
 * NetSys.OnClickCapture, to the QR1 event.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;

public class RedShare : MonoSingleton<RedShare>
{
    private void CaptrueScreen()
    {
        MonoSingleton<NetSys>.Instance.OnClickCapture();
    }

    private void Start()
    {
        EventCenter.AddListener(EGameEvet.QR1, CaptrueScreen);
    }

    public void GetShare()
    {
        FileStream fileStream = new FileStream(MonoSingleton<NetSys>.Instance.QRPath,FileMode.Open,FileAccess.Read);
        fileStream.Seek(0, SeekOrigin.Begin);
        //创建文件长度缓冲区
        byte[] bytes = new byte[fileStream.Length];
        //读取文件
        fileStream.Read(bytes, 0, (int)fileStream.Length);
        //释放文件读取流
        fileStream.Close();
        fileStream.Dispose();
        fileStream = null;
        Texture2D texture2D = new Texture2D(128, 128);
        // LoadImage decodes the image bytes and resizes the texture to the image's size; the
        // sprite then takes the 128 by 128 area from its lower-left corner.
        texture2D.LoadImage(bytes);
        transform.Find("ShareCanvas/BG/NameTxt").GetComponent<Text>().text = MonoSingleton<NetSys>.Instance.userInfo.nickname;
        Sprite sprite2D = Sprite.Create(texture2D, new Rect(0, 0, 128, 128), new Vector2(0.5f, 0.5f));
        transform.Find("ShareCanvas/BG/QRImg").GetComponent<Image>().sprite = sprite2D;
        // The avatar load is passed EGameEvet.QR1, the same event Start binds to CaptrueScreen.
        SingLeton<GlobalMonoMgr>.Instance.StartCoroutine(MonoSingleton<NetTool>.Instance.GetImage(MonoSingleton<NetSys>.Instance.userInfo.avatarurl, transform.Find("ShareCanvas/BG/userMask/UserImg").GetComponent<Image>(), EGameEvet.QR1));
    }
}
