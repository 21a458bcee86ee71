/*
 * Kill handlers that each take a destroyed object and a coin amount and apply one reward rule.
 * Creators 1 to 3 differ only in the pooled effect prefab and the experience multiplier. Each of
 * them credits gold, spawns the effect at the object's position, plays the coin-fly animation,
 * destroys the object and removes it from the map. Creator 4 grants shoot diamonds instead of
 * gold. The challenge creator only shows an effect and destroys the object, with no reward and no
 * map removal.
 */
using System;
using System.Numerics;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using static Timer;
using static TransWay;



class ConcreteCreator1 : I_Creator
{
    /// <summary>
    /// Experience gain equals coin here, while creators 2 and 3 give twice and three times coin.
    /// </summary>
    public void FactoryMethod(GameObject obj,BigInteger coin)
    {
        // Gold is five times coin while the time stored under key 3 is still in the future. For
        // example, coin 100 gives 500 during the boost and 100 after it.
        SingLeton<MainData>.Instance.GameData.Glod += TimeSys.GetTime(3).CompareTo(DateTime.Now) > 0 ? coin*5 : coin;
        TransWay.ClonePosition(GameObjectManager.CreateGameObjectByPool(Resources.Load<GameObject>("Prefabs/PDEffect/BlueBomb"), null).transform, obj.transform);
        MonoSingleton<Package>.Instance.FlyCoinAni(obj.transform, Resources.Load<GameObject>("Prefabs/PDEffect/coin_min"), InitDataStr.coinIcon, 2);
        obj.GetComponent<Animator>().SetBool("IsPlay", false);
        // Unity defers Destroy to the end of the frame, so obj.transform is still valid for the
        // map removal on the next line.
        MonoBehaviour.Destroy(obj);
        SingLeton<Map>.Instance.DestoryEnemy(obj.transform);
        SingLeton<MainData>.Instance.GameData.Exp += coin;
    }
}

class ConcreteCreator2 : I_Creator
{
    public void FactoryMethod(GameObject obj, BigInteger coin)
    {
        SingLeton<MainData>.Instance.GameData.Glod += TimeSys.GetTime(3).CompareTo(DateTime.Now) > 0 ? coin*5 : coin;
        TransWay.ClonePosition(GameObjectManager.CreateGameObjectByPool(Resources.Load<GameObject>("Prefabs/PDEffect/BlueBigBomb"), null).transform, obj.transform);
        obj.GetComponent<Animator>().SetBool("IsPlay", false);
        MonoSingleton<Package>.Instance.FlyCoinAni(obj.transform, Resources.Load<GameObject>("Prefabs/PDEffect/coin_min"), InitDataStr.coinIcon, 2);
        MonoBehaviour.Destroy(obj);
        SingLeton<Map>.Instance.DestoryEnemy(obj.transform);
        SingLeton<MainData>.Instance.GameData.Exp += coin*2;
    }
}

class ConcreteCreator3 : I_Creator
{
    public void FactoryMethod(GameObject obj, BigInteger coin)
    {
        SingLeton<MainData>.Instance.GameData.Glod += TimeSys.GetTime(3).CompareTo(DateTime.Now) > 0 ? coin*5 : coin;
        TransWay.ClonePosition(GameObjectManager.CreateGameObjectByPool(Resources.Load<GameObject>("Prefabs/PDEffect/GreenBomb"), null).transform, obj.transform);
        MonoSingleton<Package>.Instance.FlyCoinAni(obj.transform, Resources.Load<GameObject>("Prefabs/PDEffect/coin_min"), InitDataStr.coinIcon, 2);
        obj.GetComponent<Animator>().SetBool("IsPlay", false);
        MonoBehaviour.Destroy(obj);
        SingLeton<Map>.Instance.DestoryEnemy(obj.transform);
        SingLeton<MainData>.Instance.GameData.Exp += coin*3;
    }
}
class ConcreteCreator4: I_Creator
{
    public void FactoryMethod(GameObject obj, BigInteger coin)
    {
        MonoBehaviour.Destroy(obj);
        SingLeton<Map>.Instance.DestoryEnemy(obj.transform);
        float shootDmd = SingLeton<MainData>.Instance.GameData.ShootDmd;
        // The bonus is 10 until the total reaches 10000, then 0. For example, 9995 becomes 10005,
        // and later kills add nothing.
        float mshootDmd = shootDmd >= 10000 ? 0 : 10;
        SingLeton<MainData>.Instance.GameData.ShootDmd += mshootDmd;
        SingLeton<MainData>.Instance.PlayerDataDmdCoin += mshootDmd;
        // The gain is reported to the server only when a user is logged in; otherwise it is kept
        // only locally.
        if (MonoSingleton<NetSys>.Instance.userInfo != null) { MonoSingleton<NetSys>.Instance.DmdGet(mshootDmd, null); }
    }
}

class ConcreteCreatorChallange : I_Creator
{
    public void FactoryMethod(GameObject obj, BigInteger coin)
    {
        TransWay.ClonePosition(GameObjectManager.CreateGameObjectByPool(Resources.Load<GameObject>("Prefabs/PDEffect/BlueChallengeBomb"), null).transform, obj.transform);
        MonoBehaviour.Destroy(obj);
    }
}
