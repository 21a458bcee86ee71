/*
 * Confirms removing a robot. GetTrans must be called first to record the robot and its Spend
 * value. Confirming adds that amount to Glod, destroys the robot and saves the package.
 */
using System.Numerics;
using UnityEngine;
using UnityEngine.UI;

public class DeleteWnd : BaseWnd
{
    private uint level;
    private BigInteger _Spend;
    private GameObject robot;
    public override void Initial()
    {
        GetControl<Button>("CloseBtn").onClick.AddListener(base.Close);
        GetControl<Button>("BtnCancel").onClick.AddListener(OnClickCancel);
        GetControl<Button>("BtnTrue").onClick.AddListener(OnClickTrue);
    }
    public override void InitModel()
    {

    }
    public void GetTrans(GameObject obj)
    {
        // Spend comes from DataSys.GetRobot for the robot's Attack level, and the icon sprite uses
        // the same level.
        level = obj.transform.GetComponent<Attack>().Level;
        GetControl<Image>("macheIcon").sprite = Resources.Load<Sprite>("png/mecha-" + level);
        _Spend = DataSys.GetRobot(level).Spend;
        robot = obj;
        GetControl<Text>("CoinTxt").text = BigIntegers.GetStr(_Spend);
    }

    private void OnClickCancel()
    {
        base.Close();
    }

    private void OnClickTrue()
    {
        SingLeton<MainData>.Instance.GameData.Glod += _Spend;
        // Destroy takes effect only at the end of the frame, so detaching first takes the robot
        // out of its parent before the save on the next lines.
        robot.transform.SetParent(null);
        UnityEngine.Object.Destroy(robot);
        MonoSingleton<Package>.Instance.SavePackageData();
        base.Close();
    }
}
