/*
 * Moves a fired bullet and destroys it when it stalls, leaves the play area or the challenge game
 * ends. Move sets the velocity along the bullet's up axis and subscribes to the end-of-challenge
 * event, and DestoryBullet later removes that subscription.
 */
using UnityEngine;
using BigInteger = System.Numerics.BigInteger;

public class BulletMove : MonoBehaviour
{
    /// <summary>
    /// 子弹攻击力
    /// </summary>
    [HideInInspector] 
    public BigInteger attack;

    /// <summary>
    /// 子弹移动（初始化速度）
    /// </summary>
    public void Move()
    {
        this.transform.GetComponent<Rigidbody2D>().velocity = this.transform.up * 10.0f;
        EventCenter.AddListener(EGameEvet.OutChallengeGame, new EventCenter.CallBack(DestoryBullet));
    }

    private void Update()
    {
        // Sums the absolute velocity components: for example (0.3, 0.1) gives 0.4, which is under
        // 0.5, so a bullet slowed that far is removed.
        if (Mathf.Abs(transform.GetComponent<Rigidbody2D>().velocity.x) + Mathf.Abs(transform.GetComponent<Rigidbody2D>().velocity.y) < 0.5f)
        {
            DestoryBullet();
        }

        if (transform.position.x > 8.0f || transform.position.x < -8.0f)
        {
            DestoryBullet();
        }
        else if (transform.position.y > 10.0f || transform.position.y < -8.0f)
        {
            DestoryBullet();
        }

        if (transform.GetComponent<Rigidbody2D>().velocity.y == 0)
        {
            DestoryBullet();
        }
    }

    //销毁子弹
    private void DestoryBullet()
    {
        // Bullets on the Bullet2 layer are destroyed outright, and all others are returned to the
        // pool.
        if (gameObject.layer == LayerMask.NameToLayer("Bullet2"))
        {
            GameObjectManager.DestroyGameObject(gameObject);
        }
        else
        {
            GameObjectManager.DestroyGameObjectByPool(gameObject);
        }

        EventCenter.RemoveListener(EGameEvet.OutChallengeGame, new EventCenter.CallBack(DestoryBullet));
    }
}
