/*
 * Drives the avatar (skin) screen as a data-binding source. It builds one AvatarItemModel per
 * avatar data entry, exposes the selected item, filter counts, gold text and UI commands as
 * bindable properties, and turns clicks into server requests. Start calls LoadData first, then
 * wires commands, subscribes to ClientService replies and ad events, starts countdowns for
 * time-limited avatars and registers with BindingManager under BindName. Server replies, not the
 * click handlers, finish most changes: they re-mark the selection, apply meshes, animate the gold
 * display and resync items from the bag. currentAvatarItem is the shared selection that most
 * members read.
 */
using UnityEngine;
using Gravity.DataBinding;
using Gravity.ColorRoad;
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Lib.UnityBase;

public class AvatarViewModel : BindableMonoBehaviour {
    public const string BindName = "AvatarViewModel";
    #region Serializable data
    public MeshRenderer avatarViewVallMesh;
    public MeshRenderer messageBoxBallMesh;
    public MeshRenderer fragmentMesh;
    #endregion

    #region Data(传到UI上的数据)
    private string currentAvatarPageCount;
    private string currentAvatarNum;
    private string totalGoldNum;
    /// <summary>
    /// Absolute size of the latest gold change, set by GoldAscendEffect for the add/decrease panel.
    /// </summary>
    private string delta;
    private bool showAddOrDePanel;
    private AvatarLevel currentFilter;
    private ICollectionView collectionView;
    private AvatarItemModel currentAvatarItem;
    /// <summary>
    /// Maps each avatar data key to the same AvatarItemModel objects held in avatarList, so replies
    /// can find an item by ID without scanning the list.
    /// </summary>
    private Dictionary<string, AvatarItemModel> avatarContainer;
    /// <summary>
    /// Items whose limited-time state was OnTime or New when LoadData ran; only these get a
    /// countdown coroutine in Start.
    /// </summary>
    private List<AvatarItemModel> termlyAvatarList;
    private Gravity.DataBinding.ObservableList<AvatarItemModel> avatarList;
    #endregion
    #region 过渡数据
    /// <summary>
    /// Cached result of the Instance lookup.
    /// </summary>
    private static AvatarViewModel instance;
    /// <summary>
    /// 全部数据
    /// </summary>
    public Gravity.DataBinding.ObservableList<AvatarItemModel> AvatarList {
        get { return avatarList; }
        set { avatarList = value; }
    }

