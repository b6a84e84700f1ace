/*
 * Builds the daily sign-in reward screen. DailyRewardViewModel reads the reward table from
 * GameDataSet and wraps up to six rows, plus the row keyed 7, in DailyRewardItemModel objects. It
 * then publishes itself to the binding system. Each item model works out its sign state on every
 * read from the player's SignDays and LastSignTime, and re-raises those properties when the player
 * message reports a SignDays change. A claim goes out through ClientService's ServerService. The
 * server reply arrives on ReplyClaimDailyRewardEvent, which refreshes the screen-level properties.
 * Item models subscribe in their constructor and are released through Clear, which OnDestroy
 * calls.
 */
using System.Collections;
using UnityEngine;
using Gravity;
using Gravity.ColorRoad;
using Gravity.DataBinding;
using Newtonsoft.Json;
using UnityEngine.Serialization;

//每日奖励（页面）子Gameobject对应的Model
public class DailyRewardItemModel : BindableObject
{
    /// <summary>
    /// Table row this item shows; every day, title and reward property reads from it.
    /// </summary>
    private DailyRewardData nestDailyRewardData;
    /// <summary>
    /// Created only when the row lists at least one reward, so it stays null for a row with an
    /// empty reward list.
    /// </summary>
    private RewardItemModel nestRewardItemModel;
    private ICommand signCommand;
    /// <summary>
    /// Raised from inside the IsSignIn getter when this item is the most recently signed day.
    /// </summary>
    private AnimatorTrigger signInEvent = new AnimatorTrigger();

    public AnimatorTrigger SignInEvent
    {
        get => signInEvent;
        set => SetProperty(ref signInEvent, value, nameof(SignInEvent));
    }

    public RewardItemModel NestRewardItemModel => nestRewardItemModel;
    public DailyRewardData NestDailyRewardData => nestDailyRewardData;

    public int Day => nestDailyRewardData.Day;
    public string Title => nestDailyRewardData.Title;
    public string Desc => nestDailyRewardData.Description;
    public string AwardIconBgName => nestRewardItemModel.IconBGName;
    public string AwardIconName => nestRewardItemModel.IconName;
    public string AwardName => nestRewardItemModel.Name;

    /// <summary>
    /// Only the first reward's amount is shown; a row with an empty reward list shows 0.
    /// </summary>
    public int AwardValue
    {
        get
        {
            if (nestDailyRewardData.Rewards.Count > 0)
            {
                return nestDailyRewardData.Rewards[0].Amount;
            }

            return 0;
        }
    }

    /// <summary>
    /// True only when the last sign time is on an earlier calendar day than now, as judged by
    /// TimeUtility.IsSameDay. A LastSignTime on another day but later than now yields false.
    /// </summary>
    public bool CanSign
    {
        get
        {
            PlayerMessage playerMessage = PlayerCharacter.Instance.PlayerMsg;
            var curTime = TimeUtility.Now();
            bool sameDay = TimeUtility.IsSameDay(playerMessage.LastSignTime, curTime);
            return !sameDay && playerMessage.LastSignTime < curTime;
        }
    }

    /// <summary>
    /// Days up to and including SignDays count as signed. For example, with SignDays 3, days 1 to 3
    /// are signed and day 3 also fires SignInEvent. Because the trigger fires inside the getter,
    /// each re-read after a SignDays change can fire it again.
    /// </summary>
    public bool IsSignIn
    {
        get
        {
            bool isSignIn = nestDailyRewardData.Day <= PlayerCharacter.Instance.PlayerMsg.SignDays;
            if (NestDailyRewardData.Day == PlayerCharacter.Instance.PlayerMsg.SignDays && isSignIn)
            {
                SignInEvent.SetTrigger();
            }
            return isSignIn;
        }
    }

    /// <summary>
    /// The claimable day is the one right after the last signed day, and only while CanSign holds.
    /// With SignDays 3 and no sign yet today, only day 4 is current.
    /// </summary>
    public bool IsCurrentSign
    {
        get
        {
            if (!CanSign) return false;
            return nestDailyRewardData.Day - 1 == PlayerCharacter.Instance.PlayerMsg.SignDays;
        }
    }

    public ICommand SignCommand
    {
        get => signCommand;
        set => SetProperty(ref signCommand, value, nameof(SignCommand));
    }

