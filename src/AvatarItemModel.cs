using System;
using Gravity;
using Gravity.ColorRoad;
using Gravity.DataBinding;
using UnityEngine;

public class AvatarItemModel : BindableObject
{
    private AvatarData _nestData;
    private UnlockItem messageData;
    private TermlyItem termlyMessage;
    public ICommand OnSelectAvatar { get; set; }
    private Coroutine timeTickTask;

    public Coroutine TimeTickTask
    {
        get { return timeTickTask; }
        set { SetProperty(ref timeTickTask, value); }
    }

    private AvatarState currentState;
    private string adRemainTime;

    public string AdRemainTime
    {
        get { return adRemainTime; }
        set { SetProperty(ref adRemainTime, value); }
    }

    /// <summary>
    /// UnlockTime is turned into text with its default string format by concatenating it with an
    /// empty string; it reads termlyMessage, which only the three-argument constructor sets.
    /// </summary>
    public string Unlocktime => termlyMessage.UnlockTime + "";
    public string AvatarID => _nestData.ItemID;
    public int ID => _nestData.ID;
    public string AvatarBgName => _nestData.ItemBgName;
    public UnlockType AvatarUnlockType => _nestData.UnlockType;
    public ItemType AvatarItemType => _nestData.ItemType;

    /// <summary>
    /// Gives the ratio of owned fragments to the required count, for example 15 of 30 gives 0.5.
    /// Negative values mark where the lookup chain stopped: -1 means no avatar data, -2 means no
    /// unlock cost entry, and -3 means no fragment entry in the inventory.
    /// </summary>
    public float CollectionProgress
    {
        get
        {
            var unlockItemId = _nestData.UnlockItemID;
            if (!GameDataSet.Instance.avatarDataDictionary.TryGetValue(_nestData.ItemID,
                    out var avatarData))
            {
                Debug.Log("Invalid ItemID.AvatarData.");
                return -1;
            }

            if (!GameDataSet.Instance.currencyUnlockDataDictionary.TryGetValue(
                    avatarData.UnlockItemID,
                    out var currencyUnlockData))
            {
                Debug.Log("Invalid ItemID.CurrencyUnlockData.");
                return -2;
            }

            // The count is converted to float so the division below is not integer division;
            // otherwise 15 / 30 would give 0.
            float num = currencyUnlockData.count;
            if (!BagManager.Instance.InventoryMsg.AvatarFragments.TryGetValue(
                    avatarData.ItemID,
                    out var fragment))
            {
                Debug.Log("Invalid ItemID.AvatarFagment.");
                return -3;
            }

            return fragment.FragmentNum / num;
        }
    }

    /// <summary>
    /// Returns "-1" as text when the inventory has no fragment entry for this avatar.
    /// </summary>
    public string OwnFragmentNum
    {
        get
        {
            string itemID = _nestData.ItemID;
            if (!BagManager.Instance.InventoryMsg.AvatarFragments.TryGetValue(
                    itemID,
                    out var fragment))
            {
                Debug.Log("Invalid ItemID.AvatarFagment.");
                return "-1";
            }

            return (float)fragment.FragmentNum + "";
        }
    }

    /// <summary>
    /// Uses the same avatar-data and unlock-cost lookup as CollectionProgress but returns the
    /// required count as text, or "-1" or "-2" when a lookup fails.
    /// </summary>
    public string TotalFragmentNum
    {
        get
        {
            var unlockItemId = _nestData.UnlockItemID;
            if (!GameDataSet.Instance.avatarDataDictionary.TryGetValue(_nestData.ItemID,
                    out var avatarData))
            {
                Debug.Log("Invalid ItemID.AvatarData.");
                return "-1";
            }

            if (!GameDataSet.Instance.currencyUnlockDataDictionary.TryGetValue(
                    avatarData.UnlockItemID,
                    out var currencyUnlockData))
            {
                Debug.Log("Invalid ItemID.CurrencyUnlockData.");
                return "-2";
            }

            return (float)currencyUnlockData.count + "";
        }
    }

    public string AvatarName => _nestData.ItemName;

    public string AvatarInfo => _nestData.Description;

    public bool IsDefault => _nestData.defaultModel;
    public AvatarLevel AvatarQuality => _nestData.AvatarQuality;
    public UnlockType AvatarType => _nestData.UnlockType;

    private bool isSelect;

    public bool IsSelect
    {
        get => isSelect;
        set => SetProperty(ref isSelect, value);
    }