    public AvatarLevel AvatarQuality {
        // This and the other pass-through properties below read currentAvatarItem directly, so
        // they need a selection to exist before the UI reads them.
        get { return currentAvatarItem.AvatarQuality; }
    }
    public AvatarLevel CurrentFilter {
        get { return currentFilter; }
        set {
            // The body runs only when SetProperty reports a change, so clicking the toggle that is
            // already active does not refresh the view or recount.
            if (SetProperty(ref currentFilter, value, "CurrentState")) {
                NotifyPropertyChanged("CurrentFilter");
                if (collectionView != null) {
                    collectionView.Refresh();
                    // The page count is the number of items that pass FilterItem after the
                    // refresh.
                    CurrentAvatarPageCount = collectionView.Count + "";
                    var res = new System.Collections.Generic.List<string>();
                    int totalCount = 0;
                    // For a quality filter this collects the IDs with that quality. For All, the
                    // first item hits the else branch, because no item's quality equals All, so
                    // the count becomes every unlocked bag entry and the method returns early.
                    foreach (var item in avatarList) {
                        if (item.AvatarQuality == CurrentFilter) {
                            res.Add(item.AvatarID);
                        } else if (CurrentFilter == AvatarLevel.All) {
                            CurrentAvatarNum = BagManager.Instance.InventoryMsg.UnlockItems.Count + "";
                            return;
                        }
                    }
                    // Counts how many collected IDs are unlocked in the bag. Example: filter Rare
                    // with three rare avatars, two of them in UnlockItems, gives "2".
                    foreach (var item in res) {
                        if (BagManager.Instance.InventoryMsg.UnlockItems.ContainsKey(item)) {
                            totalCount++;
                        }
                    }
                    CurrentAvatarNum = totalCount + "";
                }
            }
        }
    }
    public UnlockType UnlockAvatarType {
        get { return currentAvatarItem.AvatarUnlockType; }
    }
    public string AvatarQualityText {
        get {
            // Returns a display label for the three concrete qualities; any other value, including
            // All, gets the fallback label.
            switch (AvatarQuality) {
                case AvatarLevel.Normal:
                    return "常见";
                case AvatarLevel.Rare:
                    return "稀有";
                case AvatarLevel.Legend:
                    return "传奇";
                default:
                    return "出现错误";
            }
        }
    }
    public bool CanBuyAvatar {
        // Compares live player gold, while UnlockAvatarByGold compares against the displayed
        // TotalGoldNum text.
        get { return PlayerCharacter.Instance.Gold >= currentAvatarItem.GoldNum; }
    }
    public bool AddOrDecrease {
        get { return addOrDecrease; }
        set {
            SetProperty(ref addOrDecrease, value, "AddOrDecrease");
        }
    }
    public bool ShowAddOrDePanel {
        get { return showAddOrDePanel; }
        set {
            SetProperty(ref showAddOrDePanel, value, "ShowAddOrDePanel");
        }
    }
    /// <summary>
    /// 是否能观看广告获得角色
    /// </summary>
    private bool canGetAvatarByViewAds = true;
    public bool CanGetAvatarByViewAds {
        get { return canGetAvatarByViewAds; }
        set { SetProperty(ref canGetAvatarByViewAds, value, "CanGetAvatarByViewAds"); }
    }
    public string AvatarName {
        get { return currentAvatarItem.AvatarName; }
    }
    /// <summary>
    /// MessageBox是否已经解锁
    /// </summary>
    public bool IsUnlock {
        get { return currentAvatarItem.IsUnlock; }
    }
    /// <summary>
    /// 界面上已经解锁的角色
    /// </summary>
    public string ObtainAvatarNum {
        // Counts every unlocked bag entry, independent of the current filter.
        get { return BagManager.Instance.InventoryMsg.UnlockItems.Count + ""; }
    }
    public string CurrentAvatarNum {
        get { return currentAvatarNum; }
        set { SetProperty(ref currentAvatarNum, value, "CurrentAvatarNum"); }
    }
    public string AvatarGoldNum {
        get { return currentAvatarItem.GoldNum + ""; }
    }
    public string TotalGoldNum {
        get { return totalGoldNum; }
        set { SetProperty(ref totalGoldNum, value, "TotalGoldNum"); }
    }
    public string Delta {
        get { return delta; }
        set {
            SetProperty(ref delta, value, "Delta");
        }
    }
    public string CurrentAvatarID {
        get { return currentAvatarItem.ID + ""; }
    }
    public string CurrentAvatarPageCount {
        get { return currentAvatarPageCount; }
        set {
            SetProperty(ref currentAvatarPageCount, value, "CurrentAvatarPageCount");
        }
    }
    public string CurrentAvatarFragment {
        get { return currentAvatarItem.OwnFragmentNum; }
    }
    public string TotalFragmentNum {
        get { return currentAvatarItem.TotalFragmentNum; }
    }
    private TimeSpan intervalSpan = new TimeSpan(0, 5, 0);
    private bool canBuyAvatar = true;
    private bool addOrDecrease = true;
    public string CountDown {
        get {
            // Null-safe, unlike the other pass-through properties, so a binding can read it before
            // any selection exists.
            if (currentAvatarItem == null) {
                return null;
            } else {
                return currentAvatarItem.CountDown;
            }
        }
    }
    /// <summary>
    /// Write-only: the binding layer hands in the view, and the setter installs FilterItem on it.
    /// </summary>
    public ICollectionView CollectionView {
        set {
            SetAvatarCollectionView(value);
        }
    }
    public ICommand ReturnBotton {
        get; set;
    }
    public ICommand ExitAvatarBox {
        get; set;
    }
    public ICommand UnlockButton {
        get; set;
    }
    public ICommand BackAvatarMenu {
        get; set;
    }
    public ICommand OnClickAllToggle {
        get; set;
    }
    public ICommand OnClickNormalToggle {
        get; set;
    }
    public ICommand OnClickRareToggle {
        get; set;
    }
    public ICommand OnClickLegendToggle {
        get; set;
    }
    /// <summary>
    /// 观看广告获得时装按钮
    /// </summary>
    public ICommand ViewAdsToGetAvatar {
        get; set;
    }
    public static AvatarViewModel Instance {
        get {
            // Unity's bool conversion treats a destroyed object as false, so a destroyed instance
            // triggers a fresh scene search.
            if (!instance) {
                instance = FindObjectOfType(typeof(AvatarViewModel)) as AvatarViewModel;
            }
            return instance;
        }
    }
    #endregion
    void Start() {

        // Must run first: it creates avatarList and termlyAvatarList, which the loop below and the
        // commands use.
        LoadData();
        ReturnBotton = new RelayCommand(() => {
            // Returning swaps the UI camera back to the main camera and pops the screen state.
            InGameController.Instance.DisableMK("UICamera");
            InGameController.Instance.EnableMk("MainCamera");
            GameAudioManager.Instance.PlaySingleAudio("close");
            ScreenManagerEx.Instance.PopState();
        });
        ExitAvatarBox = new RelayCommand(() => {
            InGameController.Instance.DisableMK("TopUICamera");
            ScreenManagerEx.Instance.ClosePanel("AvatarMessageBox");
            GameAudioManager.Instance.PlaySingleAudio("close");
        });
        UnlockButton = new RelayCommand(UnlockAvatar);
        BackAvatarMenu = new RelayCommand(() => {
            InGameController.Instance.DisableMK("TopUICamera");
            ScreenManagerEx.Instance.ClosePanel("ObtainAvatarMessageBox");
            GameAudioManager.Instance.PlaySingleAudio("open");
        });
        OnClickAllToggle = new RelayCommand(() => {
            CurrentFilter = AvatarLevel.All;
            GameAudioManager.Instance.PlaySingleAudio("open");
        });
        OnClickNormalToggle = new RelayCommand(() => {
            CurrentFilter = AvatarLevel.Normal;
            GameAudioManager.Instance.PlaySingleAudio("open");
        });
        OnClickRareToggle = new RelayCommand(() => {
            CurrentFilter = AvatarLevel.Rare;
            GameAudioManager.Instance.PlaySingleAudio("open");
        });
        OnClickLegendToggle = new RelayCommand(() => {
            CurrentFilter = AvatarLevel.Legend;
            GameAudioManager.Instance.PlaySingleAudio("open");
        });
        ViewAdsToGetAvatar = new RelayCommand(GetTermlyAvatar);
        // Server replies drive the follow-up work for selections, unlocks, gold changes and
        // limited-time rewards.
        ClientService.Instance.ReplySetUserGoldEvent += Instance_ReplySetUserGoldEvent;
        ClientService.Instance.ReplyUnlockItemsEvent += Instance_ReplyUnlockItemsEvent;
        ClientService.Instance.ReplySelectPlayerAvatarEvent += Instance_ReplySelectPlayerAvatarEvent;
        ClientService.Instance.ReplyClaimTermlyRewardEvent += Instance_ReplyClaimTermlyRewardEvent;
        ClientService.Instance.ReplyRefreshTermlyAvatarStateEvent += Instance_ReplyRefreshTermlyStateEvent;
        foreach (var item in termlyAvatarList) {
            // The coroutine handle is kept on the item so DoTimeTick and the reward handler can
            // stop it.
            item.TimeTickTask = StartCoroutine(DoTimeTick(item));
        }
        BindingManager.Instance.AddSource(this, AvatarViewModel.BindName);

        // Ad outcomes arrive through EventManager under these names; success claims the
        // limited-time reward for the current item.
        EventManager.GetInstance.AddEventListener("skin_video_success", skin_video_success);
        EventManager.GetInstance.AddEventListener("skin_video_fail", skin_video_fail);



    }

