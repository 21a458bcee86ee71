/*
 * Offers a one-level upgrade for a new mecha. GetLevel must be called after opening to set the
 * level and both sprites.
 */
using UnityEngine;
using UnityEngine.UI;

public class FreeUpWnd : BaseWnd
{
    private uint _level;
    public override void Initial()
    {
        GetControl<Button>("CloseBtn").onClick.AddListener(Close);
        GetControl<Button>("Btn2UpLevel").onClick.AddListener(() =>
        {
            PlayAvdeo(OnclickUpLevel);
        });
    }

    public override void InitModel()
    {
    }

    public void GetLevel(uint level)
    {
        GetControl<Image>("FristImg").sprite = Resources.Load<Sprite>("png/mecha-" + level);
        GetControl<Image>("ThenImg").sprite = Resources.Load<Sprite>("png/mecha-" + (level + 1));
        _level = level;
    }

    public void OnclickUpLevel()
    {
        // base.Close is used so the override below does not also add a fighter at _level: for
        // level 5, the player gets exactly one level-6 fighter.
        MonoSingleton<GameControl>.Instance.AddFighter(_level+1);
        base.Close();
    }

    public override void Close()
    {
        // Declining still grants the mecha at its original level.
        MonoSingleton<GameControl>.Instance.AddFighter(_level);
        base.Close();
    }
}