    /// <summary>
    /// Subscribes to the player message only if PlayerCharacter.Instance exists now. Clear must
    /// later drop that subscription, or the player message keeps holding this item through its
    /// handler.
    /// </summary>
    public DailyRewardItemModel(DailyRewardData data)
    {
        this.nestDailyRewardData = data;
        if (data.Rewards.Count > 0)
        {
            nestRewardItemModel = new RewardItemModel();
            SetRewardDataInfo();
        }

        if (PlayerCharacter.Instance != null)
        {
            PlayerCharacter.Instance.PlayerMsg.PropertyChanged += PlayerMsg_PropertyChanged;
        }
    }

    void SetRewardDataInfo()
    {
        var data = nestDailyRewardData.Rewards[0];
    }

    /// <summary>
    /// Undoes the constructor's subscription; the view model calls it for every item in OnDestroy.
    /// </summary>
    public void Clear()
    {
        if (PlayerCharacter.Instance != null)
        {
            PlayerCharacter.Instance.PlayerMsg.PropertyChanged -= PlayerMsg_PropertyChanged;
        }
    }

    /// <summary>
    /// 当玩家签到状态发生变化时，更新界面
    /// </summary>
    private void PlayerMsg_PropertyChanged(object obj, string propertyName)
    {
        // Only a SignDays change refreshes the item. A LastSignTime change alone raises nothing
        // here, so CanSign and IsCurrentSign are re-read only together with SignDays.
        if (propertyName == "SignDays")
        {
            NotifyPropertyChanged("CanSign");
            NotifyPropertyChanged("IsSignIn");
            NotifyPropertyChanged("IsCurrentSign");
            NotifyPropertyChanged("AwardValue");
        }
    }

    private void PaymentState_PropertyChanged(object sender, string propertyName)
    {
    }
}

//每日奖励（页面）
public class DailyRewardViewModel : BindableMonoBehaviour
{
    /// <summary>
    /// Key under which this view model is registered with BindingManager at the end of Start.
    /// </summary>
    private const string BindName = "DailyRewardViewModel";
    private ObservableList<DailyRewardItemModel> signInItemList;//每日奖励子界面的Model集合
    /// <summary>
    /// Set in LoadData to the sixth item added, which is the last one in SignInItemList.
    /// </summary>
    private DailyRewardItemModel seventhDayItem;
    /// <summary>
    /// Separate model for the table row keyed 7, built in LoadData instead of being taken from
    /// SignInItemList. It is bound under its own name in Start.
    /// </summary>
    private DailyRewardItemModel lastDayItem;
    
    /// <summary>
    /// LastDayItem 及其相关属性会创建一个新的DailyRewardItemModel，不会使用DailyRewardSignInItemModel对LastDayItem赋值
    /// </summary>
    public DailyRewardItemModel LastDayItem
    {
        get => lastDayItem;
        set => SetProperty(ref lastDayItem, value, nameof(LastDayItem));
    }

    /// <summary>
    /// True once the last sign time falls on today. It is the opposite of CanGetAward, except when
    /// LastSignTime lies on another day in the future; then both are false.
    /// </summary>
    public bool SignInComplete => TimeUtility.IsSameDay(TimeUtility.Now(), PlayerCharacter.Instance.PlayerMsg.LastSignTime);
    public ICommand CloseCommand { get; private set; }
    public ICommand SignCommand { get; private set; }
    public float playAnimatorDelay = 0.5f;

    /// <summary>
    /// 7天日常登入的Model集合
    /// </summary>
    public ObservableList<DailyRewardItemModel> SignInItemList
    {
        get => signInItemList;
        set => SetProperty(ref signInItemList, value, nameof(SignInItemList));
    }

    public int SignDoneCount => PlayerCharacter.Instance.PlayerMsg.SignDays;

    //是否可以领取每日奖励
    public bool CanGetAward
    {
        get
        {
            PlayerMessage playerMessage = PlayerCharacter.Instance.PlayerMsg;
            var curTime = TimeUtility.Now();
            bool sameDay = TimeUtility.IsSameDay(playerMessage.LastSignTime, curTime);
            return !sameDay && playerMessage.LastSignTime < curTime;
        }
    }

    /// <summary>
    /// 第七天是否签到
    /// </summary>
    public bool IsSeventhSign => LastDayItem.IsCurrentSign;

    static DailyRewardViewModel instance;

    /// <summary>
    /// Falls back to a scene search when Awake has not stored an instance or the stored object was
    /// destroyed, since Unity's bool check treats a destroyed object as missing. Logs and returns
    /// null when none exists.
    /// </summary>
    public static DailyRewardViewModel Instance
    {
        get
        {
            if (!instance)
            {
                instance = FindObjectOfType(typeof(DailyRewardViewModel)) as DailyRewardViewModel;
                if (!instance)
                    Debug.Log("Can not find " + nameof(DailyRewardViewModel) + " instance.");
            }

            return instance;
        }
    }

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Order matters here. Register creates the list and commands that LoadData fills and hands to
    /// the items, and LastDayItem must exist before it is added as a binding source. The reward
    /// panel opens on its own only when a reward can be claimed now.
    /// </summary>
    private void Start()
    {
        //必须此处注册
        Register();
        LoadData();
        RegisterService();

        BindUtility.AddSource(LastDayItem, nameof(LastDayItem));

        if (CanGetAward)
        {
            StartCoroutine(DelayOpenDailyRewardMessage());
        }

        BindingManager.Instance.AddSource(this, BindName);
    }

