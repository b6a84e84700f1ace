/*
 * Base class for screens built from FairyGUI packages. createUIAsync adds the package if this
 * instance has not added it yet, creates the component, sizes or scales it, adds it to a named
 * layer from LayerManager and then calls the callback. Timers registered through the do* helpers
 * are recorded in timeList so that dispose can remove them together. One static BaseVo is shared
 * by all instances: each instance counts itself in voUsers at most once, and the last counted
 * instance to dispose disposes it and clears it.
 */
using System.Collections;
using System.Collections.Generic;
using FairyGUI;
using UIWidgets;
using UnityEngine;

public class BaseSprite
{
    public delegate void CallBack(object _data = null);
    /// <summary>
    /// Package names this instance has already passed to UIPackage.AddPackage; as an instance field
    /// it starts empty for every new sprite.
    /// </summary>
    ArrayList  arr = new ArrayList();
    public CallBack call;
    public GComponent mainView;
    private System.Collections.Generic.List<TimerCallback> timeList = new List<TimerCallback>();

    public static BaseVo vo;
    private static int voUsers = 0;
    /// <summary>
    /// Keeps a repeated createUIAsync call on the same instance from raising voUsers a second time,
    /// so dispose can lower it exactly once.
    /// </summary>
    private bool usesVo = false;
   public bool hasDispose = false;        
	public void createUIAsync(string packgeName, string uiName, 
		CallBack callback, bool isHide = false, 
		string layer = "Sprite",bool isMatch = true) {
		if (vo == null)
        {
            vo = new BaseVo();
        }
        if (!usesVo)
        {
            usesVo = true;
            voUsers++;
        }
        call = callback;
		if(arr.IndexOf(packgeName) == -1){
            Debug.Log("到了这里"+packgeName);
            arr.Add(packgeName);
			UIPackage.AddPackage ("UI/" + packgeName);
		}

		mainView = (UIPackage.CreateObject (packgeName, uiName)).asCom;
		if(isMatch){
			mainView.AddRelation (GRoot.inst, RelationType.Size);
			mainView.SetSize (GRoot.inst.width, GRoot.inst.height);		
		}else{
            // Without matching, the view is scaled uniformly by the root width over a 640-wide
            // design; for example, a 1280-wide root gives a scale of 2 on both axes.
            mainView.SetScale(GRoot.inst.width / 640f, GRoot.inst.width / 640f);
        }
		LayerManager.getInst().getLayer(layer).AddChild(mainView);
		if(isHide){
			mainView.visible = false;
		}
		// The callback runs synchronously with null, before createUIAsync returns.
		callback (null);
	}
    
    public virtual void SetActive(bool value)
    {
        if (mainView != null)
            mainView.visible = value;
    }
    public void doLoop(float delay,TimerCallback callback,object arg = null)
    {
        timeList.Add(callback);
        Timers.inst.Add(delay, -1, callback, arg);
    }
    public void doOnce(float delay, TimerCallback callback, object arg = null)
    {
        timeList.Add(callback);
        Timers.inst.Add(delay, 1, callback, arg);
    }
    public void doFrame(TimerCallback callback, object arg = null)
    {
        timeList.Add(callback);
        Timers.inst.AddUpdate(  callback, arg);
    }
    public void clearTimer(TimerCallback callback)
    {
            timeList.Remove(callback);
            Timers.inst.Remove(callback);
    }
    public void clearAllTime()
    {
        // The loop walks backward because clearTimer removes entries from timeList while it runs.
        for (int i=timeList.Count-1;i>=0;i--)
        {
            clearTimer(timeList[i]);
        }
        timeList.Clear();
    }
    public virtual void dispose() {
		hasDispose = true;
        clearAllTime();
        if (mainView != null)
        {
            mainView.Dispose();
            mainView = null;
        }
        if (usesVo)
        {
            usesVo = false;
            voUsers--;
        }
        // vo is disposed only when no counted instance remains, so a sprite that never called
        // createUIAsync does not change the count.
        if (vo != null && voUsers <= 0)
        {
            vo.Dispose();
            vo = null;
        }
    }
}
