/*
 * A bubble enemy whose big-integer hit points drop when bullets collide with it and whose
 * remaining hp is shown as text. Non-challenge bubbles subscribe to the bomb-all and stop-map
 * events in Awake: bombing may spawn an effect and signals challengeBoomEnd before destruction,
 * while stopping destroys the bubble directly and tells Map. When hp falls to 0 or below,
 * Creator.FactoryMethod receives the object and coin, and the listeners are removed. Staying in
 * contact with the warning layers rebroadcasts warning events on each physics step.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using BigInteger = System.Numerics.BigInteger;

public class Enemy : MonoBehaviour
{
    private BigInteger hp;
    private BigInteger coin;

    /// <summary>
    /// 气泡最大生命值
    /// </summary>
    public BigInteger Hp
    {
        get { return hp; }
        set
        {
            // The first assignment while coin is still 0 stores the value as coin and shows it,
            // and later assignments change only hp, so coin keeps the starting hp. For example, Hp
            // = 50 then Hp = 30 leaves coin at 50 and hp at 30.
            if (coin == 0)
            {
                coin = value;
                hp = value;
                ShowHP();
            }

            hp = value;
        }
    }

    //气泡坐标和速度
    public Vector3 Position;
    public float Velocity;

    public I_Creator Creator;

    private void Awake()
    {
        // Bubbles tagged challenge skip these events and react only to BulletChanllenge hits in
        // the collision handler.
        if (this.gameObject.tag != "challenge")
        {
            EventCenter.AddListener(EGameEvet.Event_BoomAllEnemy, BoomWay);
            EventCenter.AddListener(EGameEvet.StopMap, Stop);
        }
    }

    private void BoomWay()
    {
        Hp = 0;
        StartCoroutine(PlayEffect());
        EventCenter.RemoveListener(EGameEvet.Event_BoomAllEnemy, BoomWay);
        EventCenter.RemoveListener(EGameEvet.StopMap, Stop);
    }

    private void Stop()
    {
        Hp = 0;
        StartCoroutine(DestorAsy());
        EventCenter.RemoveListener(EGameEvet.Event_BoomAllEnemy, BoomWay);
        EventCenter.RemoveListener(EGameEvet.StopMap, Stop);
    }

    IEnumerator DestorAsy()
    {
        Destroy(gameObject);
        SingLeton<Map>.Instance.DestoryEnemy(transform);
        yield return null;
    }

    IEnumerator PlayEffect()
    {
        // Integer Range excludes the upper bound of 8, so the effect spawns with a one-in-seven
        // chance.
        if (UnityEngine.Random.Range(1, 8) == 2)
        {
            TransWay.ClonePosition(GameObjectManager.CreateGameObjectByPool(
                Resources.Load<GameObject>("Prefabs/PDEffect/BlueBomb"), null).transform, this.transform);
        }

        // The broadcast and the destruction run on the following frame.
        yield return null;
        EventCenter.Broadcast(EGameEvet.challengeBoomEnd);
        StartCoroutine(DestorAsy());
    }

    //奇怪子弹命中减血
    void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.gameObject.name == "BG")
        {
            return;
        }

        if (this.gameObject.tag != "challenge")
        {
            if (coll.gameObject.layer == LayerMask.NameToLayer("Bullet"))
            {
                Hp -= coll.gameObject.GetComponent<BulletMove>().attack;
                SingLeton<MusicMgr>.Instance.PlaySound(MusicStr.Sound_Collide, false);
                this.gameObject.GetComponent<Animator>().SetBool("IsPlay", true);
                // Coroutines start only on an active object, and this one clears the animator flag
                // a frame later.
                if (gameObject.activeSelf)
                {
                    StartCoroutine(StopAniPlay());
                }

                if (Hp <= 0)
                {
                    Creator.FactoryMethod(this.gameObject, coin);

                    EventCenter.RemoveListener(EGameEvet.Event_BoomAllEnemy, BoomWay);
                    EventCenter.RemoveListener(EGameEvet.StopMap, Stop);
                }

                ShowHP();
            }

            // Hitting a Boom-layer object broadcasts the bomb-all event to this and every other
            // subscribed bubble, and resets DataSys.MapCreatInt to 0.
            if (coll.gameObject.layer == LayerMask.NameToLayer("Boom"))
            {
                SingLeton<MusicMgr>.Instance.PlaySound(MusicStr.Sound_BigBoom, false);
                SingLeton<MusicMgr>.Instance.PlayVibrate();
                EventCenter.Broadcast(EGameEvet.Event_BoomAllEnemy);
                DataSys.MapCreatInt = 0;
            }
        }
        else if (coll.gameObject.name == "BulletChanllenge")
        {
            Hp -= coll.gameObject.GetComponent<BulletMove>().attack;
            SingLeton<MusicMgr>.Instance.PlaySound(MusicStr.Sound_Collide, false);

            if (Hp <= 0)
            {
                Creator.FactoryMethod(this.gameObject, coin);
                EventCenter.RemoveListener(EGameEvet.Event_BoomAllEnemy, BoomWay);
                EventCenter.RemoveListener(EGameEvet.StopMap, Stop);
            }

            ShowHP();
        }
    }

    void OnCollisionStay2D(Collision2D collision)
    {
        if (collision.gameObject.layer == LayerMask.NameToLayer("Warning"))
        {
            EventCenter.Broadcast(EGameEvet.Warning);
        }

        if (collision.gameObject.layer == LayerMask.NameToLayer("Warning2"))
        {
            EventCenter.Broadcast(EGameEvet.Warning2);
        }

        if (collision.gameObject.layer == LayerMask.NameToLayer("ChallengeBoom"))
        {
            EventCenter.Broadcast(EGameEvet.ChallengeBoom);
        }
    }

    IEnumerator StopAniPlay()
    {
        yield return null;
        this.gameObject.GetComponent<Animator>().SetBool("IsPlay", false);
    }

    private int oldlenght;
    private char olddata1;
    private char olddata2;
    private char olddata3;
    private char[] hpChars;

    void ShowHP()
    {
        BigIntegers.GetExpdent(Hp, out var lenght, out var data1, out var data2, out var data3, out hpChars);

        // The text is rewritten only when the digit count or the three leading characters differ
        // from those saved by InitShowHP, and ShowHP never updates those saved values.
        if (lenght == oldlenght && data1 == olddata1 && data2 == olddata2 && data3 == olddata3)
        {
            return;
        }

        gameObject.transform.Find("BoxBast/HPTxt").GetComponent<Text>().text = BigIntegers.GetMinStr(hpChars);
    }

    /// <summary>
    /// 降低动画卡的方式
    /// </summary>
    public void InitShowHP()
    {
        BigIntegers.GetExpdent(Hp, out oldlenght, out olddata1, out olddata2, out olddata3, out hpChars);
        gameObject.transform.Find("BoxBast/HPTxt").GetComponent<Text>().text = BigIntegers.GetMinStr(hpChars);
    }
}
