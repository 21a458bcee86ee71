/*
 * Keeps a unit's active buffs and, separately, the buffs cooling down after removal, and updates
 * both lists every physics step. A buff kind that is in CD_Buffs blocks both adding and removing
 * buffs of that kind. RemoveBuff moves buffs with a positive m_CD into CD_Buffs; RemoveBuffCD
 * takes them out again and calls CDEnd.
 */
using System.Collections.Generic;
using UnityEngine;

public class CostumEntityLogic: MonoBehaviour
{
    public List<BuffBase> m_Buffs = new List<BuffBase>();//该单位上所有的buff
    public List<BuffBase> CD_Buffs = new List<BuffBase>();//cd中

    public bool IsSpeed;
    public bool IsCell;

    public bool IsAid;

    public bool IsOpenAD;
    /// <summary>
    /// 添加Buff
    /// </summary>
    /// <param name="buffNeed2Add"></param>
    public void AddBuff(BuffBase buffNeed2Add)
    {
        for (int i = 0; i < CD_Buffs.Count; i++)
        {
            if (CD_Buffs[i].m_BuffKind == buffNeed2Add.m_BuffKind)
            {
                return;
            }
        }
        m_Buffs.Add(buffNeed2Add);
        buffNeed2Add.OnAdd();
    }

    protected void FixedUpdate()
    {
        ReFreshBuff();
        ReFreshCD();
    }
    /// <summary>
    /// 刷新Buff
    /// </summary>
    public void ReFreshBuff()
    {
        // Iterating backward means a buff that leaves the list during its own OnUpdate does not
        // cause the next buff to be skipped.
        for (int i = m_Buffs.Count - 1; i >= 0; i--)
        {
            m_Buffs[i].OnUpdate();
        }
    }

    /// <summary>
    /// 刷新Buff
    /// </summary>
    public void ReFreshCD()
    {
        for (int i = CD_Buffs.Count - 1; i >= 0; i--)
        {
            CD_Buffs[i].OnUpdate();
        }
    }

    /// <summary>
    /// 移除某个buff
    /// </summary>
    /// <param name="buffNeed2Remove"></param>
    public void RemoveBuff(BuffBase buffNeed2Remove)
    {
        for (int i = 0; i < CD_Buffs.Count; i++)
        {
            if (CD_Buffs[i].m_BuffKind == buffNeed2Remove.m_BuffKind)
            {
                return;
            }
        }
        // Buffs with an m_CD of 0 or less skip the cooldown list and are simply dropped.
        if (buffNeed2Remove.m_CD > 0)
        {
            CD_Buffs.Add(buffNeed2Remove);
        }
        m_Buffs.Remove(buffNeed2Remove);
        buffNeed2Remove.OnRemove();
    }

    public void RemoveBuffCD(BuffBase buffNeed2Remove)
    {
        CD_Buffs.Remove(buffNeed2Remove);
        buffNeed2Remove.CDEnd();
    }
}
