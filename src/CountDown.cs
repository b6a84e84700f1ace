/*
 * One second after starting, dispatches the "ChengGong" event through EventManager and then
 * removes this component from its GameObject.
 */
using FairyGUI;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;

public class CountDown : MonoBehaviour
{
    void Start()
    {
        Debug.Log("开始执行倒计时");
        Invoke("Count", 1f);
    }

    private bool dispatched;

    void Count()
    {
        if (dispatched) return;
        dispatched = true;
        Debug.Log("倒计时完成发送事件");
        EventManager.GetInstance.DispatchEvent("ChengGong", null);
        Destroy(gameObject.GetComponent<CountDown>());//在计时结束后删除此对象
    }
    private void OnDestroy()
    {
        // Destroying the component early still dispatches the event.
        Count();
    }
}
