/*
 * Draws the 60-level challenge track as 6 areas of 10 boxes, numbering levels 1 to 60 in
 * area-then-box order. Every level below ChallengeProgress gets an idle box, the current level
 * gets the active box, and drawing stops there. The banner ad is hidden while the window is open
 * and shown again on close.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChallengeOpenWnd2 : BaseWnd
{
    public override void Initial()
    {
        GetControl<Button>("CloseBtn").onClick.AddListener(base.Close);
    }
    public override void InitModel()
    {
        GetControl<Text>("SliderTxt").text = SingLeton<MainData>.Instance.GameData.ChallengeProgress + "/60";
        DataSys.ChallengeProgress(out int now, out int next);
        GetControl<Text>("PTxt").text = now + "%";
        GetControl<Text>("number").text = next + "%";
        // The slider uses the position within a block of ten: progress 25 gives (24 % 10) / 10 =
        // 0.4.
        GetControl<Image>("ImgSilder").fillAmount = ((SingLeton<MainData>.Instance.GameData.ChallengeProgress - 1) % 10) / 10F;
        int level = 1;
        // level equals (i - 1) * 10 + j, so progress 13 is drawn in AreaBox2/Box3.
        for (int i = 1; i < 7; i++)
        {
            for (int j = 1; j < 11; j++)
            {
                Transform find = SelfTransform.Find("MainPanel/Scroll View/Viewport/Content/AreaBox" + i + "/Box" + j);
                // Each visited box is cleared before it is refilled; boxes after the current level
                // are not visited.
                TransWay.DelateAllChild(find);
                if (level == SingLeton<MainData>.Instance.GameData.ChallengeProgress)
                {
                    // If the current level is above MaxLevel, the method returns without drawing
                    // it.
                    if (level > SingLeton<MainData>.Instance.GameData.MaxLevel)
                    {
                        DKAdUtils.BannerHide();
                        return;
                    }
                    GameObject box = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Prefabs/UIObj/BoxChallenge"));
                    box.transform.SetParent(find, false);
                    box.transform.localScale = Vector3.one;
                    box.name = level.ToString();
                    box.GetComponent<Image>().sprite = Resources.Load<Sprite>("png/mecha-" + level);
                    // Always true here, so the loop stops at the current level and boxes after it
                    // are left empty.
                    if (level == SingLeton<MainData>.Instance.GameData.ChallengeProgress)
                    {
                        DKAdUtils.BannerHide();
                        return;
                    }
                }
                else
                {
                    GameObject idleBox = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Prefabs/UIObj/BoxChallengeIdle"));
                    idleBox.transform.SetParent(find, false);
                    idleBox.transform.localScale = Vector3.one;
                    idleBox.name = level.ToString();
                    idleBox.GetComponent<Image>().sprite = Resources.Load<Sprite>("png/mecha-" + level);
                }
                level++;
            }
        }
        // This line is reached only when ChallengeProgress is outside 1 to 60, and in that case
        // every box holds an idle box.
        DKAdUtils.BannerHide();

    }

    public override void Close()
    {
        base.Close();
        DKAdUtils.BannerShow();
    }
}