    /// <summary>
    /// The getter recomputes the state on each read, in priority order. A termly OnTime or New
    /// state comes first, then the unlocked state, then the fragment or normal locked state chosen
    /// by unlock type.
    /// </summary>
    public AvatarState CurrentState
    {
        get
        {
            if (ItemTermlyState == TermlyState.OnTime || ItemTermlyState == TermlyState.New)
            {
                return AvatarState.TermlyUnlock;
            }

            if (IsUnlock)
            {
                return AvatarState.Unlock;
            }

            if (AvatarType == UnlockType.Fragment)
            {
                return AvatarState.FragmentLocked;
            }

            return AvatarState.NoramlLocked;
        }
        set => SetProperty(ref currentState, value);
    }

    /// <summary>
    /// Looks up the unlock cost directly by this avatar's UnlockItemID and returns -1 when no entry
    /// exists.
    /// </summary>
    public int GoldNum
    {
        get
        {
            string ItemId = _nestData.UnlockItemID;
            if (!GameDataSet.Instance.currencyUnlockDataDictionary.TryGetValue(ItemId, out var item))
            {
                return -1;
            }

            return item.count;
        }
    }

    /// <summary>
    /// A termly OnTime state counts as unlocked whatever the unlock record says. A termly New state
    /// does not count, and a null record means locked.
    /// </summary>
    public bool IsUnlock
    {
        get
        {
            if (ItemTermlyState == TermlyState.OnTime)
                return true;
            if (messageData == null)
                return false;
            return messageData.IsUnlock;
        }
    }

    /// <summary>
    /// Reads the live inventory on each access, keyed by AvatarID, so the result follows inventory
    /// changes without any cached copy. It returns None when there is no termly entry.
    /// </summary>
    public TermlyState ItemTermlyState
    {
        get
        {
            if (!BagManager.Instance.InventoryMsg.AvatarTermlyUnlockItems.TryGetValue(AvatarID,
                    out var termlyItem))
            {
                return TermlyState.None;
            }

            return termlyItem.State;
        }
    }

    /// <summary>
    /// 时:分:秒
    /// </summary>
    public string CountDown
    {
        // Hours come from TotalHours, so a span longer than a day keeps counting hours; for
        // example, 1 day 2 h 3 m 4 s shows as "26:03:04". Once the end time has passed, every read
        // asks the view model to refresh termly state and then shows zeros.
        get
        {
            var now = TimeUtility.Now();
            var endTimeSpan = termlyMessage.UnlockTime - now;
            if (endTimeSpan <= TimeSpan.Zero)
            {
                AvatarViewModel.Instance.RefreshTermlyDataState();
            }
            if (endTimeSpan <= TimeSpan.Zero)
            {
                return "00:00:00";
            }

            return string.Format("{0:D2}:{1:D2}:{2:D2}",
                (int)endTimeSpan.TotalHours,
                endTimeSpan.Minutes,
                endTimeSpan.Seconds);
        }
    }

    public AvatarItemModel()
    {
    }

    /// <summary>
    /// Builds a default unlock record that is not new and is locked. Avatars whose unlock type is
    /// None start unlocked. This constructor leaves termlyMessage unset.
    /// </summary>
    public AvatarItemModel(AvatarData data)
    {
        _nestData = data;
        messageData = new UnlockItem()
        {
            IsNew = false,
            IsUnlock = false,
            ItemID = data.ItemID,
        };
        if (_nestData.UnlockType == UnlockType.None)
        {
            messageData.IsUnlock = true;
        }
    }

    public AvatarItemModel(AvatarData data, UnlockItem messageData, TermlyItem termlyData)
    {
        _nestData = data;
        this.messageData = messageData;
        termlyMessage = termlyData;
    }

    /// <summary>
    /// Replaces the unlock record and notifies all properties, because IsUnlock and CurrentState
    /// are derived from this record.
    /// </summary>
    public void UpdateMessage(UnlockItem messageData)
    {
        this.messageData = messageData;
        NotifyAllPropertiesChanged();
    }

    public void UpdateProperty()
    {
        NotifyAllPropertiesChanged();
    }

    public void UpdateProperty(string property)
    {
        NotifyPropertyChanged(property);
    }

    /// <summary>
    /// Raises a change for CountDown so bound views read it again; the getter computes the
    /// remaining time from the current clock, not from the span passed in.
    /// </summary>
    public void UpdateCountDown(TimeSpan time)
    {
        NotifyPropertyChanged(nameof(CountDown));
    }
}