    void OnDestroy()
    {
        instance = null;
        if (signInItemList != null)
        {
            foreach (var signInItem in signInItemList)
            {
                signInItem.Clear();
            }
        }
        lastDayItem?.Clear();
        if (ClientService.Instance != null)
        {
            ClientService.Instance.ReplyClaimDailyRewardEvent -= OnReplyClaimDailyRewardEvent;
        }
        if (BindingManager.Instance != null)
        {
            BindingManager.Instance.RemoveSource(this);
        }
    }

    private IEnumerator DelayOpenDailyRewardMessage()
    {
        // Waits 0.6 seconds before opening the panel.
        yield return new WaitForRealSeconds(0.6f);
        ScreenManagerEx.Instance.OpenPanel("DailyRewadsModel");
    }

    private void Register()
    {
        signInItemList = new ObservableList<DailyRewardItemModel>();
        CloseCommand = new RelayCommand(CloseDailyMessagebox);
        SignCommand = new RelayCommand(SignAction);
    }

    /// <summary>
    /// Rows are taken in the dictionary's enumeration order, so which six rows fill the list
    /// depends on that order and not on their Day values. The row keyed 7 is then fetched directly.
    /// </summary>
    private void LoadData()
    {
        DailyRewardItemModel item = null;
        GameDataSet dataSet = GameDataSet.Instance;
        int dayOrder = 0;
        foreach (var data in dataSet.dailyRewardDataDictionary)
        {
            item = new DailyRewardItemModel(data.Value);
            signInItemList.Add(item);
            dayOrder++;
            // Stops after six rows. With fewer rows the loop simply ends, and seventhDayItem stays
            // null.
            if (dayOrder >= 6)
            {
                seventhDayItem = item;
                break;
            }
        }

        DailyRewardData sevenda = dataSet.dailyRewardDataDictionary[7];
        lastDayItem = new DailyRewardItemModel(sevenda);
        LastDayItem.SignCommand = this.SignCommand;

        foreach (var signInItem in SignInItemList)
        {
            // Each list item gets its own RelayCommand, but all of them run SignAction, which
            // takes no day. So every day's button sends the same claim request.
            signInItem.SignCommand = new RelayCommand(SignAction);
        }
    }

    /// <summary>
    /// If ClientService has no instance at Start, no reply handler is attached and claim results
    /// never refresh this screen.
    /// </summary>
    private void RegisterService()
    {
        ClientService clientService = ClientService.Instance;
        if (clientService == null)
        {
            return;
        }

        clientService.ReplyClaimDailyRewardEvent += OnReplyClaimDailyRewardEvent;
    }

    /// <summary>
    /// Sends the claim only; the screen updates later, from the server reply and the player
    /// message's SignDays change.
    /// </summary>
    private void SignAction()
    {
        if (ClientService.Instance != null)
        {
            //签到
            ClientService.Instance.ServerService.ClaimDailyReward();
        }
    }

    //第七天立即签到
    private void LastDaySignAction()
    {
        ClientService.Instance.ServerService.UnlockItems("Avatar9", ItemType.Avatar, 1);
    }

    private void CloseDailyMessagebox()
    {
        ScreenManagerEx.Instance.ClosePanel("DailyRewadsModel");
    }

    //领取奖状弹出来的服务器回应
    private void OnReplyClaimDailyRewardEvent(DailyRewardResult result, RewardReplyMessage message)
    {
        if (result == DailyRewardResult.Success)
        {
            //更新属性
            NotifyPropertyChanged("CanGetAward");
            NotifyPropertyChanged("SignDoneCount");
            NotifyPropertyChanged("IsSeventhSign");
            NotifyPropertyChanged("SignInComplete");

            //更新全局货币数量
            AvatarViewModel.Instance.UpdateProperty("TotalGoldNum");

            foreach (var reward in message.Rewards)
            {
                if (reward.ItemType == ItemType.Avatar)
                {
                    AvatarViewModel.Instance.OpenObtainAvatarMessageBox(reward.ItemID);
                    break;
                }
            }
        }
    }
}