    //视频播放完成
    private void skin_video_success(object ob)
    {
        Debug.Log("获取皮肤视频播放成功");
        // Claims the currently selected avatar with a count of 1; the reply arrives in
        // Instance_ReplyClaimTermlyRewardEvent.
        ClientService.Instance.ServerService.ClaimTermlyReward(currentAvatarItem.AvatarID, currentAvatarItem.AvatarItemType, 1);
    }

    //视频播放失败
    private void skin_video_fail(object ob)
    {
        Debug.Log("获取皮肤视频播放失败");
    }

    /// <summary>
    /// 观看广告获得皮肤
    /// </summary>
    private void GetTermlyAvatar() {
        // Closes the purchase box before the ad opens; the result comes back through the
        // skin_video_success or skin_video_fail events.
        ScreenManagerEx.Instance.ClosePanel("AvatarMessageBox");
        Debug.Log("@111111111111111111111");

        ADManager.Instance.OpenAd("skin");
    }
    private void Instance_ReplyRefreshTermlyStateEvent(InventoryResult result) {
        // On success every item re-reads its state binding. If the avatar in use has expired, the
        // first avatar in the list is requested instead and the scan stops.
        if (result == InventoryResult.Success) {
            foreach (var item in avatarList) {
                item.UpdateProperty("CurrentState");
            }
            foreach (var item in BagManager.Instance.InventoryMsg.AvatarTermlyUnlockItems) {
                if (item.Key == PlayerCharacter.Instance.CurrentAvatar && item.Value.State == TermlyState.OverTime) {
                    ClientService.Instance.ServerService.SelectPlayerAvatar(avatarList[0].AvatarID);
                    return;
                }
            }
        }
    }
    private void Instance_ReplyClaimTermlyRewardEvent(InventoryResult obj, string itemID) {
        if (obj == InventoryResult.Success) {
            // If no item matches itemID, the method updates a fresh, unattached model rather than
            // a list entry.
            AvatarItemModel item = new AvatarItemModel();
            foreach (var avatar in avatarList) {
                if (avatar.AvatarID == itemID) {
                    item = avatar;
                    break;
                }
            }
            item.UpdateProperty();
            // Stops any running countdown first, so the item never has two tick loops writing its
            // remaining time.
            if (item.TimeTickTask != null) {
                StopCoroutine(item.TimeTickTask);
                item.TimeTickTask = null;
            }
            item.TimeTickTask = StartCoroutine(DoTimeTick(item));
            NotifyAllPropertiesChanged();

        }
    }

