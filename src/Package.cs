/*
 * Manages a merge-style grid of item slots split into two areas plus a delete bin. At Start, the
 * child slots of PackageOne and PackageTwo tagged Package are keyed by their screen points.
 * Dropped items go through SetItem, which snaps them to a slot within a screen-scaled radius,
 * swaps them with the occupant, or merges two items of equal level into one higher level. Slot
 * levels are saved to MainData's areaDates by SavePackageData and restored by InitData. Both use a
 * flat slot index that counts first-area slots before second-area ones. A repeating 0.3 s timer
 * runs Fuse, which auto-merges matching first-area items while a time from TimeSys lies in the
 * future.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class Package : MonoSingleton<Package>
{
    /// <summary>
    /// Signature that AniPlay calls once the merge animation finishes; Play passes UpLevel through
    /// it.
    /// </summary>
    public delegate void CallBack(Transform trans);
    public Transform PackageOne;
    public Transform PackageTwo;
    public Transform Distbin;

    /// <summary>
    /// Maps the screen point of each slot at Start to that slot. Two slots on the same point make
    /// Add throw, which the try in Start swallows, ending the scan early.
    /// </summary>
    Dictionary<Vector2, Transform> Dic_Package1;
    Dictionary<Vector2, Transform> Dic_Package2;
    /// <summary>
    /// Screen point of the bin, taken once at Start and shifted by the banner height when tested.
    /// </summary>
    Vector2 _distbin;
    /// <summary>
    /// The bin's LightParent child, shown by SetWarnLight while an item hovers over the bin.
    /// </summary>
    GameObject Light;
    private AreaDate[] areaDates;

    public int FourBoxNum = 0;
    public int SingLetonBox = 0;

    /// <summary>
    /// Rebuilt on every Fuse tick with the first-area slots that can take part in an auto-merge.
    /// </summary>
    private List<Transform> list_trans;


    //根据位置查找ui
    protected void Start()
    {
        // Removes the timer named Fuse before AutoFuse registers a new one, so a restart does not
        // stack two fuse timers.
        DeletAutoFuse();
        Dic_Package1 = new Dictionary<Vector2, Transform>();
        Dic_Package2 = new Dictionary<Vector2, Transform>();
        // Any exception here stops the slot scan and also skips reading the bin point, but
        // InitData and AutoFuse still run.
        try
        {
            for (int i = 0; i < PackageOne.childCount; i++)
            {
                if (PackageOne.GetChild(i).tag == Tags.Package)
                {
                    Vector2 pos = RectTransformUtility.WorldToScreenPoint(Camera.main, PackageOne.GetChild(i).position);
                    Dic_Package1.Add(pos, PackageOne.GetChild(i));
                }
            }
            for (int i = 0; i < PackageTwo.childCount; i++)
            {
                if (PackageTwo.GetChild(i).tag == Tags.Package)
                {
                    Vector2 pos = RectTransformUtility.WorldToScreenPoint(Camera.main, PackageTwo.GetChild(i).position);
                    Dic_Package2.Add(pos, PackageTwo.GetChild(i));
                }
            }

            _distbin = RectTransformUtility.WorldToScreenPoint(Camera.main, Distbin.position);
        }
        catch (Exception e) { }
        // Slots are mapped first, then saved levels are restored, then the fuse timer starts.
        InitData();
        AutoFuse();

        try
        {
            if (Light == null)
            {
                // Looked up only while Light is null; if the child is missing, the exception is
                // swallowed and Light stays null.
                Light = Distbin.Find("LightParent").gameObject;
                Light.SetActive(false);
            }
        }
        catch (Exception e) { }
    }
    /// <summary>
    /// Returns true once the item sits in a slot. It returns false when the drop lands near no
    /// slot, onto a slot whose occupant lacks Attack, or onto the bin. The first slot in
    /// enumeration order that is within the radius wins.
    /// </summary>
    public bool SetItem(Transform trans)
    {
        Vector2 itemPos = RectTransformUtility.WorldToScreenPoint(Camera.main, trans.position);
        // Only feeds the log line below; it does not affect the result.
        float minDis = 1000;
        foreach (var v in Dic_Package1)
        {
            minDis = Mathf.Min(Vector2.Distance(RectTransformUtility.WorldToScreenPoint(Camera.main, v.Value.position), itemPos), minDis);
            // The 80 px radius is scaled by screen width against 1080. On a 1440-wide screen, for
            // example, it becomes 80 × 1.333 ≈ 106.7 px.
            if (Vector2.Distance(RectTransformUtility.WorldToScreenPoint(Camera.main, v.Value.position), itemPos) < 80 * (Screen.width / 1080.0f))
            {
                bool isUpLevel = false;
                if (v.Value.childCount > 0)               //判断是否存在元素，交换位置      
                {
                    Transform childTrans = v.Value.GetChild(0);
                    // An occupant without Attack blocks the drop entirely; neither item is moved
                    // here.
                    if (!childTrans.TryGetComponent(typeof(Attack), out _))
                    {
                        return false;
                    }
                    // A merge needs equal levels, two different transforms, and a level other than
                    // 60. Level-60 items and unequal levels fall to the swap below.
                    if (childTrans.GetComponent<Attack>().Level == trans.GetComponent<Attack>().Level && childTrans != trans && trans.GetComponent<Attack>().Level != 60)       //合成判断
                    {
                        // When the merged level would pass MaxLevel, the occupant is destroyed and
                        // the dragged item is raised at once by UpLevel. NewWnd then opens, and no
                        // merge animation plays. Example: MaxLevel 5 with two level-5 items gives
                        // 6 > 5, so this path runs.
                        if (childTrans.GetComponent<Attack>().Level + 1 > SingLeton<MainData>.Instance.GameData.MaxLevel)       //检测是否为最高等级
                        {
                            childTrans.SetParent(null);
                            childTrans.localPosition = Vector3.zero;
                            childTrans.tag = trans.tag;
                            childTrans.localScale = trans.localScale;
                            MonoSingleton<Package>.Instance.UpLevel(trans);
                            Destroy(childTrans.gameObject);
                            SingLeton<WindowSys>.Instance.OpenWnd<NewWnd>();
                        }
                        else
                        {
                            if (childTrans.GetComponent<Attack>().Level + 1 > SingLeton<MainData>.Instance.GameData.MaxLevel)       //检测是否为最高等级
                            {
                                DataSys.GetRobotAward(SingLeton<MainData>.Instance.GameData.MaxLevel, out var robotAward, out var coinAward);
                                SingLeton<MainData>.Instance.PlayerDataDmdCoin += (float)robotAward;
                                if (MonoSingleton<NetSys>.Instance.userInfo != null)
                                {
                                    MonoSingleton<NetSys>.Instance.DmdGet((float)robotAward, null);
                                }
                                SingLeton<MainData>.Instance.GameData.MaxLevel += 1;
                            }
                            // Here the level is not raised yet; Play raises it once the animation
                            // ends.
                            isUpLevel = true;
                            Destroy(childTrans.gameObject);
                        }
                    }
                    else
                    {
                        // Swap: the occupant takes over the dragged item's current parent, tag and
                        // scale, so it lands where the dragged item came from.
                        childTrans.SetParent(trans.parent);
                        childTrans.localPosition = Vector3.zero;
                        childTrans.tag = trans.tag;
                        childTrans.localScale = trans.localScale;
                    }
                }
                // A first-area slot marks its item idle at scale 1.
                trans.SetParent(v.Value);
                trans.localPosition = Vector3.zero;
                trans.tag = Tags.idle;
                trans.localScale = Vector3.one;
                trans.localRotation = Quaternion.identity;
                if (isUpLevel)
                {
                    Play(trans);
                }
                Debug.Log(minDis);
                return true;
            }
        }
        // Same rules for the second area, except that placed items are tagged fire, sit at scale
        // 1.1, and the merge animation settles back to 1.1.
        foreach (var v in Dic_Package2)
        {
            minDis = Mathf.Min(Vector2.Distance(RectTransformUtility.WorldToScreenPoint(Camera.main, v.Value.position), itemPos), minDis);
            if (Vector2.Distance(RectTransformUtility.WorldToScreenPoint(Camera.main, v.Value.position), itemPos) < 80 * (Screen.width / 1080.0f))
            {
                bool isUpLevel = false;
                if (v.Value.childCount > 0)               //判断是否存在元素，交换位置      
                {
                    Transform childTrans = v.Value.GetChild(0);
                    if (!childTrans.TryGetComponent(typeof(Attack), out _))
                    {
                        return false;
                    }
                    if (childTrans.GetComponent<Attack>().Level == trans.GetComponent<Attack>().Level && childTrans != trans && trans.GetComponent<Attack>().Level != 60)       //合成判断
                    {
                        if (childTrans.GetComponent<Attack>().Level + 1 > SingLeton<MainData>.Instance.GameData.MaxLevel)       //检测是否为最高等级
                        {
                            childTrans.SetParent(null);
                            childTrans.localPosition = Vector3.zero;
                            childTrans.tag = trans.tag;
                            childTrans.localScale = trans.localScale;
                            MonoSingleton<Package>.Instance.UpLevel(trans);
                            Destroy(childTrans.gameObject);
                            SingLeton<WindowSys>.Instance.OpenWnd<NewWnd>();
                        }
                        else
                        {
                            if (childTrans.GetComponent<Attack>().Level + 1 > SingLeton<MainData>.Instance.GameData.MaxLevel)       //检测是否为最高等级
                            {
                                DataSys.GetRobotAward(SingLeton<MainData>.Instance.GameData.MaxLevel, out var robotAward, out var coinAward);
                                SingLeton<MainData>.Instance.PlayerDataDmdCoin += (float)robotAward;
                                if (MonoSingleton<NetSys>.Instance.userInfo != null)
                                {
                                    MonoSingleton<NetSys>.Instance.DmdGet((float)robotAward, null);
                                }
                                SingLeton<MainData>.Instance.GameData.MaxLevel += 1;
                            }
                            isUpLevel = true;
                            Destroy(childTrans.gameObject);
                        }
                    }
                    else
                    {
                        childTrans.SetParent(trans.parent);
                        childTrans.localPosition = Vector3.zero;
                        childTrans.tag = trans.tag;
                        childTrans.localScale = trans.localScale;
                    }
                }
                trans.SetParent(v.Value);
                trans.localPosition = Vector3.zero;
                trans.localRotation = Quaternion.identity;
                trans.tag = Tags.fire;
                trans.localScale = new Vector3(1.1f, 1.1f, 1.1f);
                if (isUpLevel)
                {
                    Play(trans, true);
                }
                return true;
            }
        }
        // The bin point was taken before the banner raised DownArea, so it is shifted as in
        // SetWarnLight; the radius stays a fixed 100 px. Deletion is left to DeleteWnd, so this
        // path still returns false.
        if (Vector2.Distance(_distbin + new Vector2(0, DKAdUtils.GetBannerHeight() * (Screen.height / 2340.0f)), itemPos) < 100)          //删除
        {
            // The delete window receives the object and handles its removal; the bin highlight is
            // switched off.
            SingLeton<WindowSys>.Instance.OpenWnd<DeleteWnd>();
            SingLeton<WindowSys>.Instance.GetWnd<DeleteWnd>().GetTrans(trans.gameObject);
            Distbin.Find("LightParent").gameObject.SetActive(false);
        }
        return false;
    }
    /// <summary>
    /// Lights the bin while the item is within 100 px of the bin point, scaled by width against
    /// 1080. The bin point is moved by the banner height, scaled by screen height against 2340.
    /// Example: a 150 px banner on a 2340-high screen shifts the point by 150 px.
    /// </summary>
    public void SetWarnLight(Transform trans)
    {
        Vector2 itemPos = RectTransformUtility.WorldToScreenPoint(Camera.main, trans.position);
        if (Vector2.Distance(_distbin + new Vector2(0, DKAdUtils.GetBannerHeight() * (Screen.height / 2340.0f)), itemPos) < 100 * (Screen.width / 1080.0f))
        {
            // Activates only when the light is inactive; otherwise it leaves it as it is.
            if (!Light.activeInHierarchy)
            {
                Light.SetActive(true);
            }
        }
        else
        {
            Light.SetActive(false);
        }
    }
    /// <summary>
    /// Puts the item into the first empty first-area slot without changing its tag. Returns false
    /// when every first-area slot is occupied; the second area is never used.
    /// </summary>
    public bool AddFighter(Transform trans)
    {
        foreach (var v in Dic_Package1)
        {
            if (v.Value.childCount == 0)
            {
                trans.SetParent(v.Value);
                trans.localPosition = Vector3.zero;
                trans.localRotation = Quaternion.identity;
                trans.localScale = Vector3.one;
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// 释放装备
    /// </summary>
    /// <param name="trans"></param>
    /// <param name="index"></param>
    /// <returns></returns>
    public bool AddFighter(Transform trans, int index)
    {
        // The index is flat: first-area slots take 0…n1−1 and second-area slots follow. With 10
        // first-area slots, index 12 is the third second-area slot. Placement ignores any
        // occupant, and an index past the last slot returns false.
        int slotIndex = 0;
        foreach (var v in Dic_Package1)
        {
            if (index == slotIndex)
            {
                trans.SetParent(v.Value);
                trans.localPosition = Vector3.zero;
                trans.localRotation = Quaternion.identity;
                trans.localScale = Vector3.one;
                // The tag and scale follow the same per-area rule as SetItem: idle and 1 here,
                // fire and 1.1 in the second area.
                trans.tag = Tags.idle;
                trans.localScale = Vector3.one;
                return true;
            }

            slotIndex++;
        }
        foreach (var v in Dic_Package2)
        {
            if (index == slotIndex)
            {
                trans.SetParent(v.Value);
                trans.localPosition = Vector3.zero;
                trans.localRotation = Quaternion.identity;
                trans.localScale = Vector3.one;
                trans.tag = Tags.fire;
                trans.localScale = new Vector3(1.1f, 1.1f, 1.1f);
                return true;
            }
            slotIndex++;
        }
        return false;
    }
    public void SavePackageData()
    {
        // Fixed at 15 entries with the same flat index as AddFighter(trans, index). More than 15
        // slots in total would throw when i reaches 15.
        areaDates = new AreaDate[15];
        int i = 0;
        foreach (var v in Dic_Package1)
        {
            // Empty slots and Gift items keep Level 0, which InitData treats as empty.
            if (v.Value.childCount > 0 && v.Value.GetChild(0).tag != Tags.Gift)
            {
                areaDates[i].Level = v.Value.GetChild(0).GetComponent<Attack>().Level;
            }
            i++;
        }
        foreach (var v in Dic_Package2)
        {
            if (v.Value.childCount > 0)
            {
                // Occupied second-area slots are dimmed to alpha 0.6; empty ones return to full
                // opacity.
                v.Value.GetComponent<Image>().color = new Color(1, 1, 1, 0.6f);
                areaDates[i].Level = v.Value.GetChild(0).GetComponent<Attack>().Level;
            }
            else
            {
                v.Value.GetComponent<Image>().color = new Color(1, 1, 1, 1);
            }
            i++;
        }
        SingLeton<MainData>.Instance.GameData.areaDates = areaDates;
    }
    /// <summary>
    /// 初始化背包数据
    /// </summary>
    void InitData()
    {
        // Replays each saved non-zero level into GameControl.AddFighter, using the array position
        // as the flat slot index.
        for (int i = 0; i < SingLeton<MainData>.Instance.GameData.areaDates.Length; i++)
        {
            if (SingLeton<MainData>.Instance.GameData.areaDates[i].Level != 0)
                MonoSingleton<GameControl>.Instance.AddFighter(SingLeton<MainData>.Instance.GameData.areaDates[i].Level, i);
        }
    }
    public bool IsHavnullTrans4Package(bool HasTips = true)
    {
        // Checks only the first area. When it is full, HasTips decides whether the tip text 177 is
        // shown.
        foreach (var v in Dic_Package1)
        {
            if (v.Value.childCount == 0)
            {
                return true;
            }
        }
        if (HasTips) SingLeton<WindowSys>.Instance.OpenTips(LanguageSys.GetLanguage(177));
        return false;
    }
    /// <summary>
    /// 四宫格释放
    /// </summary>
    /// <param name="isFour"></param>
    /// <returns></returns>
    public bool AddBox(bool isFour = false)
    {
        Transform trans;
        // Fails before anything is created when no first-area slot is free.
        if (!IsHavnullTrans4Package()) return false;
        if (isFour)
            trans = Instantiate(Resources.Load<GameObject>("Prefabs/UIObj/FourBox")).transform;
        else
            trans = Instantiate(Resources.Load<GameObject>("Prefabs/UIObj/SingLetonBox")).transform;
        foreach (var v in Dic_Package1)
        {
            if (v.Value.childCount == 0)
            {
                trans.SetParent(v.Value);
                // Starts 3000 units above the slot and tweens down to 0 over 1.5 s. During the
                // fall the box image's canvas sorts at 19, then drops to 17 on arrival.
                trans.localPosition = Vector3.zero + new Vector3(0, 3000, 0);
                trans.localRotation = Quaternion.identity;
                trans.localScale = Vector3.one;
                trans.Find("RotationObj/Img").GetComponent<Canvas>().sortingOrder = 19;
                trans.GetComponent<RectTransform>().DOAnchorPos3DY(0, 1.5f).OnComplete(() => { trans.Find("RotationObj/Img").GetComponent<Canvas>().sortingOrder = 17; });
                return true;
            }
        }
        return false;
    }
    public void InitUFO()
    {
        GameObject go = Instantiate(Resources.Load<GameObject>("Prefabs/UIObj/UFOBox"));
        // Passing false keeps the prefab's local layout when it is attached to the Canvas.
        go.transform.SetParent(GameObject.Find("Canvas").transform, false);
        go.transform.localScale = Vector3.one;
    }
    public void BlendBoxAnim(Transform trans)
    {
        // Every merge animation ends here, so the saved layout already holds the new level.
        PlayEffect(trans, "particle_merge1");
        PlayEffect(trans, "particle_merge2");
        MonoSingleton<Package>.Instance.SavePackageData();
    }
    public GameObject PlayEffect(Transform trans, string str)
    {
        // Loads by name under Prefabs/PDEffect, places the effect on the Canvas at the item's
        // world position, and restarts its particles. The object is returned so the caller can
        // manage it.
        GameObject effect = Instantiate(Resources.Load<GameObject>("Prefabs/PDEffect/" + str));
        effect.transform.SetParent(GameObject.Find("Canvas").transform, false);
        effect.transform.position = trans.position;
        effect.GetComponent<SeventyOneSquared.PDUnity>().reset();
        return effect;
    }

    #region Fuse
    public void AutoFuse()
    {
        // Calls Fuse every 0.3 seconds.
        Timer.CallBackOfIntervalTimer(0.3f, Fuse);
    }
    void DeletAutoFuse()
    {
        Timer.DestroyTimer("Fuse");
    }
    private void Fuse(params object[] l_objs)
    {
        // Auto-merging runs only while TimeSys.GetTime(2) is later than now; once that time is
        // reached, each tick returns at once.
        if (TimeSys.GetTime(2).CompareTo(DateTime.Now) <= 0)
        {
            return;
        }



        list_trans = new List<Transform>();
        foreach (var v in Dic_Package1)
        {
            // Only non-gift items below level 60 join, matching the level-60 exclusion in SetItem.
            if (v.Value.childCount != 0 && v.Value.GetChild(0).tag != Tags.Gift && v.Value.GetChild(0).GetComponent<Attack>().Level != 60)
            {
                list_trans.Add(v.Value);
            }
        }


        for (int i = 0; i < list_trans.Count; i++)
        {
            for (int j = 0; j < list_trans.Count; j++)
            {
                // Testing only j > i visits each pair once and never pairs a slot with itself.
                if (j > i)
                {
                    try
                    {
                        if (list_trans[i].GetChild(0).GetComponent<Attack>().Level == list_trans[j].GetChild(0).GetComponent<Attack>().Level)
                        {
                            Transform l_item = list_trans[j].GetChild(0);
                            // The later item flies onto the earlier one, then SetItem drops it
                            // there; the radius check makes that drop merge. Example: levels [3,
                            // 5, 3] send slot 2's item onto slot 0.
                            l_item.DOMove(list_trans[i].GetChild(0).position, 0.3f).OnComplete(() =>
                            {
                                MonoSingleton<Package>.Instance.SetItem(l_item);
                            });
                            // At most one pair starts per tick, so the next merge waits at least
                            // 0.3 s.
                            return;
                        }
                    }
                    catch (Exception e) { Debug.Log("线程错误"); };
                }
            }
        }
    }

    #endregion
    public void UpLevel(Transform trans)
    {
        // Raises the level by one. Only an exact arrival at 60 counts in byTimes[60], and each
        // call reports one composite achievement.
        trans.GetComponent<Attack>().Level++;
        if (trans.GetComponent<Attack>().Level == 60)
        {
            SingLeton<MainData>.Instance.GameData.byTimes[60]++;
        }
        MonoSingleton<UseTask>.Instance.EventAchievement(AchievementType.E_Composite);
    }
    private void Play(Transform trans, bool isfire = false)
    {
        // UpLevel is passed as the callback, so the level increases only when the animation
        // completes.
        AniPlay(trans, UpLevel, isfire);
    }

    /// <summary>
    /// 播放动画 装备进行合成
    /// </summary>
    /// <param name="trans1"></param>
    /// <param name="e"></param>
    /// <param name="isfire"></param>
    private void AniPlay(Transform trans1, CallBack e, bool isfire)
    {
        // A clone and the item split 100 units apart over 0.17 s, then rejoin over 0.1 s. At 0.27
        // s the completion callback plays the sound, removes the clone, raises the level and
        // saves. A scale pulse to 1.3 at 0.3 s then settles at 1.1 or 1, depending on the area.
        GameObject clone = Instantiate(trans1.gameObject);
        clone.transform.SetParent(trans1.parent, false);
        clone.transform.position = trans1.transform.position;
        Sequence sequence = DOTween.Sequence();
        sequence.Insert(0, trans1.DOLocalMoveX(-100, 0.17f));
        sequence.Insert(0, clone.transform.DOLocalMoveX(100, 0.17f));
        sequence.Insert(0.17f, clone.transform.DOLocalMoveX(0, 0.1f));
        sequence.Insert(0.17f, trans1.DOLocalMoveX(0, 0.1f).OnComplete(() =>
        {
            SingLeton<MusicMgr>.Instance.PlaySound(MusicStr.Sound_Blend, false, 1f);
            Destroy(clone.gameObject);
            e(trans1);
            BlendBoxAnim(trans1);
        }));
        sequence.Insert(0.3f, trans1.DOScale(1.3f, 0.1f));
        sequence.Insert(0.4f, trans1.DOScale(isfire ? 1.1f : 1f, 0.1f));
        sequence.Play();
    }
    public void FlyCoinAni(Transform boom, GameObject obj, string str, int time = 2, Action action = null)
    {
        // Takes the coin from the pool and flies it from boom to the object named str over time
        // seconds. SetUpdate(true) keeps the flight running when the time scale is 0. The action
        // runs before the coin returns to the pool.
        GameObject coin = GameObjectManager.CreateGameObjectByPool(obj);
        coin.transform.SetParent(GameObject.Find("Canvas").transform);
        coin.transform.position = boom.position;
        coin.transform.localScale = Vector3.one;
        coin.transform.DOMove(GameObject.Find(str).transform.position, time).OnComplete(() =>
        {
            if (action != null)
            {
                action();
            }
            GameObjectManager.DestroyGameObjectByPool(coin);
        }).SetUpdate(true);
    }

    /// <summary>
    /// 钻石奖励Tips外层特效（钻石奖励 金币奖励 硬币奖励）
    /// </summary>
    /// <param name="tipsAni">特效类型</param>
    /// <param name="animCall">弹窗动画回调</param>
    public void PalyTipsAni(E_TipsAni tipsAni, TimerCallBack animCall)
    {
        // Opens the mask and spawns the effect chosen by tipsAni, centered on the Canvas. An
        // unlisted enum value leaves prefab null.
        MonoSingleton<MaskPlayMono>.Instance.OpenMask();
        GameObject prefab = null;
        switch (tipsAni)
        {
            case E_TipsAni.Dmd:
                prefab = Resources.Load<GameObject>("Prefabs/UIEffect/DmdLight");
                break;
            case E_TipsAni.Money:
                prefab = Resources.Load<GameObject>("Prefabs/UIEffect/MoneyLightBoom");
                break;
            case E_TipsAni.Coin:
                prefab = Resources.Load<GameObject>("Prefabs/UIEffect/CoinObjUI");
                break;
        }
        GameObject go = GameObjectManager.CreateGameObject(prefab);
        go.transform.SetParent(GameObject.Find("Canvas").transform);
        go.transform.localScale = Vector3.one;
        go.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
        // animCall is scheduled 0.25 s later, while the mask closes immediately in this same call.
        Timer.DelayCallBack(0.25f, animCall);
        MonoSingleton<MaskPlayMono>.Instance.CloseMask();
    }
}
