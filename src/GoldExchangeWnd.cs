/*
 * Lets the player choose an amount of gold to buy with diamonds, then applies the purchase. The
 * Add and Sub buttons step the pending gold in _glod, and refresh() derives the diamond cost _dmd
 * from it before View() redraws both labels. Holding either button starts a delay timer, then a
 * fast repeat timer that keeps calling Add or Sub until the pointer is released. End() commits the
 * pending amounts to MainData and resets them, and InitModel() resets them each time the window
 * opens.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Numerics;
using DG.Tweening;
using UnityEngine.UI;


public class GoldExchangeWnd : BaseWnd
{
    /// <summary>
    /// Pending gold to buy. It only moves in steps from Add and Sub and never goes below zero.
    /// </summary>
    BigInteger _glod = 0;
    /// <summary>
    /// Diamond cost of _glod, rounded down to two decimals by refresh().
    /// </summary>
    float _dmd=0;
    /// <summary>
    /// Gold per diamond divided by 10, taken from the player's level in InitModel.
    /// </summary>
    int _double2Level;
    UnityEngine.EventSystems.EventTrigger addtrigger;
    UnityEngine.EventSystems.EventTrigger subtrigger;
    public override void Initial()
    {
        GetControl<Button>("Add").onClick.AddListener(()=>{Add();});
        GetControl<Button>("Sub").onClick.AddListener(()=>{Sub();});
        GetControl<Button>("CloseBtn").onClick.AddListener(Close);
        GetControl<Button>("Button").onClick.AddListener(End);
        // Adds a PointerDown/PointerUp pair beside the normal click, so a tap steps once through
        // onClick and a hold starts repeating.
        addtrigger= GetControl<Button>("Add").gameObject.AddComponent<UnityEngine.EventSystems.EventTrigger>();
        addtrigger.triggers =new List<UnityEngine.EventSystems.EventTrigger.Entry>(); 
        UnityEngine.EventSystems.EventTrigger.Entry addDownEntry = new UnityEngine.EventSystems.EventTrigger.Entry();
        addDownEntry.eventID = UnityEngine.EventSystems.EventTriggerType.PointerDown;
        addDownEntry.callback = new UnityEngine.EventSystems.EventTrigger.TriggerEvent();
        addDownEntry.callback.AddListener(OpenLongOnClick);
        addtrigger.triggers.Add(addDownEntry);
        UnityEngine.EventSystems.EventTrigger.Entry addUpEntry = new UnityEngine.EventSystems.EventTrigger.Entry();
        addUpEntry.eventID = UnityEngine.EventSystems.EventTriggerType.PointerUp;
        addUpEntry.callback = new UnityEngine.EventSystems.EventTrigger.TriggerEvent();
        addUpEntry.callback.AddListener(StopLongOnClick);
        addtrigger.triggers.Add(addUpEntry);

         subtrigger= GetControl<Button>("Sub").gameObject.AddComponent<UnityEngine.EventSystems.EventTrigger>();
        subtrigger.triggers =new List<UnityEngine.EventSystems.EventTrigger.Entry>(); 
        UnityEngine.EventSystems.EventTrigger.Entry subDownEntry = new UnityEngine.EventSystems.EventTrigger.Entry();
        subDownEntry.eventID = UnityEngine.EventSystems.EventTriggerType.PointerDown;
        subDownEntry.callback = new UnityEngine.EventSystems.EventTrigger.TriggerEvent();
        subDownEntry.callback.AddListener(OpenLongOnClickSub);
        subtrigger.triggers.Add(subDownEntry);
        UnityEngine.EventSystems.EventTrigger.Entry subUpEntry = new UnityEngine.EventSystems.EventTrigger.Entry();
        subUpEntry.eventID = UnityEngine.EventSystems.EventTriggerType.PointerUp;
        subUpEntry.callback = new UnityEngine.EventSystems.EventTrigger.TriggerEvent();
        subUpEntry.callback.AddListener(StopLongOnClickSub);
        subtrigger.triggers.Add(subUpEntry);
    }
    public override void InitModel()
    {
        _glod=0;
        _dmd=0;
        // The rate is the square of the level and at least 1. For example, level 3 gives 9, which
        // means 90 gold per diamond.
        _double2Level=(int)Mathf.Max(1f,SingLeton<MainData>.Instance.GameData.Level*SingLeton<MainData>.Instance.GameData.Level);
         View();
    }
    void End()
    {
        // Applies the pending trade. Add capped _glod by the diamond balance it saw at that time.
        SingLeton<MainData>.Instance.GameData.Glod+=_glod;
        SingLeton<MainData>.Instance.PlayerDataDmdCoin-=_dmd;
        _glod=0;
        _dmd=0;
        View();
    }
    void Add(object[] objs=null)
    {
        Debug.Log("sadas");
        var oldglod=_glod;
        // The step is the larger of a tenth of the current amount and ten times the rate, so
        // holding the button speeds up. With a rate of 9: 0 becomes 90, and 1000 becomes 1100.
        _glod+=BigInteger.Max(_double2Level*10,_glod/10);
        // Undoes the step if the gold would cost more diamonds than the player owns. The balance
        // is truncated to whole diamonds first, so 2.5 diamonds at a rate of 9 caps gold at 180.
        if(_glod>(BigInteger)SingLeton<MainData>.Instance.PlayerDataDmdCoin*_double2Level *10)
        {
           _glod= oldglod;
        }
        refresh();
    }
    void Sub(object[] objs=null)
    {
        var oldglod=_glod;
        // Uses the same step rule as Add. A step that would go below zero is undone, so the amount
        // stays where it was.
        _glod-=BigInteger.Max(_double2Level*10,_glod/10);
       
        if(_glod<0)
        {
            _glod= oldglod;
        }
         refresh();
    }
    void refresh()
    {
        // Integer-divides a value scaled by 100, then divides by 100, keeping two decimals. At a
        // rate of 9, 90 gold gives 100/100 = 1, and 100 gold gives 111/100 = 1.11.
        _dmd=(float)(_glod*100/( _double2Level*10))/100;
        View();
    }
    void View()
    {
        SelfTransform.Find("MainPanel/Image/InputField").GetComponent<InputField>().text=BigIntegers.GetStr(_glod);
        GetControl<Text>("DmdTxt").text=_dmd.ToString();
    }
    void OpenLongOnClick(UnityEngine.EventSystems.BaseEventData eventData)
    {
    
        // On press, waits 0.2 and then calls the object[] overload below, which starts the
        // repeating Add.
        addDelayTimer=   Timer.DelayCallBack(0.2f,true,OpenLongOnClick);
    }
    TimerEvent addDelayTimer;
    TimerEvent  addRepeatTimer;
    void OpenLongOnClick(object[] objs)
    {
     addRepeatTimer=  Timer.CallBackOfIntervalTimer(0.01f,true,Add);
    }
      void StopLongOnClick(UnityEngine.EventSystems.BaseEventData eventData)
    {
        // Release stops both timers. A release before the delay ends cancels the delay, so the
        // repeat never starts.
        if(addDelayTimer!=null)
       {
          Timer.DestroyTimer(addDelayTimer);
       }
         if(addRepeatTimer!=null)
       {
          Timer.DestroyTimer(addRepeatTimer);
       }
     
    }

     void OpenLongOnClickSub(UnityEngine.EventSystems.BaseEventData eventData)
    {
    
        subDelayTimer=   Timer.DelayCallBack(0.2f,true,OpenLongOnClickSub);
    }
    TimerEvent subRepeatTimer;
    TimerEvent  subDelayTimer;
    void OpenLongOnClickSub(object[] objs)
    {
     subRepeatTimer=  Timer.CallBackOfIntervalTimer(0.01f,true,Sub);
    }
      /// <summary>
      /// Mirrors StopLongOnClick for the Sub button.
      /// </summary>
      void StopLongOnClickSub(UnityEngine.EventSystems.BaseEventData eventData)
    {
        if(subRepeatTimer!=null)
       {
          Timer.DestroyTimer(subRepeatTimer);
       }
         if(subDelayTimer!=null)
       {
          Timer.DestroyTimer(subDelayTimer);
       }
     
    }
}
