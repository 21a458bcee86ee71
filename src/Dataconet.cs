/*
 * Holds constant Resources paths used to load UI images and the cell and effect-cell prefabs.
 */
using UnityEngine;

/// <summary>
/// 图片路径
/// </summary>
public class Dataconet
{
    /// <summary>
    /// ui图片后续可打包在图集召借用
    /// </summary>
    public const string pnguipath = "UI/MainScence/png/";
    public const string uipngpath = "UI/png/";
    public const string StrExclamation = "UI/MainScence/png/game-materials-null";
    public const string cellpath = "Prefabs/Cell/";
    public const string cellEffectpath = "Prefabs/EffectCell/";
    /// <summary>
    /// Unlike the folder constants above, this is a bare name with no trailing slash.
    /// </summary>
    public const string AIProductCellPath = "ToggleCell";
}
