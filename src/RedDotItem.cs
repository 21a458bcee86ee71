/*
 * Turns its redDot object on when at least one listed type has a registered condition whose
 * ShowRedDot returns true; a type with no condition counts as false.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 红点组件：挂在按钮上，控制按钮下名为 "RedDot" 的子物体显示隐藏
/// </summary>
public class RedDotItem : MonoBehaviour
{
    public List<RedDotType> redDotTypes = new List<RedDotType>();
    public GameObject redDot;

    /// <summary>
    /// 任意一个类型的条件成立就显示
    /// </summary>
    public void Refresh(object[] objs)
    {
        bool show = false;
        foreach (RedDotType type in redDotTypes)
        {
            RedDotBase condition = RedDotManager.Instance.GetCondition(type);
            if (condition != null && condition.ShowRedDot(objs))
            {
                show = true;
            }
        }
        redDot.SetActive(show);
    }
}
