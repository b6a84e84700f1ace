/*
 * Exposes the player's data as a bindable source named "PlayerInfo", backed by a PlayerMessage
 * that server pushes keep current. InitInstance must run before the properties are read. It
 * creates the message, registers the binding source, forwards the message's PropertyChanged
 * through NotifyPropertyChanged, and subscribes to ClientService's PushPlayerDataEvent, whose
 * buffer is deserialized into the same message. ClearInstance removes the subscriptions and the
 * binding but keeps the last message.
 */
using Gravity.ColorRoad;
using Gravity.DataBinding;
using UnityEngine;

#region PlayerCharacter

public class PlayerCharacter : BindableObject
{
    public const string BindingName = "PlayerInfo";

    internal bool disableEndlessgachaboxTipPop = false;

    private ClientService clientService;
    private PlayerMessage playerMsg;

    #region Properties

    public string PlayerName
    {
        get
        {
            // A user whose ID equals the username is shown as a guest, with the "游客" prefix before
            // the username.
            if (this.playerMsg.UserID == this.playerMsg.Username)
            {
                return "游客" + this.playerMsg.Username;
            }
            else
            {
                return this.playerMsg.Username;
            }
        }
    }

    public string PlayerIcon
    {
        get
        {
            // An empty icon string is normalised to null, so bindings see a single value for "no
            // icon".
            if (string.IsNullOrEmpty(this.playerMsg.UserIcon))
            {
                return null;
            }
            else
            {
                return this.playerMsg.UserIcon;
            }
        }
    }

    public long Gold
    {
        get { return this.playerMsg.Gold; }
    }

    public long Diamond
    {
        get { return this.playerMsg.Diamond; }
    }

    public string CurrentAvatar
    {
        get
        {
            // Unlike the other data properties, this one tolerates a missing message and falls
            // back to "Avatar1" before InitInstance runs.
            if (this.playerMsg != null)
            {
                return this.playerMsg.CurrentAvatar;
            }
            else
            {
                return "Avatar1";
            }
        }
    }

    public string TrackAvatar
    {
        get { return this.playerMsg.TrackAvatar; }
    }

    public PlayerMessage PlayerMsg
    {
        get { return this.playerMsg; }
    }

    #endregion

    #region Singleton

    /// <summary>
    /// Private, so the only instance is the one Nested creates on first access to Instance.
    /// </summary>
    private PlayerCharacter()
    {
    }

    public static PlayerCharacter Instance
    {
        get { return Nested.instance; }
    }

    #endregion

    public void InitInstance()
    {
        this.clientService = ClientService.Instance;
        this.playerMsg = new PlayerMessage();

        BindingManager.Instance.AddSource(this, BindingName);

        this.playerMsg.PropertyChanged += this.OnPlayerMsgPropertyChanged;

        this.RegisterClientService();
    }

    public void ClearInstance()
    {
        this.playerMsg.PropertyChanged -= this.OnPlayerMsgPropertyChanged;

        this.UnregisterClientService();
        BindingManager.Instance.RemoveSource(this);

        // Cleared only after unregistering, since UnregisterClientService needs it. A later
        // InitInstance fetches ClientService again.
        this.clientService = null;
    }

    private void RegisterClientService()
    {
        // Logs instead of subscribing when ClientService.Instance was null at InitInstance.
        if (this.clientService == null)
        {
            Debug.LogError("ClientService is null.");
            return;
        }

        this.clientService.PushPlayerDataEvent += this.OnPushPlayerDataEvent;
    }

    private void UnregisterClientService()
    {
        if (this.clientService == null)
        {
            Debug.LogError("ClientService is null.");
            return;
        }

        this.clientService.PushPlayerDataEvent -= this.OnPushPlayerDataEvent;
    }

    private void OnPushPlayerDataEvent(Lidgren.Network.NetBuffer buffer)
    {
        // Deserializes into the same PlayerMessage object whose property changes are forwarded to
        // bindings.
        playerMsg.Deserialize(buffer);
    }

    private void OnPlayerMsgPropertyChanged(object obj, string property)
    {
        NotifyPropertyChanged(property);
    }

    #region Tools

    /// <summary>
    /// Gold and any unlisted currency map to the same icon name; only Soul has its own.
    /// </summary>
    public static string ConvertCurrenyTypeToIconName(CurrencyType type)
    {
        switch (type)
        {
            case CurrencyType.Gold:
            {
                return "Icon_jinbi";
            }

            case CurrencyType.Soul:
            {
                return "Icon_hun";
            }

            default:
                return "Icon_jinbi";
        }
    }

    #endregion

    #region Nested class

    private class Nested
    {
        // Explicit static constructor to tell C# compiler
        // not to mark type as beforefieldinit
        static Nested()
        {
        }

        internal static readonly PlayerCharacter instance = new PlayerCharacter();
    }

    #endregion
}

#endregion
