using Gravity.DataBinding;

/// <summary>
/// View model of the settlement (results) screen: win or loss, run time against the level's
/// perfect time and best time, gold and fragments earned, and whether a double reward is offered.
/// InGameController fills it when a run ends.
/// </summary>
public class SettlementViewModel : BindableMonoBehaviour
{
    public const string BindName = "SettlementViewModel";

    private bool winOrLose;
    private bool isShowHistoryTime;
    private bool hasPassLevel;
    private bool isShowDoubleReward;
    private string limitTime;
    private string timeConsume;
    private string historyPerfectTime;
    private string fragmentNum;
    private string goldNum;

    /// <summary>
    /// True for a won run.
    /// </summary>
    public bool WinOrLose
    {
        get { return winOrLose; }
        set { SetProperty(ref winOrLose, value); }
    }

    public bool IsShowHistoryTime
    {
        get { return isShowHistoryTime; }
        set { SetProperty(ref isShowHistoryTime, value); }
    }

    public bool HasPassLevel
    {
        get { return hasPassLevel; }
        set { SetProperty(ref hasPassLevel, value); }
    }

    public bool IsShowDoubleReward
    {
        get { return isShowDoubleReward; }
        set { SetProperty(ref isShowDoubleReward, value); }
    }

    public string LimitTime
    {
        get { return limitTime; }
        set { SetProperty(ref limitTime, value); }
    }

    public string TimeConsume
    {
        get { return timeConsume; }
        set { SetProperty(ref timeConsume, value); }
    }

    public string HistoryPerfectTime
    {
        get { return historyPerfectTime; }
        set { SetProperty(ref historyPerfectTime, value); }
    }

    public string FragmentNum
    {
        get { return fragmentNum; }
        set { SetProperty(ref fragmentNum, value); }
    }

    public string GoldNum
    {
        get { return goldNum; }
        set { SetProperty(ref goldNum, value); }
    }

    /// <summary>
    /// The double reward is one a run; InGameController keeps whether it was taken.
    /// </summary>
    public bool HaveGetDoubleReward
    {
        get { return InGameController.Instance != null && InGameController.Instance.HaveGetDoubleReward; }
    }

    private void Start()
    {
        BindingManager.Instance.AddSource(this, BindName);
    }

    private void OnDestroy()
    {
        BindingManager.Instance.RemoveSource(this);
    }

    public void UpdateProperty(string property)
    {
        NotifyPropertyChanged(property);
    }
}