    private void Instance_ReplySetUserGoldEvent(SettlementResult obj) {
        if (obj == SettlementResult.success) {
            // Compares the displayed gold text with the real value; when they already match there
            // is nothing to animate.
            int current = int.Parse(TotalGoldNum);
            int total = (int)PlayerCharacter.Instance.Gold;
            if (current == total) {
                return;
            }
            // Shows the change panel for one second while the counter animates toward the new
            // total.
            ShowAddOrDePanel = true;
            StartCoroutine(DelayToShowGold());
            StartCoroutine(GoldAscendEffect(current, total));
            
        }
    }

    private void Instance_ReplySelectPlayerAvatarEvent(SelectionResult obj) {
        if (obj == SelectionResult.Success) {
            // Applies the chosen avatar to the menu display mesh and, if the player object has a
            // MeshRenderer, to the player too.
            InGameController.Instance.SetAvatar(avatarViewVallMesh);
            var model = InGameController.Instance.PlayerTransform.GetComponent<MeshRenderer>();
            if (model != null)
                InGameController.Instance.SetAvatar(model);
            // Marks only the item that matches the player's current avatar; the others are cleared
            // and refreshed so their bindings drop the selected look.
            foreach (var item in avatarList) {
                if (item.AvatarID == PlayerCharacter.Instance.CurrentAvatar) {
                    item.IsSelect = true;
                } else {
                    item.IsSelect = false;
                    item.UpdateProperty();
                }
            }
        }
    }

    private void Instance_ReplyUnlockItemsEvent(InventoryResult obj) {
        if (obj == InventoryResult.Success) {
            //解锁成功，判断同步数据
            int current = int.Parse(TotalGoldNum);
            // Reads the gold the server now reports, to compare with the number still on screen.
            int total = (int)PlayerCharacter.Instance.Gold;
            // An unlock that cost no gold (fragments, ad) skips only the gold animation; the skins
            // are still resynced below.
            if (current != total) {
            //　负责解锁的是解锁按钮,所以当解锁成功时，显示增加动画
            ShowAddOrDePanel = true;
            StartCoroutine(DelayToShowGold());
            StartCoroutine(GoldAscendEffect(current, total));
           
            // Bumps the shown unlocked count by one, which assumes one avatar was bought.
            CurrentAvatarNum = (int.Parse(CurrentAvatarNum) + 1) + "";
            }
        }
        
        // Resyncs every skin from the bag even when the reply failed; the bag also holds unlocked
        // tracks, which have no skin here.
        foreach (var item in BagManager.Instance.UnlockItemDictionary) {
            AvatarItemModel avatarItem;
            // Keys without a matching avatar entry are skipped.
            if (avatarContainer.TryGetValue(item.Key, out avatarItem))
                avatarItem.UpdateMessage(item.Value);
        }
    }
    void Destroy() {
    }

