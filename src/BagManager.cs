/*
 * Singleton that keeps the client's latest inventory and state messages and refreshes them from
 * network pushes. CreateInstance builds fresh message objects and subscribes to ClientService's
 * inventory and state push events. Each handler deserializes the incoming NetBuffer into its
 * message, and ClearInstance removes those subscriptions. Callers read the data through
 * UnlockItemDictionary, InventoryMsg and StateMsg, which return the live objects, so what they see
 * changes as pushes arrive.
 */
using Gravity.ColorRoad;
using Gravity.DataBinding;
using Lidgren.Network;
using System;

public class BagManager
{    
    private Gravity.ColorRoad.InventoryMessage inventoryMsg;
    private Gravity.ColorRoad.StateMessage stateMsg;
    /// <summary>
    /// The holder's static field is built by its type initializer the first time Instance reads it,
    /// so the CLR constructs exactly one BagManager even across threads.
    /// </summary>
    private class Nested
    {
        internal static readonly BagManager instance = new BagManager();
    }

    private BagManager()
    {
    }

    public static BagManager Instance
    {
        get { return Nested.instance; }
    }

    // 创建实例
    public void CreateInstance()
    {
        // Calling this again replaces both messages, so objects handed out earlier no longer
        // receive updates.
        inventoryMsg = new Gravity.ColorRoad.InventoryMessage();
        stateMsg = new Gravity.ColorRoad.StateMessage();
        // If ClientService has no instance at this point, no pushes reach these messages until
        // CreateInstance runs again.
        if (ClientService.Instance != null)
        {
            ClientService clientService = ClientService.Instance;
            clientService.PushInventoryDataEvent += new Action<NetBuffer>(clientService_PushInventoryInfoEvent);
            clientService.PushStateDataEvent += new Action<NetBuffer>(client_PushStateDataEvent);
        }

        inventoryMsg.UnlockItems.CollectionChanged += new Action<object, Gravity.DataBinding.NotifyCollectionChangedEventArgs>(UnlockItems_CollectionChanged);
        inventoryMsg.AvatarFragments.CollectionChanged += new Action<object, Gravity.DataBinding.NotifyCollectionChangedEventArgs>(AvatarFragments_CollectionChanged);
    }

    // 清理实例
    public void ClearInstance()
    {
        // Expects CreateInstance to have run first, because inventoryMsg is dereferenced below.
        if (ClientService.Instance != null)
        {
            ClientService clientService = ClientService.Instance;
            // A freshly created delegate still unsubscribes, because delegate equality compares
            // the target and the method.
            clientService.PushStateDataEvent -= new Action<NetBuffer>(client_PushStateDataEvent);
            clientService.PushInventoryDataEvent -= new Action<NetBuffer>(clientService_PushInventoryInfoEvent);
        }

        inventoryMsg.UnlockItems.CollectionChanged -= new Action<object, Gravity.DataBinding.NotifyCollectionChangedEventArgs>(UnlockItems_CollectionChanged);
        inventoryMsg.AvatarFragments.CollectionChanged -= new Action<object, Gravity.DataBinding.NotifyCollectionChangedEventArgs>(AvatarFragments_CollectionChanged);
    }     

    private void clientService_PushInventoryInfoEvent(NetBuffer buffer)
    {
        inventoryMsg.Deserialize(buffer);
    }

    private void client_PushStateDataEvent(NetBuffer buffer)
    {
        stateMsg.Deserialize(buffer);
    }

    /// <summary>
    /// Returns the inventory message's live collection, not a copy.
    /// </summary>
    public ObservableDictionary<string, UnlockItem> UnlockItemDictionary
    {
        get
        {
            return inventoryMsg.UnlockItems;
        }
    }

    public InventoryMessage InventoryMsg
    {
        get
        {
            return inventoryMsg;
        }
    }

    public StateMessage StateMsg
    {
        get
        {
            return stateMsg;
        }
    }
     

    private void UnlockItems_CollectionChanged(object arg1, NotifyCollectionChangedEventArgs arg2)
    {
    }

    private void AvatarFragments_CollectionChanged(object arg1, NotifyCollectionChangedEventArgs arg2)
    {
    }
}
