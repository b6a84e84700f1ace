/*
 * Opens and closes a fixed set of message box panels, each with its own MessageBoxViewModel,
 * either at once through Open or through a priority queue that Update drains one box at a time.
 * Open copies the args into the view model, stores the result callback and pushes the box name on
 * msgboxNameStack. Yes and No come back from the view model through ClosingMessageBox, while
 * Close, ClosePending and the back-button path report Cancel. useEx picks whether panels are shown
 * through ScreenManagerEx by name or through ScreenManager by GameObject.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MessageBoxManager : MonoBehaviour {
	/// <summary>
	/// While true, Update opens nothing from the queue; boxes already open and direct Open calls
	/// are unaffected.
	/// </summary>
	public bool pasue;
	public bool useEx;
	public GameObject[] messageBoxList;
	private List<MessageBoxPendingItem> messageBoxPendingList;
	private MessageBoxPendingItem curPendingMsgBoxItem;
	/// <summary>
	/// Keyed by the panel GameObject's name, which is also the name callers pass in.
	/// </summary>
	private Dictionary<string, MessageBoxItem> nameDictionary;
	/// <summary>
	/// Holds names in opening order; the top entry is the box CloseCurrentMessagebox and
	/// PhysicExitCurrentMessageBox act on when no queued box is showing.
	/// </summary>
	private Stack<string> msgboxNameStack;

	public class MessageBoxItem {
		public GameObject panel;
		public MessageBoxViewModel viewModel;
		public Action<MessageBoxResult> resultCallback;

		/// <summary>
		/// Raised by Open before the panel is shown and by Close before it is hidden, for listeners
		/// added through RegisterStateEvent.
		/// </summary>
		internal event Action OpenState;
		internal event Action CloseState;

		public void OnOpenState() {
			if(OpenState != null) {
				OpenState();
			}
		}

		public void OnCloseState() {
			if(CloseState != null) {
				CloseState();
			}
		}
	}

	public class MessageBoxArgs {
		public string noText;
		public string yesText;
		public string titleText;
		public string messageText;
        public string frameBgName;
        public string iconBgName;
        public string iconName;
		public string level;
		public string count;
		public string iconObjectName;
		public string iconObjectDesc;
		public Action<MessageBoxResult> resultCallback;
        public Func<bool> VerifyConfirm;
	}

	public class MessageBoxPendingItem : IComparable {
		public string messageBoxName;
		public MessageBoxArgs args;
		public int priority;

		public MessageBoxPendingItem(string name, MessageBoxArgs args) {
			messageBoxName = name;
			this.args = args;
			priority = 0;
		}

		public MessageBoxPendingItem(string name, MessageBoxArgs args, int priority) {
			messageBoxName = name;
			this.args = args;
			this.priority = priority;
		}

		/// <summary>
		/// Orders by priority ascending, so after Sort the smallest number comes first: items with
		/// priority 5 and 0 open as 0, then 5.
		/// </summary>
		public int CompareTo(object obj) {
			MessageBoxPendingItem item = obj as MessageBoxPendingItem;

			if(priority < item.priority) {
				return -1;
			}

			if(priority > item.priority) {
				return 1;
			}

			return 0;
		}
	}

	private string currentOpenMSG;
    public string CurrentOpenMSG { get { return currentOpenMSG; } }

	public Stack<string> MsgboxNameStack {
		get {
			return msgboxNameStack;
		}
	}

	private static MessageBoxManager instance;

	public static MessageBoxManager Instance {
        get {
            // Also reached after OnDisable clears the field; FindObjectOfType then searches the
            // scene again, and the result can still be null.
            if (!instance) {
                instance = FindObjectOfType(typeof(MessageBoxManager)) as MessageBoxManager;
                if (!instance)
                    Debug.Log("Can not find MessageBoxManager instance");
            }
            return instance;
        }
    }

	private void Awake() {
		instance = this;
		messageBoxPendingList = new List<MessageBoxPendingItem>();
		msgboxNameStack = new Stack<string>();

		foreach(GameObject obj in messageBoxList) {
			obj.SetActive(false);
		}

		nameDictionary = new Dictionary<string, MessageBoxItem>();
		foreach(GameObject messageBox in messageBoxList) {
			MessageBoxItem messageBoxItem = new MessageBoxItem {
				panel = messageBox,
				viewModel = new MessageBoxViewModel()
			};

			// Two boxes with the same GameObject name make Dictionary.Add throw here.
			nameDictionary.Add(messageBox.name, messageBoxItem);
		}
	}

	private void OnDisable() {
		instance = null;
	}

	private void Start () {
		foreach(GameObject messageBox in messageBoxList) {
			MessageBoxItem messageBoxItem = nameDictionary[messageBox.name];

			Gravity.DataBinding.IDataContext dataContext = messageBox.GetComponent<Gravity.DataBinding.IDataContext>();
			// A box without a data context logs an error and returns, leaving this box and all
			// later boxes unwired.
			if(dataContext == null) {
				Debug.LogError("MessageBox need data context");
				return;
			}

			dataContext.Source = messageBoxItem.viewModel;
			// Yes and No clicks in the view model report back through ClosingMessageBox, with this
			// item as owner.
			messageBoxItem.viewModel.ClosingCallback = ClosingMessageBox;
			messageBoxItem.viewModel.owner = messageBoxItem;
		}
	}
	
	private void OnDestroy() {

	}

	private void Update() {
		if(pasue) {
			return;
		}

		if(messageBoxPendingList == null || messageBoxPendingList.Count < 1) {
			return;
		}

		// Only one queued box shows at a time; the next one waits until ClosePending clears
		// curPendingMsgBoxItem.
		if(curPendingMsgBoxItem != null) {
			return;
		}

		// List.Sort is not stable, so boxes with equal priority may not open in the order they
		// were queued. The item stays in the list while it is showing and is removed by
		// ClosePending.
		messageBoxPendingList.Sort();
		curPendingMsgBoxItem = messageBoxPendingList[0];
		Open(curPendingMsgBoxItem.messageBoxName, curPendingMsgBoxItem.args);
	}

	private void ClosingMessageBox(object owner, MessageBoxResult result) {
		MessageBoxItem panel = owner as MessageBoxItem;

		// Without a stored callback the box is left open and nothing is reported.
		if(panel.resultCallback == null) {
			return;
		}

		var cb = panel.resultCallback;
		
		// Clear resultCallback before the next opening
		// so that we can record a new resultCallback at each opening operation.
		panel.resultCallback = null;

		if(useEx) {
			ScreenManagerEx.Instance.ClosePanel(panel.panel.name);
		} else {
			ScreenManager.Instance.ClosePanel(panel.panel);
		}

		if(msgboxNameStack.Count > 0 && msgboxNameStack.Peek() == panel.panel.name) {
			msgboxNameStack.Pop();
		}

		if(curPendingMsgBoxItem != null && curPendingMsgBoxItem.messageBoxName == panel.panel.name) {
			messageBoxPendingList.Remove(curPendingMsgBoxItem);
			curPendingMsgBoxItem = null;
		}
		
		cb(result);
	}

	private bool CheckMessageBoxSupportPhysicExit(string messageBoxName) {
		MessageBoxItem item = GetMessageBoxItem(messageBoxName);
		if(item == null) {
			Debug.LogError("Invalid message box name " + messageBoxName);
			return false;
		}

		return ScreenManagerEx.Instance.CheckPanelSupportPhysicExit(item.panel.name);
	}

	private bool TryDoPhysicExit(string messageBoxName) {
		MessageBoxItem item = GetMessageBoxItem(messageBoxName);
		if(item == null) {
			Debug.LogError("Invalid message box name " + messageBoxName);
			return false;
		}

		return ScreenManagerEx.Instance.TryDoPhysicExit(item.panel.name);
	}

	public MessageBoxItem GetMessageBoxItem(string name) {
		MessageBoxItem item;
		nameDictionary.TryGetValue(name, out item);
		return item;
	}

	/// <summary>
	/// Empty names are dropped; an unknown name is only caught later, when Update calls Open and
	/// Open logs an error.
	/// </summary>
	public void PendingOpen(string messageBoxName, MessageBoxArgs args, int priority=0) {
		if(string.IsNullOrEmpty(messageBoxName)) {
			return;
		}

		messageBoxPendingList.Add(new MessageBoxPendingItem(messageBoxName, args, priority));
	} 

	public void Open(string messageBoxName, MessageBoxArgs args) {
		MessageBoxItem item = GetMessageBoxItem(messageBoxName);
		if(item == null) {
			Debug.LogError("Invalid message box name " + messageBoxName);
			return;
		}

		// With null args the view model keeps the previous texts, and the previous callback stays
		// in place.
		if(args != null) {
			item.resultCallback = args.resultCallback;
			var viewModel = item.viewModel;
			viewModel.TitleText = args.titleText;
			viewModel.MessageText = args.messageText;
			viewModel.YesText = args.yesText;
			viewModel.NoText = args.noText;
            viewModel.FrameBgName = args.frameBgName;
            viewModel.IconBgName = args.iconBgName;
            viewModel.IconName = args.iconName;
			viewModel.Level = args.level;
			viewModel.Count = args.count;
			viewModel.IconObjectName = args.iconObjectName;
			viewModel.IconObjectDesc = args.iconObjectDesc;
            viewModel.VerifyConfirm = args.VerifyConfirm;
		}

        this.currentOpenMSG = messageBoxName;
		item.OnOpenState();

		if(useEx) {
			ScreenManagerEx.Instance.OpenPanel(item.panel.name);
		} else {
			ScreenManager.Instance.OpenPanel(item.panel);
		}
			
		// Pushed on every call, so opening the same box twice leaves its name on the stack twice.
		msgboxNameStack.Push(messageBoxName);
	}

	public void Close(string messageBoxName, bool isCallback = true) {
		MessageBoxItem item = GetMessageBoxItem(messageBoxName);
		if(item == null) {
			Debug.LogError("Invalid message box name " + messageBoxName);
			return;
		}

		// Cancel is reported once; the callback is cleared so a later close or click does not
		// report again.
		if(isCallback) {
			if(item.resultCallback != null) {
				item.resultCallback(MessageBoxResult.Cancel);
				item.resultCallback = null;
			}
		}

		item.OnCloseState();
        // Cleared whichever box is closed, even when another box was opened after this one.
        this.currentOpenMSG = String.Empty;

		if(useEx) {
			ScreenManagerEx.Instance.ClosePanel(item.panel.name);
		} else {
			ScreenManager.Instance.ClosePanel(item.panel);
		}
			
		if(msgboxNameStack.Count == 0) {
			return;
		}

		// Only the top entry is popped; closing a box lower down leaves the stack unchanged and
		// logs a warning.
		if(msgboxNameStack.Peek() == messageBoxName) {
			msgboxNameStack.Pop();
		} else {
			Debug.LogWarning("The message box is not on the top of the stack :" + messageBoxName);
		}
	}

	public void ClosePending(string messageBoxName, bool isCallback = true) {
		Close(messageBoxName, isCallback);
		// The queue advances only when the closed box is the queued one now showing; any other
		// name just closes.
		if(curPendingMsgBoxItem != null) {
			if(curPendingMsgBoxItem.messageBoxName == messageBoxName) {
				if(messageBoxPendingList != null && messageBoxPendingList.Count > 0) {
					messageBoxPendingList.Remove(curPendingMsgBoxItem);
				}
				
				curPendingMsgBoxItem = null;
			}
		}
	}

	public void CloseCurrentMessagebox(bool isCallback = true) {
		if(msgboxNameStack.Count == 0) {
			return;
		}

		// A queued box that is showing takes precedence over the stack top, so closing it also
		// releases the queue.
		if(curPendingMsgBoxItem != null) {
			ClosePending(curPendingMsgBoxItem.messageBoxName, isCallback);
			return;
		}

		string messageBoxName = msgboxNameStack.Peek();
		Close(messageBoxName, isCallback);
	}

	public MessageBoxExitResult PhysicExitCurrentMessageBox() {
		if(msgboxNameStack.Count == 0) {
			return MessageBoxExitResult.NoMessageBox;
		}

		if(curPendingMsgBoxItem != null) {
			if(!CheckMessageBoxSupportPhysicExit(curPendingMsgBoxItem.messageBoxName)) {
				return MessageBoxExitResult.IgnoreExit;
			}

			// When ScreenManagerEx returns true the method ends without closing the box; otherwise
			// the box is closed with Cancel reported.
			if(TryDoPhysicExit(curPendingMsgBoxItem.messageBoxName)) {
				return MessageBoxExitResult.Success;
			}

			ClosePending(curPendingMsgBoxItem.messageBoxName, true); 
			return MessageBoxExitResult.Success;
		}

		string messageBoxName = msgboxNameStack.Peek();

		if(!CheckMessageBoxSupportPhysicExit(messageBoxName)) {
			return MessageBoxExitResult.IgnoreExit;
		}

		if(TryDoPhysicExit(messageBoxName)) {
			return MessageBoxExitResult.Success;
		}

		Close(messageBoxName, true);
		return MessageBoxExitResult.Success;
	}

	/// <summary>
	/// Delegates are combined, so registering the same pair twice makes each fire twice;
	/// UnregisterStateEvent needs the same delegate instances.
	/// </summary>
	public void RegisterStateEvent(string name, Action open, Action close) {
		MessageBoxItem item;
		if(!nameDictionary.TryGetValue(name, out item)) {
			Debug.LogError("Unknown panel state " + name);
			return;
		}

		item.OpenState += open;
		item.CloseState += close;
	}

	public void UnregisterStateEvent(string name, Action open, Action close) {
		MessageBoxItem item;
		if(!nameDictionary.TryGetValue(name, out item)) {
			Debug.LogError("Unknown panel state " + name);
			return;
		}

		item.OpenState -= open;
		item.CloseState -= close;
	}
}
