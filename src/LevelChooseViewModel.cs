/*
 * Backs the level-select screen. LoadData builds one ChapterItemModel per chapter row and one
 * LevelItemModel per level ID in each chapter's StartID to EndID range, and indexes the levels by
 * ID in levelContainer. Progress from BagManager's StateMsg is attached to each level as its
 * LevelItem. Later additions to that collection, or a successful set-current-level reply, refresh
 * the affected level models. Selecting a level goes through OnSelectLevel, which reacts only to
 * completed or current levels. Start subscribes to two events that OnDestroy removes.
 */
using Gravity.ColorRoad;
using Gravity.DataBinding;
using System.Collections.Generic;
using Gravity.Platform;
using UnityEngine;

public class LevelChooseViewModel : BindableMonoBehaviour
{
    public const string BindName = "LevelChooseViewModel";

    /// <summary>
    /// Maps level ID to model. IDs come from the chapter ranges, and Dictionary.Add throws if two
    /// chapters cover the same ID.
    /// </summary>
    private Dictionary<int,LevelItemModel> levelContainer;
    private ObservableList<ChapterItemModel> chapterItemList;//章节的业务
    private LevelItemModel currentLevel;
    private ChapterItemModel currentChapter;

    private int selectedIndex;
    private int selectingIndex;

    public ObservableList<ChapterItemModel> ChapterItemList
    {
        //章节列表
        get { return chapterItemList;}
        // The setter raises no change notification, so bound views are not told about a replaced
        // list.
        set { chapterItemList = value; }
    }
    //当前关卡序号
    public string CurrentLevelIndex
    {
        get
        {
            // Reads BagManager's StateMsg directly, without the null check used elsewhere in this
            // class.
            return BagManager.Instance.StateMsg.CurrentLevelID + "";
        }
    }

    //总关卡数量
    public string TotalLevelNum
    {
        get { return levelContainer.Count + ""; }
    }

    //当前章节序号,从1开始
    public string CurrentChapterIndex
    {
        // The display number is one-based: SelectedIndex 0 shows "1".
        get { return (SelectedIndex + 1) + ""; }
    }
    //总章节数量
    public string TotalChapterNum
    {
        get { return ChapterItemList.Count + ""; }
    }

    //界面当前选中的章节索引
    public int SelectedIndex
    {
        get { return selectedIndex; }
        set
        {
            // SetProperty reports whether the value changed. Only then are the chapter number
            // re-raised and currentChapter updated, so value must be a valid index into
            // ChapterItemList.
            if (SetProperty(ref selectedIndex, value))
            {
                NotifyPropertyChanged(nameof(CurrentChapterIndex));
                currentChapter = ChapterItemList[value];
                
                Debug.Log("SelectedIndex = " + SelectedIndex);
            }
        }
    }

    //界面当前选中的关卡索引
    public int SelectingIndex
    {
        get { return selectingIndex; }
        set
        {
            if (SetProperty(ref selectingIndex, value))
            {
                Debug.Log("SelectingIndex = " + SelectingIndex);
            }
        }
    }

    public ICommand LevelChooseBackButton { get; set; }
    public ICommand GotoButton { get; set; }
    /// <summary>
    /// LoadData runs first because TotalLevelNum, both progress handlers and the binding source all
    /// depend on levelContainer and chapterItemList.
    /// </summary>
    private void Start()
    {
        LoadData();

        LevelChooseBackButton = new RelayCommand(() =>
        {
            InGameController.Instance.CurrentScreenState = ScreenState.InMenu;
            ScreenManagerEx.Instance.MiniGameJumpState(new[] {"MainMenu"});
            GameAudioManager.Instance.PlaySingleAudio("open");
        });

        BindingManager.Instance.AddSource(this, BindName);

        if (BagManager.Instance.StateMsg != null)
        {
            BagManager.Instance.StateMsg.LevelItems.CollectionChanged += LevelItems_CollectionChanged;
        }

        ClientService.Instance.ReplySetUserCurrentLevelEvent += Instance_ReplySetUserCurrentLevelEvent;
    }

    /// <summary>
    /// On a successful reply, refreshes levels 1 through the current level ID. Every ID in that
    /// range must be in levelContainer, because the dictionary indexer throws on a missing key.
    /// </summary>
    private void Instance_ReplySetUserCurrentLevelEvent(SettlementResult obj)
    {
        if (obj == SettlementResult.success)
        {
            int endLevel = BagManager.Instance.StateMsg.CurrentLevelID;
            int startLevel = 1;
            for (int i = startLevel; i <= endLevel; i++)
            {
                levelContainer[i].UpdateAllProperty();
            }
        }
    }

