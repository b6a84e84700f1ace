/*
 * Wraps one level's static data and, once progress arrives, its server LevelItem, and turns them
 * into the lock flag and view state the level-select screen binds to. Changes raised by the
 * LevelItem are passed on as this model's own property changes.
 */
using Gravity.ColorRoad;
using Gravity.DataBinding;
using UnityEngine.Serialization;

//关卡的业务类
public class LevelItemModel : BindableObject
{
    private LevelData nestData;
    private LevelItem nestMessage;
    
    //关卡数据
    public LevelData NestData => nestData;
    
    //关卡名
    public string LevelName => nestData.LevelID + "";

    //是否解锁
    public bool IsLock => nestMessage == null;

    //关卡状态
    public LevelViewState LevelState
    {
        get
        {
            // Without StateMsg both IDs count as 0, so any level whose ID is not 0 and that has no
            // message reads as Lock.
            int currentLevelID = BagManager.Instance.StateMsg != null ? BagManager.Instance.StateMsg.CurrentLevelID : 0;
            int chooseLevelID = BagManager.Instance.StateMsg != null ? BagManager.Instance.StateMsg.ChooseLevelID : 0;
            // A level with no LevelItem is locked unless it is the current level. That current
            // level reads Completed when CurrentLevelID is above ChooseLevelID, and Current
            // otherwise. With a LevelItem, the chosen level is Current and every other level is
            // Completed.
            if (nestMessage == null)
            {
                if (nestData.LevelID == currentLevelID)
                {
                    if (currentLevelID > chooseLevelID)
                    {
                        return LevelViewState.Completed;
                    }
                    return LevelViewState.Current;
                }
                return LevelViewState.Lock;
            }

            if (nestData.LevelID == chooseLevelID)
            {
                return LevelViewState.Current;
            }
            return LevelViewState.Completed;
        }
    }

    public ICommand SelectCommand { get; set; }
    
    public LevelItemModel(LevelData data)
    {
        nestData = data;
    }

    /// <summary>
    /// 把服务器的消息设置给关卡
    /// </summary>
    /// <param name="message"></param>
    public void SetMessage(LevelItem message)
    {
        // A null message is ignored, so the level keeps any earlier message or stays locked.
        if (message == null)
        {
            return;
        }
        nestMessage = message;
        nestMessage.PropertyChanged += nestMessage_PropertyChanged;
        NotifyAllPropertiesChanged();
    }

    private void nestMessage_PropertyChanged(object sender, string property)
    {
        NotifyPropertyChanged(property);
        // A State change also re-raises LevelState, which is computed here and is not itself a
        // property of LevelItem.
        if (property == "State")
        {
            NotifyPropertyChanged("LevelState");
        }
    }

    public void UpdateAllProperty()
    {
        NotifyAllPropertiesChanged();
    }
}
