using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Level list: 6 areas of 10 boxes, numbered 1 to 60, matching the "/60" in the label.
/// </summary>
public class ChallengeOpenWnd2 : BaseWnd
{
    public override void Initial()
    {
        GetControl<Button>("CloseBtn").onClick.AddListener(base.Close);
    }
    public override void InitModel()
    {
        GetControl<Text>("SliderTxt").text = SingLeton<MainData>.Instance.GameData.ChallengeProgress + "/60";
        DataSys.ChallengeProgress(out int n, out int mey);
        GetControl<Text>("PTxt").text = n + "%";
        GetControl<Text>("number").text = mey + "%";
        GetControl<Image>("ImgSilder").fillAmount = ((SingLeton<MainData>.Instance.GameData.ChallengeProgress - 1) % 10) / 10F;
        int n2 = 1;
        for (int i = 1; i < 7; i++)
        {
            for (int j = 1; j < 11; j++)
            {
                // Each box is cleared before it is filled, so opening the list again does not
                // stack duplicate icons.
                Transform find = SelfTransform.Find("MainPanel/Scroll View/Viewport/Content/AreaBox" + i + "/Box" + j);
                TransWay.DelateAllChild(find);
                // Only the current level gets the active box; every earlier box is built idle.
                if (n2 == SingLeton<MainData>.Instance.GameData.ChallengeProgress)
                {
                    // If the current level is above MaxLevel, the method returns without drawing
                    // it.
                    if (n2 > SingLeton<MainData>.Instance.GameData.MaxLevel)
                    {
                        DKAdUtils.BannerHide();
                        return;
                    }
                    GameObject gameObject = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Prefabs/UIObj/BoxChallenge"));
                    gameObject.transform.SetParent(find, false);
                    gameObject.transform.localScale = Vector3.one;
                    gameObject.name = n2.ToString();
                    gameObject.GetComponent<Image>().sprite = Resources.Load<Sprite>("png/mecha-" + n2);
                    // Always true here, so the loop stops at the current level and boxes after it
                    // are left empty.
                    if (n2 == SingLeton<MainData>.Instance.GameData.ChallengeProgress)
                    {
                        DKAdUtils.BannerHide();
                        return;
                    }
                }
                else
                {
                    GameObject gameObject2 = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Prefabs/UIObj/BoxChallengeIdle"));
                    gameObject2.transform.SetParent(find, false);
                    gameObject2.transform.localScale = Vector3.one;
                    gameObject2.name = n2.ToString();
                    gameObject2.GetComponent<Image>().sprite = Resources.Load<Sprite>("png/mecha-" + n2);
                }
                n2++;
            }
        }
        DKAdUtils.BannerHide();

    }

    public override void Close()
    {
        base.Close();
        DKAdUtils.BannerShow();
    }
}