    void OnDestroy()
    {
        BindingManager.Instance.RemoveSource(this);
        if (BagManager.Instance.StateMsg != null)
        {
            BagManager.Instance.StateMsg.LevelItems.CollectionChanged -= LevelItems_CollectionChanged;
        }
        ClientService.Instance.ReplySetUserCurrentLevelEvent -= Instance_ReplySetUserCurrentLevelEvent;
    }

    /// <summary>
    /// A level with no LevelItem in StateMsg keeps a null message and reads as locked unless it is
    /// the current level. Each SelectCommand captures its own levelItem, since that variable is
    /// declared inside the loop.
    /// </summary>
    private void LoadData()
    {
        chapterItemList = new ObservableList<ChapterItemModel>();
        levelContainer = new Dictionary<int, LevelItemModel>();
        foreach (var data in GameDataSet.Instance.chapterDataDictionary)
        {
            ChapterItemModel chapterItem = new ChapterItemModel(data.Value);
            chapterItemList.Add(chapterItem);
            for (int loopLevel = data.Value.StartID; loopLevel <= data.Value.EndID; loopLevel++)
            {
                LevelItemModel levelItem = new LevelItemModel(GameDataSet.Instance.GetLevelData(loopLevel));
                if (BagManager.Instance.StateMsg != null)
                {
                    LevelItem levelMessage = null;
                    BagManager.Instance.StateMsg.LevelItems.TryGetValue(loopLevel, out levelMessage);
                    levelItem.SetMessage(levelMessage);
                }

                levelItem.SelectCommand = new RelayCommand(() =>
                {
                    OnSelectLevel(levelItem);
                });
                levelContainer.Add(loopLevel, levelItem);
                chapterItem.LevelItemList.Add(levelItem);
            }
        }
    }

    /// <summary>
    /// 当选择指定关卡时
    /// </summary>
    /// <param name="item"></param>
    private void OnSelectLevel(LevelItemModel item)
    {
        // Only Completed and Current react; a locked level does nothing. From the settlement
        // screen a completed level first pops the screen state, and only completed levels send the
        // LevelChoose analytics event.
        currentLevel = item;
        switch (currentLevel.LevelState)
        {
            case LevelViewState.Completed:
                if (InGameController.Instance.CurrentScreenState == ScreenState.Settlement)
                {
                    ScreenManagerEx.Instance.PopState();
                }

                var ev = new LevelChoose
                {
                    levelID = currentLevel.NestData.LevelID.ToString(),
                };
                AnalyticsManager.Instance.SendEvent(ev);

                // The server is told the new current level before the level is loaded locally.
                ClientService.Instance.ServerService.SetCurrentLevel(currentLevel.NestData.LevelID);
                InGameLevelController.Instance.LoadLevel(currentLevel.NestData.LevelID);
                break;
            case LevelViewState.Current:
                ClientService.Instance.ServerService.SetCurrentLevel(currentLevel.NestData.LevelID);
                InGameLevelController.Instance.LoadLevel(currentLevel.NestData.LevelID);
                break;
        }
    }
    //接收关卡Property变化
    private void LevelItems_CollectionChanged(object sender, NotifyCollectionChangedEventArgs args)
    {
        // Only Add is handled. New entries are attached to their matching level models, then the
        // current level and the next two are refreshed. For example, current level 5 refreshes 5,
        // 6 and 7, because their states depend on CurrentLevelID.
        switch (args.Action)
        {
            case NotifyCollectionChangedAction.Add:
                foreach (KeyValuePair<int, LevelItem> kv in args.NewItems)
                {
                    if (levelContainer.ContainsKey(kv.Key))
                    {
                        levelContainer[kv.Key].SetMessage(kv.Value);
                    }
                }

                int current = BagManager.Instance.StateMsg.CurrentLevelID;
                int end = current + 3;
                for (int i = current; i < end; i++)
                {
                    if (levelContainer.ContainsKey(i))
                    {
                        levelContainer[i].UpdateAllProperty();
                    }
                }

                break;
        }
    }

    /// <summary>
    /// Lets other code raise a change notification for any property name on this view model.
    /// </summary>
    public void UpdateProperty(string property)
    {
        NotifyPropertyChanged(property);
    }
}
