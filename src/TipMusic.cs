/*
 * Shows the "Tip" popup with a "skin" ad and closes it about a second later. The constructor adds
 * CountDown to the "Stage Camera" object and listens for its "ChengGong" event, whose handler
 * disposes the popup and unregisters itself.
 */
using FairyGUI;
using LitJson;
using Caltevia.TileMaster;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;

public class TipMusic : BaseSprite
{
    private GameObject game;
    public TipMusic() : base()
    {
        game = GameObject.Find("Stage Camera");

        if (game)
        {
            game.AddComponent<CountDown>();
            game.GetComponent<Camera>().depth = 10;
        }
        Debug.Log("ssssssssssssssssssssssssssssssss");
        createUIAsync("MainTip", "Tip", uiComplete);
        // Registered here rather than in uiComplete, so the handler runs even if the view has not
        // finished loading.
        EventManager.GetInstance.AddEventListener("ChengGong", startClick);
    }
    public void Vanish() {
        
        
    }
    /// <summary>
    /// 界面创建完成事件
    /// </summary>
    /// <param name="_data"></param>
    private void uiComplete(object _data)
    {
        Debug.Log("当前界面加载完成");
        ADManager.Instance.OpenAd("skin");
    }
    private void startClick(object _data)
    {
        
        dispose();
        Debug.Log("关闭场景");
        EventManager.GetInstance.RemoveEventListener("ChengGong", startClick);
    }
}
