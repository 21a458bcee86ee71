/*
 * Aims a fighter and fires pooled bullets from it. Every 0.3 s, AttackWay turns the fighter toward
 * a touched point or an enemy position from Map, or back to rotation 0. AttackTarget fires, then
 * reschedules itself. Both read selfrobot, which is loaded when Level is set, so Level needs a
 * value before Start runs AttackTarget.
 */
using System;
using System.Numerics;
using DG.Tweening;
using UnityEngine;
using Vector3 = UnityEngine.Vector3;
using UnityEngine.UI;

public class Attack : MonoBehaviour
{
    private BigInteger attackPower;
    private Robot selfrobot;
    void Start()
    {
        // Re-aiming starts at once and repeats every 0.3 s; firing runs on its own timer chain,
        // which AttackTarget starts.
        InvokeRepeating(nameof(AttackWay), 0f, 0.3f);

        AttackTarget();
    }

    public float RotateSpeed = 5;
    private float shotSpeed = 1;
   

    private uint level;
    /// <summary>
    /// Setting Level also reloads selfrobot and the fighter image; AttackTarget picks the bullet
    /// sprite at index level - 1, so level 1 uses slot 0.
    /// </summary>
    public uint Level
    {
        get { return level; }
        set
        {
            level = value;
            selfrobot = DataSys.GetRobot(level);
            DataSys.SetFighterImg(level, transform);
        }
    }
    
   
    public void AttackWay()
    {
        // Only objects tagged fire follow touches or enemies; all others keep turning back to
        // rotation 0.
        if (gameObject.tag == Tags.fire)
        {
            var touch = MyFinger.Fingers[0];
            // Aim follows the first finger only when that finger is active, TouchSys.Ison accepts
            // its screen position and an enemy exists; with such a touch but no enemy, the
            // rotation is left as it is.
            if (touch.id != -1 && MonoSingleton<TouchSys>.Instance.Ison(touch.touch.position))
            {
                if (SingLeton<Map>.Instance.IsFindEnemy())
                    FaceVector(TouchSys.GetWorldPos(touch.touch.position));
            }
            else
            {
                // Without a qualifying touch, aim at the point Map.RangeHandle returns, or return
                // to 0 when no enemy is found.
                if (SingLeton<Map>.Instance.IsFindEnemy())
                    FaceVector(SingLeton<Map>.Instance.RangeHandle());
                else
                    FaceVector();
            }
        }
        else
        {
            FaceVector();
        }
    }



    float angle;
    Transform m_target;
    public void FaceVector(Transform target)
    {
        m_target = target;
        // Rad2Deg turns radians into degrees. Atan gives only -90 to 90, so the side test adds or
        // subtracts 90. Example: a target straight to the right gives 0 - 90 = -90.
        angle = Mathf.Rad2Deg * Mathf.Atan((transform.position.y - m_target.position.y) / (transform.position.x - m_target.position.x));
        if ((transform.position.x - m_target.position.x) < 0)
            angle -= 90f;
        else
            angle += 90f;
        // RotateSpeed is used as the tween duration in seconds, so a larger value turns more
        // slowly.
        transform.DOLocalRotate(new Vector3(0f, 0f, angle), RotateSpeed);
    }
    /// <summary>
    /// Same angle math as the Transform overload, but for a world point; m_target is not updated.
    /// </summary>
    public void FaceVector(Vector3 target)
    {
        angle = Mathf.Rad2Deg * Mathf.Atan((transform.position.y - target.y) / (transform.position.x - target.x));
        if ((transform.position.x - target.x) < 0)
            angle -= 90f;
        else
            angle += 90f;
        transform.DOLocalRotate(new Vector3(0f, 0f, angle), RotateSpeed);
    }
    public void FaceVector()
    {
        transform.DOLocalRotate(new Vector3(0f, 0f, 0f), RotateSpeed);
    }


    void AttackTarget()
    {
        // The sprite table is built once and stored in MainData, so later fighters reuse it.
        if (SingLeton<MainData>.Instance.bulletSpr == null)
        {
            var allSpr=Resources.LoadAll<Sprite>("png/bullet");
            SingLeton<MainData>.Instance.bulletSpr = new Sprite[allSpr.Length];

            // The loaded sprites are regrouped so that entry i*6+k lands in slot i+10k; for
            // example, i=2, k=3 moves allSpr[15] into slot 32.
            for (var i = 0; i < 10; i++)
            {
                SingLeton<MainData>.Instance.bulletSpr[i] = allSpr[i * 6];
                SingLeton<MainData>.Instance.bulletSpr[i+10] = allSpr[i * 6+1];
                SingLeton<MainData>.Instance.bulletSpr[i+20] = allSpr[i * 6+2];
                SingLeton<MainData>.Instance.bulletSpr[i+30] = allSpr[i * 6+3];
                SingLeton<MainData>.Instance.bulletSpr[i+40] = allSpr[i * 6+4];
                SingLeton<MainData>.Instance.bulletSpr[i+50] = allSpr[i * 6+5];
            }
        }
        if (gameObject.tag == Tags.fire && SingLeton<Map>.Instance.IsFindEnemy())
        {
            //创建子弹
            SingLeton<MusicMgr>.Instance.PlaySound(MusicStr.Sound_Attack, false, 0.2f);

            var Bullet = GameObjectManager.CreateGameObjectByPool(Resources.Load<GameObject>("Prefabs/Obj/Bullet2"));
            // Any exception while configuring the bullet is swallowed, so the reschedule below
            // still runs.
            try
            {
                Bullet.GetComponent<ParticleSystem>().textureSheetAnimation.SetSprite(0, SingLeton<MainData>.Instance.bulletSpr[(int)level - 1]);
                Bullet.transform.position = transform.position;
                Bullet.transform.rotation = transform.rotation;
                Bullet.GetComponent<BulletMove>().attack = DataSys.Buffer2Fire(selfrobot.fire);
                Bullet.GetComponent<BulletMove>().Move();
            }
            catch (Exception)
            {
            }
        }

        try
        {
            // The next shot is delayed by the robot's fireSpeed, so the fire rate follows the
            // current level; if this call throws, no further shot is scheduled.
            Invoke(nameof(AttackTarget), DataSys.Buffer2FireSpeed(selfrobot.fireSpeed));
        }
        catch (Exception)
        {
            //ignore
        }
    }
}
