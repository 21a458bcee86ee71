/// <summary>
/// Buff 基类：子类自己推进 timer；移除后进入冷却的 buff 由这里计时，m_CD 秒后结束冷却
/// </summary>
public abstract class BuffBase
{
    protected CostumEntityLogic m_CostumEntityLogic;
    public BuffKind m_BuffKind;
    protected float m_Length;
    public float m_CD;
    protected float timer;
    /// <summary>
    /// Seconds counted while this buff sits in the owner's CD_Buffs list; CDEnd resets it.
    /// </summary>
    private float cdTimer;

    public BuffBase(CostumEntityLogic owner, BuffKind kind, float length, float cd)
    {
        m_CostumEntityLogic = owner;
        m_BuffKind = kind;
        m_Length = length;
        m_CD = cd;
    }

    public virtual void OnAdd()
    {
    }

    /// <summary>
    /// 每个物理帧调用；冷却中时累计冷却时间
    /// </summary>
    public virtual void OnUpdate()
    {
        // Only buffs in the owner's cooldown list count cooldown here; an active buff returns at
        // once. Example: with m_CD at 3 and a fixed step of 0.02 s, cooldown ends after about 150
        // calls.
        if (!m_CostumEntityLogic.CD_Buffs.Contains(this))
        {
            return;
        }
        cdTimer += UnityEngine.Time.fixedDeltaTime;
        if (cdTimer >= m_CD)
        {
            m_CostumEntityLogic.RemoveBuffCD(this);
        }
    }

    public virtual void OnRemove()
    {
    }

    public virtual void CDEnd()
    {
        cdTimer = 0;
    }
}