    void OnDisable() {
        // Removes the reply and ad handlers added in Start and unregisters the binding source.
        ClientService.Instance.ReplySetUserGoldEvent -= Instance_ReplySetUserGoldEvent;
        ClientService.Instance.ReplyUnlockItemsEvent -= Instance_ReplyUnlockItemsEvent;
        ClientService.Instance.ReplySelectPlayerAvatarEvent -= Instance_ReplySelectPlayerAvatarEvent;
        ClientService.Instance.ReplyClaimTermlyRewardEvent -= Instance_ReplyClaimTermlyRewardEvent;
        BindingManager.Instance.RemoveSource(this);
        EventManager.GetInstance.RemoveEventListener("skin_video_success", skin_video_success);
        EventManager.GetInstance.RemoveEventListener("skin_video_fail", skin_video_fail);

    }
    /// <summary>
    /// 装载数据
    /// </summary>
    void LoadData() {
        // Rebuilds all collections from the avatar data. Avatars missing from the bag get empty
        // UnlockItem and TermlyItem defaults, so every data entry yields an item.
        avatarContainer = new Dictionary<string, AvatarItemModel>();
        avatarList = new Gravity.DataBinding.ObservableList<AvatarItemModel>();
        termlyAvatarList = new List<AvatarItemModel>();
        foreach (var data in GameDataSet.Instance.avatarDataDictionary) {
            AvatarItemModel newItem = null;
            UnlockItem item;
            TermlyItem termylyItem;
            if (!BagManager.Instance.InventoryMsg.AvatarTermlyUnlockItems.TryGetValue(data.Key, out termylyItem)) {
                termylyItem = new TermlyItem();
            }
            if (!BagManager.Instance.UnlockItemDictionary.TryGetValue(data.Key, out item)) {
                item = new UnlockItem();
            }
            newItem = new AvatarItemModel(data.Value, item, termylyItem);
            // The lambda captures this item, so each item's select command passes itself to
            // OnSelectAvatar.
            newItem.OnSelectAvatar = new RelayCommand(() => {
                OnSelectAvatar(newItem);
            });
            avatarList.Add(newItem);
            avatarContainer.Add(data.Key, newItem);
            // Only limited-time avatars that are active or new are queued for countdowns.
            if(termylyItem.State == TermlyState.OnTime ||termylyItem.State == TermlyState.New) {
                termlyAvatarList.Add(newItem);
            }
            // Both counts are rewritten on every iteration; the last pass leaves the full unlocked
            // count and the full list size.
            CurrentAvatarNum = BagManager.Instance.InventoryMsg.UnlockItems.Count + "";
            CurrentAvatarPageCount = avatarList.Count + "";
        }
        TotalGoldNum = PlayerCharacter.Instance.Gold + "";
        // Writes the field directly, so no change notification is raised at load.
        showAddOrDePanel = false;
        string avatarID = PlayerCharacter.Instance.CurrentAvatar;
        // If the current avatar is owned, it becomes the selection and the display mesh is set.
        // The method returns here.
        if (BagManager.Instance.InventoryMsg.UnlockItems.ContainsKey(avatarID)) {
            
            foreach (var item in avatarList) {
                if (item.AvatarID == avatarID) {
                    currentAvatarItem = item;
                    currentAvatarItem.IsSelect = true;
                    InGameController.Instance.SetAvatar(avatarViewVallMesh);
                    return;
                }
            }
            
        }
        // If the current avatar is a limited-time one that has expired, the first avatar becomes
        // the selection, the server is asked to switch to it, and the old item is deselected. If
        // neither case holds, currentAvatarItem stays null.
        if(BagManager.Instance.InventoryMsg.AvatarTermlyUnlockItems.TryGetValue(avatarID, out TermlyItem termlyItem)
            &&termlyItem.State == TermlyState.OverTime){
            currentAvatarItem = avatarList[0];
            currentAvatarItem.IsSelect = true;
            ClientService.Instance.ServerService.SelectPlayerAvatar(currentAvatarItem.AvatarID);
            foreach (var avatar in avatarList) {
                if (avatar.AvatarID == avatarID) {
                    avatar.IsSelect = false;
                    avatar.UpdateProperty();
                    return;
                }
            }
        }
        
    }

