/*
 * A timed buff that turns the owning entity's IsOpenAD flag on when added, then turns it off and
 * asks the entity to remove it once its timer reaches the length.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class ADBuff : BuffBase
    {
        public ADBuff(CostumEntityLogic costumEntityLogic, BuffKind buffKind, float length) : base(costumEntityLogic, buffKind, length, 0f)
        {
        }

        public override void OnAdd()
        {
            base.OnAdd();
            m_CostumEntityLogic.IsOpenAD = true;
        }

        public override void OnUpdate()
        {
            base.OnUpdate();
            // The timer is checked before it is advanced by the fixed step, so removal happens on
            // the update after it reaches m_Length.
            if (timer >= m_Length)
            {
                m_CostumEntityLogic.IsOpenAD = false;
                m_CostumEntityLogic.RemoveBuff(this);
            }

            timer += UnityEngine.Time.fixedDeltaTime;
        }

        public override void OnRemove()
        {
            base.OnRemove();
            System.GC.Collect();
        }
    }
