/*
 * Fills one shop entry for a mecha level and wires its video and coin buttons. SetLevel turns the
 * zero-based slot into a one-based level and shows the sprite, stats and price. LockBtn then
 * chooses the button or lock the slot shows, based on the player's highest level, purchase counts
 * and GameControl.RandomInt. The video path grants the mecha after an ad plays, and the coin path
 * broadcasts a purchase request that carries the cost and a callback that grants it.
 */
using System;
using System.Numerics;
using UnityEngine;
using UnityEngine.UI;

public class MechaShoopMono : MonoBehaviour
{
    private Robot robotAttributes;
    Sprite sprite;
    private uint _level;
    public void SetLevel(uint level)
    {
        // Slots are zero-based and levels one-based: slot 0 shows level 1 and its "png/mecha-1"
        // sprite.
        level += 1;
        _level = level;
        robotAttributes = DataSys.GetRobot(level);
        sprite = Resources.Load<Sprite>("png/mecha-" + level);
        transform.Find("AmateBox/Image/FireItem").GetComponent<Image>().sprite = sprite;
        transform.Find("AmateBox/Image/FireItemLock").GetComponent<Image>().sprite = sprite;
        // Both bars are relative: fire speed against the top robot's fire speed, and level against
        // a fixed 60.
        transform.Find("AmateBox/SliderSpeed").GetComponent<Slider>().value = robotAttributes.fireSpeed / DataSys.GetMaxRobot().fireSpeed;
        transform.Find("AmateBox/Slidefire").GetComponent<Slider>().value = (float)level / 60;
        transform.Find("AmateBox/Level").GetComponent<Text>().text = "LV." + robotAttributes.level;

        // Removing before adding keeps one listener per button when SetLevel runs again on the
        // same entry.
        transform.Find("AmateBox/AD2Btn").GetComponent<Button>().onClick.RemoveListener(SeeAd);
        transform.Find("AmateBox/AD2Btn").GetComponent<Button>().onClick.AddListener(SeeAd);

        transform.Find("AmateBox/Coin2Btn/CoinTxtGroup(Clone)/CoinTxt").GetComponent<Text>().text = BigIntegers.GetStr(DataSys.GetRobot(level).Spend);

        transform.Find("AmateBox/Coin2Btn").GetComponent<Button>().onClick.RemoveListener(ByGetMecha);
        transform.Find("AmateBox/Coin2Btn").GetComponent<Button>().onClick.AddListener(ByGetMecha);
        LockBtn();
    }

    /// <summary>
    /// 观看广告
    /// </summary>
    private void SeeAd()
    {
        if (!MonoSingleton<Package>.Instance.IsHavnullTrans4Package(true))
            return;
        SingLeton<WindowSys>.Instance.GetWnd<MainWnd>().PlayAvdeo(() =>
        {
            // A new RandomInt of 1–3 shifts which slot LockBtn offers as the video slot next time.
            MonoSingleton<GameControl>.Instance.RandomInt = UnityEngine.Random.Range(1, 4);
            SingLeton<WindowSys>.Instance.GetWnd<ShopWnd>().Close();
            MonoSingleton<GameControl>.Instance.AddFighter(robotAttributes.level);
        }, null);
    }

    /// <summary>
    /// 钻石购买
    /// </summary>
    private void ByGetMecha()
    {
        GetMecha();
        transform.Find("AmateBox/Coin2Btn/CoinTxtGroup(Clone)/CoinTxt").GetComponent<Text>().text = BigIntegers.GetStr(DataSys.GetRobot(_level).Spend);
    }

    private void GetMecha()
    {
        if (!MonoSingleton<Package>.Instance.IsHavnullTrans4Package(true))
            return;
        UnityEngine.Events.UnityAction buyMecha =
            () =>
            {
                // Range(1, 15) yields 1–14, so 1 in 14 purchases opens FreeUpWnd for this level
                // instead of granting the mecha and counting the purchase.
                if (UnityEngine.Random.Range(1, 15) == 2)
                {
                    SingLeton<WindowSys>.Instance.OpenWnd<FreeUpWnd>();
                    SingLeton<WindowSys>.Instance.GetWnd<FreeUpWnd>().GetLevel(robotAttributes.level);
                }
                else
                {
                    MonoSingleton<GameControl>.Instance.AddFighter(robotAttributes.level);
                    SingLeton<MainData>.Instance.GameData.byTimes[(int)robotAttributes.level ]++;
                }
            };
        // The cost is read using the object name plus one, the same one-based level that LockBtn
        // uses.
        EventCenter.Broadcast(EGameEvet.By_Coin, EBy_Glod.E_ByMache, buyMecha,DataSys.GetRobot(uint.Parse(this.gameObject.name) + 1).Spend);
    }

    /// <summary>
    /// 开锁
    /// </summary>
    private void LockBtn()
    {
        int state = int.Parse(gameObject.name) + 1;
        int playerMaxRobot = (int)SingLeton<MainData>.Instance.GameData.MaxLevel;
        // Worked example: MaxLevel 10 and byTimes[60] 0 give needmaxRobot 10 − 4 = 6; with
        // RandomInt 2, (2 + 6) % 3 = 2, so randomNumber is 4. Slot 4 then shows the video button,
        // slots 1–3, 5 and 6 the coin button, slots 7 and up the lock, and the sprite lock appears
        // above level 10. Below MaxLevel 5, needmaxRobot is 1 and the video slot is 2.
        int needmaxRobot = playerMaxRobot - 5 < 0 ? 1 : playerMaxRobot - Mathf.Max(1,4+SingLeton<MainData>.Instance.GameData.byTimes[60]);
        int videostate = needmaxRobot + 1;
        int randomNumber;
        if (needmaxRobot > 1)
        {
            // Mathf.Max with 2 keeps the video offer off level 1.
            randomNumber = Mathf.Max(2, needmaxRobot - (MonoSingleton<GameControl>.Instance.RandomInt + needmaxRobot) % 3);
        }
        else
        {
            randomNumber = videostate;
        }
        transform.Find("AmateBox/AD2Btn").gameObject.SetActive(state == randomNumber);
        transform.Find("AmateBox/Lock").gameObject.SetActive(state > needmaxRobot && state != randomNumber);
        transform.Find("AmateBox/Coin2Btn").gameObject.SetActive(state <= needmaxRobot && state != randomNumber);
        transform.Find("AmateBox/Image/FireItemLock").gameObject.SetActive(playerMaxRobot<state );

    }

}