    void OnSelectAvatar(AvatarItemModel avatarItem) {
        // When the new item is usable, every other item is deselected. The previous selection is
        // refreshed in any case, so its view drops any highlight.
        if (currentAvatarItem != null) {
            if (avatarItem.CurrentState == AvatarState.Unlock || avatarItem.CurrentState == AvatarState.TermlyUnlock) {
                foreach (var item in avatarList) {
                    if (item != avatarItem) {
                        item.IsSelect = false;
                        item.UpdateProperty();
                    }
                }
            }
            //取消老的选择
            currentAvatarItem.UpdateProperty();
        }
        // The clicked item becomes the selection even when it is locked, so the purchase box shows
        // its price, quality and fragments.
        currentAvatarItem = avatarItem;
        NotifyPropertyChanged("AvatarGoldNum");
        switch (avatarItem.CurrentState) {
            case AvatarState.NoramlLocked:
                // A gold-locked avatar opens the purchase box with its material shown, then
                // decides whether the ad button is enabled.
                NotifyPropertyChanged("CanBuyAvatar");

                InGameController.Instance.EnableMk("TopUICamera");
                ScreenManagerEx.Instance.OpenPanel("AvatarMessageBox");
                SetMeshMaterial(fragmentMesh, currentAvatarItem.AvatarID);
                GameAudioManager.Instance.PlaySingleAudio("open");


                Debug.Log("@22222222222222222222");
                AdvertisementItem ad = GameDataSet.Instance.GetAdvertisementItemData(AdCategory.GetAvatar);
                // Watching an ad is offered only when a reward video is available for the ad scene
                // and the device has network access.
                if (!AdvertisementManager.Instance.IsRewardVideoAvailable(ad.AdSceneID)) {
                    CanGetAvatarByViewAds = false;
                } else {
                    CanGetAvatarByViewAds = true;
                    if (Application.internetReachability == NetworkReachability.NotReachable) {
                        //当前设备没有互联网连接
                        CanGetAvatarByViewAds = false;
                    } else {
                        CanGetAvatarByViewAds = true;

                    }
                }



                break;
            case AvatarState.FragmentLocked:
                // A fragment-locked avatar only opens the box; unlocking goes through
                // UnlockButton.
                ScreenManagerEx.Instance.OpenPanel("AvatarMessageBox");
                GameAudioManager.Instance.PlaySingleAudio("open");
                break;
            case AvatarState.Unlock:
                // For owned or limited-time avatars the selection is sent to the server; meshes
                // change only when the select reply arrives.
                NotifyAllPropertiesChanged();
                currentAvatarItem.IsSelect = true;
                currentAvatarItem.UpdateProperty();
                SetMeshMaterial(fragmentMesh, currentAvatarItem.AvatarID);
                ClientService.Instance.ServerService.SelectPlayerAvatar(currentAvatarItem.AvatarID);
                break;
            case AvatarState.TermlyUnlock:
                NotifyAllPropertiesChanged();
                currentAvatarItem.IsSelect = true;
                currentAvatarItem.UpdateProperty();
                SetMeshMaterial(fragmentMesh, currentAvatarItem.AvatarID);
                ClientService.Instance.ServerService.SelectPlayerAvatar(currentAvatarItem.AvatarID);
                break;
            // Clicking the avatar already in use does nothing beyond the refresh above.
            case AvatarState.Selected:
                break;
        }
    }

