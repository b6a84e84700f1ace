/// <summary>
/// 事件回调: EventManager、BaseVo 的监听者
/// </summary>
public delegate void Event_CallBack(object sender);
