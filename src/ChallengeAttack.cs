/*
 * Aims a fighter at the first touch and fires challenge bullets on a fixed interval. Start
 * registers a repeating 0.075-second timer that calls AttackTarget, and sets Level from the saved
 * challenge progress, which loads the robot data and the fighter image. Each fixed step, AttackWay
 * turns the fighter toward the current touch. Each shot takes a pooled bullet, gives it the sprite
 * for the current level, copies the fighter's position and rotation, and launches it with attack
 * 20.
 */
using UnityEngine;
using UnityEngine.UI;
using BigInteger = System.Numerics.BigInteger;

public class ChallengeAttack : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        Timer.CallBackOfIntervalTimer(0.075f, true, AttackTarget);
        isHaveBullet = true;
        Level = (uint)SingLeton<MainData>.Instance.GameData.ChallengeProgress;
        transform.GetComponent<RectTransform>().Rotate(Vector3.zero);
    }

    private void OnDisable()
    {
        Timer.DestroyTimer("AttackTarget");
    }

    private float shotSpeed = 1f;
    float timerShot = 0f;
    bool isHaveBullet;
    BigInteger attackPower;
    private Robot selfrobot;
    private uint level;

    private void FixedUpdate()
    {
        AttackWay(null);
    }

    public uint Level
    {
        get { return level; }
        set
        {
            // Setting the level also refreshes selfrobot and the fighter sprite, so writing the
            // field directly would leave both out of step.
            level = value;
            selfrobot = DataSys.GetRobot(level);
            DataSys.SetFighterImg(level, transform);
        }
    }

    // Update is called once per frame
    void Update()
    {
        timerShot += UnityEngine.Time.unscaledDeltaTime;
        if (timerShot > shotSpeed && !isHaveBullet)
        {
            isHaveBullet = true;
        }
    }

    private float angle;
    private Transform m_player;

    public void AttackWay(object[] objs)
    {
        MyFinger finger0 = MyFinger.Fingers[0];
        if (finger0.id != -1)
        {
            FaceVector(TouchSys.GetWorldPos(finger0.touch.position));
            return;
        }
    }

    public void FaceVector(Vector3 target)
    {
        // Finds the angle of the line between fighter and target in degrees, then turns it by ±90
        // so that 0 points straight up. For example, with the fighter at (0,0) and the target at
        // (1,1), atan(1) gives 45, and the x difference is negative, so the result is 45 - 90 =
        // -45, a tilt to the right.
        angle = Mathf.Atan((this.transform.position.y - target.y) /
                           (this.transform.position.x - target.x)) * 180 / Mathf.PI;
        if ((this.transform.position.x - target.x) < 0)
        {
            angle -= 90;
        }
        else
        {
            angle += 90;
        }

        // Only targets below the fighter give a magnitude over 90, and those are ignored, so the
        // fighter keeps its last upward-facing rotation.
        if (Mathf.Abs(angle) > 90)
        {
            return;
        }

        transform.localEulerAngles = new Vector3(0, 0, angle);
    }

    private void AttackTarget(object[] objs)
    {
        GameObject bullet = GameObjectManager.CreateGameObjectByPool(Resources.Load<GameObject>("Prefabs/Obj/BulletChanllenge"), null);

        bullet.GetComponent<ParticleSystem>().textureSheetAnimation.SetSprite(0,
            SingLeton<MainData>.Instance.bulletSpr[level - 1]);

        bullet.transform.position = this.transform.position;
        bullet.transform.rotation = this.transform.rotation;
        bullet.GetComponent<BulletMove>().attack = 20;
        bullet.GetComponent<BulletMove>().Move();
    }
}