    void UnlockAvatar() {
        // Currency and Fragment unlocks are the only handled types; any other type does nothing.
        if (currentAvatarItem.AvatarUnlockType == UnlockType.Currency) {
            UnlockAvatarByGold();
        } else if (currentAvatarItem.AvatarUnlockType == UnlockType.Fragment) {
            UnlockAvatarByFragment();
        }

    }
    void UnlockAvatarByGold() {
        // Compares the displayed gold text, not live gold, against the price. Example: shown 300
        // with a price of 500 plays the failure sound and returns.
        int total = int.Parse(TotalGoldNum);
        int avatarGoldNeed = int.Parse(AvatarGoldNum);
        if (total < avatarGoldNeed) {
            Debug.Log("Do not have enough money.");
            GameAudioManager.Instance.PlaySingleAudio("no use");
            return;
        } else {
            GameAudioManager.Instance.PlaySingleAudio("new skin");
            // Sends the request and opens the success box at once, without waiting for the reply;
            // the gold animation and count change follow in Instance_ReplyUnlockItemsEvent.
            ClientService.Instance.ServerService.UnlockItems(currentAvatarItem.AvatarID, currentAvatarItem.AvatarItemType, avatarGoldNeed);
            ScreenManagerEx.Instance.ClosePanel("AvatarMessageBox");
            //弹出解锁成功信息框
            InGameController.Instance.EnableMk("TopUICamera");
            ScreenManagerEx.Instance.OpenPanel("ObtainAvatarMessageBox");
            string avatarID = currentAvatarItem.AvatarID;
            SetMeshMaterial(messageBoxBallMesh, avatarID);
            AnalyticsManager.Instance.SendEvent(new GetCharacterAvater { itemID = avatarID });
        }
    }
    void UnlockAvatarByFragment() {
        // Needs owned fragments at least equal to the required number. Example: 8 of 10 fails, and
        // 10 of 10 sends a request that spends 10.
        int current = int.Parse(CurrentAvatarFragment);
        int total = int.Parse(TotalFragmentNum);
        if (current < total) {
            Debug.Log("Do not have enough Fragments.");
            GameAudioManager.Instance.PlaySingleAudio("no use");
            return;
        } else {
            GameAudioManager.Instance.PlaySingleAudio("new skin");
            ClientService.Instance.ServerService.UnlockItems(currentAvatarItem.AvatarID, currentAvatarItem.AvatarItemType, total);
            ScreenManagerEx.Instance.ClosePanel("AvatarMessageBox");
        }
    }
    void SetMeshMaterial(MeshRenderer mesh, string itemID) {
        AvatarData data;
        // An unknown ID logs and leaves the mesh's material unchanged.
        if (!GameDataSet.Instance.avatarDataDictionary.TryGetValue(itemID, out data)) {
            Debug.Log("Invalid avatarID.LoadPlayerData");
            return;
        }
        // The material is loaded from Resources using the path in the avatar data.
        mesh.material = Resources.Load(data.MaterialPath) as Material;
    }
    void SetAvatarCollectionView(ICollectionView value) {
        // Clears the filter and sort on the previous view so it stops calling back into this
        // model.
        if (collectionView != null) {
            collectionView.Sort = null;
            collectionView.Filter = null;
        }

        collectionView = value;

        if (collectionView != null) {
            // Installs FilterItem, so later refreshes show only items of the current quality.
            collectionView.Filter = FilterItem;
        }
        RefreshCollectionView();
    }
    void RefreshCollectionView() {
        if (collectionView != null) {
            collectionView.Refresh();
        }
    }
    bool FilterItem(object obj) {
        // An item passes only when its quality equals the active filter; All lets every item
        // through.
        var item = obj as AvatarItemModel;
        bool filterResult = false;
        switch (currentFilter) {
            case AvatarLevel.Normal:
                if (item.AvatarQuality == AvatarLevel.Normal)
                    filterResult = true;
                break;
            case AvatarLevel.Rare:
                if (item.AvatarQuality == AvatarLevel.Rare)
                    filterResult = true;
                break;
            case AvatarLevel.Legend:
                if (item.AvatarQuality == AvatarLevel.Legend)
                    filterResult = true;
                break;
            case AvatarLevel.All:
                var q = item.AvatarQuality;
                filterResult = true;
                break;
        }
        return filterResult;
    }
    IEnumerator DoTimeTick(AvatarItemModel avatarItemModel) {
        // The item's UnlockTime serves as the end point: the countdown runs while the current time
        // is before it.
        string avatarID = avatarItemModel.AvatarID;
        BagManager.Instance.InventoryMsg.AvatarTermlyUnlockItems.TryGetValue(avatarID, out TermlyItem terlmyItem);
        // Placeholder text shown until the first tick, one second in.
        avatarItemModel.AdRemainTime = "04:59";
        while (true) {
            //使用自定义的时间判定
            yield return new WaitForRealSeconds(1f);
            System.DateTime unlockTime = terlmyItem.UnlockTime;
            // timeCost is negative while the end point is still ahead, so comparing it with zero
            // decides whether time is up.
            System.TimeSpan timeCost = Gravity.TimeUtility.Now() - unlockTime;
            System.TimeSpan totalSpan = new System.TimeSpan(0, 0, 0);
            if (timeCost >= totalSpan) {
                //到达时间终点
                ClientService.Instance.ServerService.RefreshTermlyState();
                StopCoroutine(avatarItemModel.TimeTickTask);
            } else {
                // Negating timeCost gives the time left. Example: 2 min 30 s before the end point
                // shows "02:30".
                System.TimeSpan timeCostToShow = totalSpan - timeCost;

                avatarItemModel.AdRemainTime = string.Format("{0:00}:{1:00}", timeCostToShow.Minutes, timeCostToShow.Seconds);
            }
        }
    }
    IEnumerator GoldAscendEffect(int current, int next) {
        // Steps by 1, or by a tenth of the change when it exceeds 100. Example: 1000 to 1350 gives
        // steps of 35, ten ticks of 0.06 s.
        int diff = current > next ? current - next : next - current;
        Delta = "" + diff;
        int increment = 1;
        if (diff > 100) {
            increment = diff / 10;
        }
        if (next > current) {
            AddOrDecrease = true;
            while (next > current) {
                yield return new WaitForRealSeconds(0.06f);
                current += increment;
                TotalGoldNum = current + "";
            }
            // Snaps to the exact target, because a step of diff/10 can overshoot. Example: 1000 to
            // 1105 steps by 10 up to 1110, then shows 1105.
            TotalGoldNum = next + "";
        } else if (next < current) {//容错
            // Animates downward the same way when the new total is lower.
            AddOrDecrease = false;
            while (next < current) {
                yield return new WaitForRealSeconds(0.06f);
                current -= increment;
                TotalGoldNum = current + "";
            }
            TotalGoldNum = next + "";
        }
    }
    IEnumerator DelayToShowGold() {
        // Hides the change panel after one second of real time.
        yield return new WaitForRealSeconds(1f);
        ShowAddOrDePanel = false;
    }
    /// <summary>
    /// 刷限时角色状态
    /// </summary>
    public void RefreshTermlyDataState() {
        // The server's reply is handled in Instance_ReplyRefreshTermlyStateEvent.
        ClientService.Instance.ServerService.RefreshTermlyState();
    }
    /// <summary>
    /// 主菜单当前选中的角色
    /// </summary>
    public void RefreshCurrentAvatarModel() {
        // Re-marks selection from the player's current avatar. Unlike the reply handler, it calls
        // no UpdateProperty on the items.
        string avatarID = PlayerCharacter.Instance.CurrentAvatar;
        foreach (var item in avatarList) {
            if (item.AvatarID == avatarID) {
                item.IsSelect = true;
            } else {
                item.IsSelect = false;
            }
        }
    }
    /// <summary>
    /// 更新绑定的属性
    /// </summary>
    /// <param name="property"></param>
    public void UpdateProperty(string property) {
        // Lets other code raise a change notification for any bound property by name.
        NotifyPropertyChanged(property);
    }
    /// <summary>
    /// 打开解锁窗口
    /// </summary>
    /// <param name="itemID"></param>
    public void OpenObtainAvatarMessageBox(string itemID) {
        // Opens the success box and shows the given avatar's material on the message-box mesh.
        GameAudioManager.Instance.PlaySingleAudio("new skin");
        InGameController.Instance.EnableMk("TopUICamera");
        ScreenManagerEx.Instance.OpenPanel("ObtainAvatarMessageBox");
        SetMeshMaterial(messageBoxBallMesh, itemID);
    }
    /// <summary>
    /// 关闭解锁窗口
    /// </summary>
    public void CloseAvatarMessageBox() {
        // Closes the success box and disables the top UI camera opened with it.
        InGameController.Instance.DisableMK("TopUICamera");
        ScreenManagerEx.Instance.ClosePanel("ObtainAvatarMessageBox");
        GameAudioManager.Instance.PlaySingleAudio("open");

    }
}
