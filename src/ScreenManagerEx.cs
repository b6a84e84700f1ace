/*
 * Drives a UI made of panel GameObjects grouped into named screen states, with a stack of state
 * names for navigation. Awake indexes the inspector panels and states by name, hides every panel
 * and enters startState. ChangeState, PushState, PopState and the memento methods edit the stack,
 * then call DoChangeState, which raises exit and enter events, opens the new state's panels,
 * closes the rest and renumbers sorting orders. Opening takes effect at once. Closing clears the
 * opened flag at once, but the DisablePanel coroutine deactivates the panel later, and a reopen
 * cancels that. Back navigation asks the message box manager first, then the topmost exit-capable
 * menu, and only then pops a state.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Collections;
using System.Linq;

public class ScreenManagerEx : MonoBehaviour
{
    /// <summary>
    /// PushState drops a Temporary state from the top of the stack when another state is pushed
    /// over it; a Storable state stays below.
    /// </summary>
    public enum ScreenStateTag
    {
        Storable,
        Temporary,
    }

    [System.Serializable]
    public class ScreenState
    {
        public string name;
        public ScreenStateTag tag;
        public List<GameObject> panels;

        /// <summary>
        /// These events are fed by RegisterStateEvent and RegisterMementoStateEvent, and are raised
        /// by the On* methods below.
        /// </summary>
        internal event Action EnterState;
        internal event Action ExitState;
        internal event Action MementoState;

        public void OnEnterState()
        {
            if (EnterState != null)
            {
                EnterState();
            }
        }

        public void OnExitState()
        {
            if (ExitState != null)
            {
                ExitState();
            }
        }

        public void OnMementoState()
        {
            if (MementoState != null)
            {
                MementoState();
            }
        }
    }

    /// <summary>
    /// Per-panel record built in Awake. The opened flag is the logical state: it turns false as
    /// soon as a close starts, even while the panel is still active and animating out.
    /// </summary>
    public class PanelItem
    {
        public GameObject panel;
        public SortingGroup sortingGroup;
        public MenuPanelItem menuPanelItem;
        public bool opened;

        /// <summary>
        /// Reads the live transform position, so RefreshOpenList sorts by the current hierarchy
        /// order.
        /// </summary>
        public int siblingIndex
        {
            get
            {
                return panel.transform.GetSiblingIndex();
            }
        }
    }

    /// <summary>
    /// Snapshot of the state stack, stored bottom first.
    /// </summary>
    public class StateMemento
    {
        public List<string> stateList;
        public string messageBox;

        public StateMemento()
        {
            stateList = new List<string>();
        }

        public void Reset()
        {
            stateList.Clear();
            messageBox = string.Empty;
        }

        /// <summary>
        /// Reset empties messageBox first, so an empty value on the other memento leaves this one
        /// empty too.
        /// </summary>
        public void SetData(StateMemento other)
        {
            Reset();

            stateList.AddRange(other.stateList);
            if (!string.IsNullOrEmpty(other.messageBox))
            {
                messageBox = other.messageBox;
            }
        }
    }

    /// <summary>
    /// Stack backed by a List, with the top at the end, so PushState can test membership and remove
    /// an entry from the middle.
    /// </summary>
    public class ListStack<T>
    {
        private List<T> contentList;

        public int Count
        {
            get
            {
                return contentList.Count;
            }
        }

        public ListStack()
        {
            contentList = new List<T>();
        }

        public bool Contains(T t)
        {
            return contentList.Contains(t);
        }

        /// <summary>
        /// An empty stack yields default(T), which is null for strings, instead of throwing.
        /// </summary>
        public T Pop()
        {
            if (Count > 0)
            {
                T result = contentList[Count - 1];
                // RemoveAt takes the top entry even when the same value appears lower in the stack.
                contentList.RemoveAt(Count - 1);
                return result;
            }
            return default(T);
        }

        public void Push(T t)
        {
            contentList.Add(t);
        }

        public T Peek()
        {
            if (Count > 0)
            {
                return contentList[Count - 1];
            }
            return default(T);
        }

        /// <summary>
        /// List.Remove takes the first match, which is the occurrence lowest in the stack.
        /// </summary>
        public void Remove(T t)
        {
            if (contentList.Contains(t))
            {
                contentList.Remove(t);
            }
        }

        public void Clear()
        {
            contentList.Clear();
        }

        /// <summary>
        /// Returns the backing list itself, so changes made through it alter the stack;
        /// GetStateMemento copies it.
        /// </summary>
        public List<T> ToList()
        {
            return contentList;
        }
    }

    public static ScreenManagerEx Instance
    {
        get
        {
            // Unity's bool conversion treats a destroyed object as false, so a stale reference is
            // looked up again; OnDisable also clears the cache.
            if (!instance)
            {
                instance = FindObjectOfType(typeof(ScreenManagerEx)) as ScreenManagerEx;
            }

            return instance;
        }
    }

    /// <summary>
    /// Must be a key of screenStates; Awake enters it.
    /// </summary>
    public string startState;
    public GameObject[] panels;
    public ScreenState[] screenStates;
    public bool enableDebug;

    private ScreenState currentState;
    private Dictionary<string, GameObject> panelNameDictionary;
    private Dictionary<string, ScreenState> stateDictionary;
    private Dictionary<GameObject, PanelItem> panelItemDictionary;
    private List<PanelItem> openList;
    private ListStack<string> stateStack;
    private static ScreenManagerEx instance;

    private void OnDisable()
    {
        instance = null;
    }

    // Initialize before Start
    void Awake()
    {
        // The order matters: dictionaries are filled, every panel is hidden, and only then is the
        // start state entered. Dictionary.Add throws on duplicate panel or state names.
        instance = this;

        // Initialize panel name dictionary
        panelNameDictionary = new Dictionary<string, GameObject>();
        foreach (GameObject panel in panels)
        {
            panelNameDictionary.Add(panel.name, panel.gameObject);
        }

        // Initialize panel and sorting group dictionary
        panelItemDictionary = new Dictionary<GameObject, PanelItem>();

        foreach (GameObject panelObj in panels)
        {
            SortingGroup sortingGroup = panelObj.GetComponent<SortingGroup>();
            MenuPanelItem menuPanelItem = panelObj.GetComponent<MenuPanelItem>();

            PanelItem item = new PanelItem
            {
                panel = panelObj,
                opened = false,
                sortingGroup = sortingGroup,
                menuPanelItem = menuPanelItem,
            };
            panelItemDictionary.Add(panelObj, item);
        }

        openList = new List<PanelItem>();
        stateStack = new ListStack<string>();

        // All panels start inactive and unopened, so the start state's panels end up the only open
        // ones.
        foreach (GameObject panel in panels)
        {
            panel.SetActive(false);
        }

        // Initialize state name dictionary
        stateDictionary = new Dictionary<string, ScreenState>();
        foreach (ScreenState screenState in screenStates)
        {
            stateDictionary.Add(screenState.name, screenState);
        }

        // The stack is empty here, so ChangeState simply pushes startState.
        ChangeState(startState);
    }

    public int StateStackCount
    {
        get
        {
            return stateStack.Count;
        }
    }

    private void OpenPanel(GameObject panel)
    {
        if (enableDebug)
        {
            Debug.LogFormat("Open panel: {0}", panel.name);
        }

        EnablePanel(panel, true);
    }

    private void ClosePanel(GameObject panel)
    {
        if (enableDebug)
        {
            Debug.LogFormat("Close panel: {0}", panel.name);
        }

        EnablePanel(panel, false);
    }

    private bool IsPanelOpened(GameObject panel)
    {
        PanelItem item = GetPanelItem(panel);
        if (item == null)
        {
            Debug.LogErrorFormat("Invalid panel item {0}", item);
            return false;
        }
        return item.opened;
    }

    private void EnablePanel(GameObject panel, bool enable)
    {
        // The panel must be in the panels array, or this indexer throws KeyNotFoundException.
        panelItemDictionary[panel].opened = enable;

        if (enable)
        {
            // Open panel
            panel.SetActive(true);
            // Moving the panel to the last sibling puts it in front, and RefreshOpenList then
            // ranks it highest.
            panel.transform.SetAsLastSibling();

            Animator animator = panel.GetComponent<Animator>();

            Transform contentTransform = panel.transform.Find("Content");
            if (contentTransform != null)
            {
                Animator contentAnimator = contentTransform.GetComponent<Animator>();
                if (contentAnimator != null && contentAnimator.enabled)
                {
                    contentAnimator.SetBool("Open", true);
                }

                // Content tagged MainMenu keeps its animator enabled only while
                // DailyRewardViewModel reports a reward to claim.
                if (contentTransform.tag == "MainMenu")
                {
                    if (DailyRewardViewModel.Instance.CanGetAward)
                    {
                        contentAnimator.enabled = true;
                    }
                    else
                    {
                        contentAnimator.enabled = false;
                    }
                }
            }

            if (animator != null && animator.enabled)
            {
                // Update(0) evaluates the Animator once with zero elapsed time before the Open
                // parameter changes.
                animator.Update(0);
                animator.SetBool("Open", true);
            }
        }
        else
        {
            // A panel named like a state is deactivated on the spot, with no close animation and
            // no coroutine.
            if (stateDictionary.ContainsKey(panel.name))
            {
                panel.SetActive(false);
                return;
            }

            // Close panel
            Animator animator = panel.GetComponent<Animator>();

            Transform contentTransform = panel.transform.Find("Content");
            if (contentTransform != null)
            {
                Animator contentAnimator = contentTransform.GetComponent<Animator>();
                if (contentAnimator != null && contentAnimator.enabled)
                {
                    contentAnimator.SetBool("Open", false);
                }
            }

            if (animator != null && animator.enabled)
            {
                animator.Update(0);
                animator.SetBool("Open", false);
            }

            // Deactivation is deferred to DisablePanel so the close animation can play first.
            StartCoroutine(DisablePanel(panel));
        }
    }

    /// <summary>
    /// Seconds DisablePanel waits before deactivating a closing panel.
    /// </summary>
    public float maxWaitTime = 0.3f;

    /// <summary>
    /// Checks once per frame. If the panel was reopened meanwhile, which sets opened true, it stops
    /// and leaves the panel active. Otherwise it deactivates the panel once the timer ends. For
    /// example, with 0.3, a reopen after 0.2 seconds keeps the panel visible.
    /// </summary>
    private IEnumerator DisablePanel(GameObject panel)
    {
        Animator animator = panel.GetComponent<Animator>();

        Timer timer = new Timer(maxWaitTime, true);
        bool closedStateReached = false;
        while (!closedStateReached)
        {
            timer.Update();
            if (IsPanelOpened(panel))
            {
                if (enableDebug)
                {
                    Debug.Log("Cancel disable panel " + panel + ", panel opened.", panel);
                }
                yield break;
            }

            if (timer.IsEnd)
            {
                panel.SetActive(false);
                yield break;
            }

            yield return new WaitForEndOfFrame();
        }

        if (enableDebug)
        {
            Debug.Log("DisablePanel " + panel, panel);
        }
        panel.SetActive(false);
    }

    /// <summary>
    /// Public entry points look the panel up by name, log unknown names, and re-sort after the
    /// change.
    /// </summary>
    public void OpenPanel(string panelName)
    {
        GameObject panel = GetPanel(panelName);
        if (panel == null)
        {
            Debug.LogErrorFormat("Invalid panel name {0}", panelName);
            return;
        }

        OpenPanel(panel);
        ApplySortingOrder();
    }

    public void ClosePanel(string panelName)
    {
        GameObject panel = GetPanel(panelName);
        if (panel == null)
        {
            Debug.LogErrorFormat("Invalid panel name {0}", panelName);
            return;
        }

        ClosePanel(panel);
        ApplySortingOrder();
    }

    public bool IsPanelOpened(string panelName)
    {
        GameObject panel = GetPanel(panelName);
        if (panel == null)
        {
            Debug.LogErrorFormat("Invalid panel name {0}", panelName);
            return false;
        }

        PanelItem item = GetPanelItem(panel);
        if (item == null)
        {
            Debug.LogErrorFormat("Invalid panel item {0}", item);
            return false;
        }
        return item.opened;
    }

    public void TogglePanel(string panelName)
    {
        GameObject panel = GetPanel(panelName);
        if (panel == null)
        {
            Debug.LogError("Invalid panel name " + panelName);
            return;
        }

        // Uses the logical opened flag, so a panel still fading out counts as closed and is reopened.
        if (IsPanelOpened(panel))
        {
            ClosePanel(panel);
        }
        else
        {
            OpenPanel(panel);
        }

        ApplySortingOrder();
    }

    /// <summary>
    /// Panels without a MenuPanelItem report false.
    /// </summary>
    public bool CheckPanelSupportPhysicExit(string panelName)
    {
        GameObject panel = GetPanel(panelName);
        if (panel == null)
        {
            Debug.LogError("Invalid panel name " + panelName);
            return false;
        }

        var panelItem = panelItemDictionary[panel];
        if (panelItem.menuPanelItem == null)
        {
            return false;
        }

        return panelItem.menuPanelItem.supportPhysicExit;
    }

    /// <summary>
    /// Returns true whenever the panel has a MenuPanelItem. supportPhysicExit is not consulted
    /// here; CheckPanelSupportPhysicExit reports it.
    /// </summary>
    public bool TryDoPhysicExit(string panelName)
    {
        GameObject panel = GetPanel(panelName);
        if (panel == null)
        {
            Debug.LogError("Invalid panel name " + panelName);
            return false;
        }

        var panelItem = panelItemDictionary[panel];
        if (panelItem.menuPanelItem == null)
        {
            return false;
        }

        panelItem.menuPanelItem.OnPhysicExit();
        return true;
    }

    /// <summary>
    /// Only raises the state's memento handlers; the stack and the panels are left as they are.
    /// </summary>
    public void RestoreMementoState(string stateName)
    {
        ScreenState state;
        if (!stateDictionary.TryGetValue(stateName, out state))
        {
            Debug.LogWarningFormat("Invalid state name {0}", stateName);
            return;
        }

        state.OnMementoState();
    }

    /// <summary>
    /// Replaces the top entry instead of growing the stack. For example, [Main, Shop] with
    /// ChangeState("Skin") becomes [Main, Skin]. On an empty stack it just pushes.
    /// </summary>
    public void ChangeState(string stateName)
    {
        string oldState = null;
        if (stateStack.Count > 0)
        {
            oldState = stateStack.Pop();
        }
        stateStack.Push(stateName);
        
        if (enableDebug)
        {
            Debug.LogFormat("ChangeState: {0} => {1}", oldState, stateName);
        }

        DoChangeState(stateName);
    }

    /// <summary>
    /// Expects at least one stack entry, which Awake provides. For example, [Main, Popup] with
    /// Popup Temporary, after PushState("Shop"), becomes [Main, Shop]. [Main, Shop, Skin] with Skin
    /// Storable, after PushState("Shop"), becomes [Main, Skin, Shop]. Pushing the current top
    /// leaves the stack as it is but still re-enters that state.
    /// </summary>
    public void PushState(string stateName)
    {
        if (enableDebug)
        {
            Debug.LogFormat("PushState: {0} => {1}", currentState.name, stateName);
        }

        string oldState = stateStack.Peek();
        if (stateName != oldState)
        {
            ScreenState oldStateValue;
            if (stateDictionary.TryGetValue(oldState, out oldStateValue))
            {
                if (oldStateValue.tag == ScreenStateTag.Temporary)
                {
                    stateStack.Pop();
                }
            }

            if (stateStack.Contains(stateName))
            {
                stateStack.Remove(stateName);
            }

            stateStack.Push(stateName);
        }

        DoChangeState(stateName);
    }

    /// <summary>
    /// Needs at least two entries, so the bottom state is never popped. For example, [Main, Shop]
    /// becomes [Main], and Main is entered.
    /// </summary>
    public void PopState()
    {
        if (stateStack.Count < 2)
        {
            Debug.LogWarningFormat("Invalid operation. current state stack count {0}", stateStack.Count);
            return;
        }

        string stateName = stateStack.Pop();
        string nextState = stateStack.Peek();
        if (enableDebug)
        {
            Debug.LogFormat("PopState: {0} => {1}", stateName, nextState);
        }

        DoChangeState(nextState);
    }

    /// <summary>
    /// Needs at least one name. It enters the last name, then rebuilds the stack with states[0] at
    /// the bottom. For example, [Main, Game, Result] enters Result, and PopState later returns to
    /// Game.
    /// </summary>
    public void MiniGameJumpState(string[] states)
    {
        string lastState = states[states.Length - 1];
        if (enableDebug)
        {
            Debug.LogFormat("PushState: {0} => {1}", currentState.name, lastState);
        }

        DoChangeState(lastState);
        stateStack.Clear();
        foreach (string state in states)
        {
            stateStack.Push(state);
        }
    }

    /// <summary>
    /// Returns an empty string rather than null when the stack is empty.
    /// </summary>
    public string GetPeekStateName()
    {
        string stateName = string.Empty;
        if (stateStack.Count > 0)
        {
            stateName = stateStack.Peek();
        }

        return stateName;
    }

    /// <summary>
    /// An unknown name changes nothing and fires no exit event. Otherwise the old state's exit
    /// handlers run before currentState moves on, and re-entering the same state fires both exit
    /// and enter.
    /// </summary>
    private void DoChangeState(string stateName)
    {
        ScreenState state;
        if (!stateDictionary.TryGetValue(stateName, out state))
        {
            Debug.LogWarningFormat("Invalid state name {0}", stateName);
            return;
        }

        if (currentState != null)
        {
            currentState.OnExitState();
        }

        currentState = state;
        currentState.OnEnterState();

        // openList is snapshotted before anything opens, so the close loop below only sees panels
        // that were open before this change.
        RefreshOpenList();
        foreach (GameObject panel in state.panels)
        {
            PanelItem item = GetPanelItem(panel);
            if (!openList.Contains(item))
            {
                OpenPanel(panel);
            }
        }

        foreach (PanelItem item in openList)
        {
            if (!state.panels.Contains(item.panel))
            {
                ClosePanel(item.panel);
            }
        }

        // Ensure all ui to the front.
        foreach (GameObject panel in currentState.panels)
        {
            // Panels are moved in list order, so the state's last listed panel ends up frontmost
            // and gets the highest sorting order.
            panel.transform.SetAsLastSibling();
        }

        ApplySortingOrder();
    }

    /// <summary>
    /// messageBox stays null in the result; only the stack is captured.
    /// </summary>
    public StateMemento GetStateMemento()
    {
        StateMemento result = new StateMemento();

        // Copied in stack order, so this list starts with the bottom of the stack.
        List<string> stateList = new List<string>(stateStack.ToList());
        result.stateList = stateList;

        return result;
    }

    public void SetStateStackMemento(StateMemento memento)
    {
        stateStack.Clear();
        foreach (string state in memento.stateList)
        {
            stateStack.Push(state);
        }

        // 更新操作导致当前的State不在Stack中
        string peekStateName = stateStack.Peek();
        // ChangeState pops the top and pushes the same name back, so the stack ends up equal to
        // the memento's list while its top state is entered. An empty list gives a null name here.
        ChangeState(peekStateName);
    }

    /// <summary>
    /// Unknown names log an error and nothing is subscribed. Pass the same delegate instances to
    /// UnregisterStateEvent to remove them.
    /// </summary>
    public void RegisterStateEvent(string name, Action enter, Action exit)
    {
        ScreenState state;
        if (!stateDictionary.TryGetValue(name, out state))
        {
            Debug.LogErrorFormat("Unknown panel state {0}", name);
            return;
        }
        state.EnterState += enter;
        state.ExitState += exit;
    }

    public void UnregisterStateEvent(string name, Action enter, Action exit)
    {
        ScreenState state;
        if (!stateDictionary.TryGetValue(name, out state))
        {
            Debug.LogErrorFormat("Unknown panel state {0}", name);
            return;
        }
        state.EnterState -= enter;
        state.ExitState -= exit;
    }

    public void RegisterMementoStateEvent(string name, Action memento)
    {
        ScreenState state;
        if (!stateDictionary.TryGetValue(name, out state))
        {
            Debug.LogErrorFormat("Unknown panel state {0}", name);
            return;
        }
        state.MementoState += memento;
    }

    public void UnregisterMementoStateEvent(string name, Action memento)
    {
        ScreenState state;
        if (!stateDictionary.TryGetValue(name, out state))
        {
            Debug.LogErrorFormat("Unknown panel state {0}", name);
            return;
        }
        state.MementoState -= memento;
    }

    /// <summary>
    /// Returns false when only the root state remains, when the top state is unknown, or when none
    /// of its panels supports physical exit. Otherwise it lets the frontmost exit-capable open
    /// panel handle the exit, or pops the state if no such panel is open. The top state's panels
    /// must be registered, since GetPanelItem's result is dereferenced.
    /// </summary>
    private bool PhysicExitCurrentMenu()
    {
        if (stateStack.Count <= 1)
        {
            return false;
        }

        string peekState = stateStack.Peek();

        ScreenState state;
        if (!stateDictionary.TryGetValue(peekState, out state))
        {
            Debug.LogWarningFormat("Invalid state name {0}", peekState);
            return false;
        }

        bool tmpHasSupportPhysic = false;
        foreach (GameObject panel in state.panels)
        {
            PanelItem item = GetPanelItem(panel);
            if (item.menuPanelItem != null && item.menuPanelItem.supportPhysicExit)
            {
                tmpHasSupportPhysic = true;
                break;
            }
        }

        if (!tmpHasSupportPhysic)
        {
            return false;
        }

        MenuPanelItem topMenuPanel = null;
        // openList is sorted by sibling index, so walking it backwards takes the top qualifying
        // panel in draw order.
        for (int i = openList.Count - 1; i >= 0; --i)
        {
            // openList reflects the last RefreshOpenList call, made by DoChangeState or
            // ApplySortingOrder.
            var pair = openList[i];
            if (pair.menuPanelItem != null && pair.menuPanelItem.supportPhysicExit)
            {
                topMenuPanel = pair.menuPanelItem;
                break;
            }
        }

        if (topMenuPanel != null)
        {
            topMenuPanel.OnPhysicExit();
        }
        else
        {
            PopState();
        }

        return true;
    }

    public GameObject GetPanel(string name)
    {
        GameObject result;
        panelNameDictionary.TryGetValue(name, out result);
        return result;
    }

    public PanelItem GetPanelItem(GameObject panel)
    {
        PanelItem item;
        panelItemDictionary.TryGetValue(panel, out item);
        return item;
    }

    /// <summary>
    /// Gap between consecutive panels' sorting orders. For example, open panels A without a group,
    /// B and C get no change, 0 and 10, so a Relative modifier of 5 on B (giving 5) still sits
    /// below C.
    /// </summary>
    public int panelOrderStep = 10;

    public void ApplySortingOrder()
    {
        RefreshOpenList();

        int i = 0;
        foreach (PanelItem item in openList)
        {
            if (item.sortingGroup == null)
            {
                continue;
            }
            // i counts only panels that have a SortingGroup, so panels without one leave no gaps.
            int sortingOrder = i * panelOrderStep;
            item.sortingGroup.ApplySortingOrder(sortingOrder);
            i++;
        }
    }

    /// <summary>
    /// Rebuilds the list from the opened flags, sorted by ascending sibling index, so the last
    /// entry is frontmost.
    /// </summary>
    private void RefreshOpenList()
    {
        openList.Clear();
        foreach (PanelItem item in panelItemDictionary.Values)
        {
            if (item.opened)
            {
                openList.Add(item);
            }
        }

        openList.Sort(delegate (PanelItem lhs, PanelItem rhs)
        {
            return lhs.siblingIndex.CompareTo(rhs.siblingIndex);
        });
    }

    public bool OnExecutePhysicExit()
    {
        // An open message box takes precedence: for any result other than NoMessageBox, this
        // returns false and leaves the menus alone.
        if (MessageBoxManager.Instance.PhysicExitCurrentMessageBox() != MessageBoxExitResult.NoMessageBox)
        {
            return false;
        }

        return PhysicExitCurrentMenu();
    }

    /// <summary>
    /// Editor context-menu action. Copies the start state, panels and states from
    /// ScreenManager.Instance. The panels array is new but holds the same GameObjects. Copied
    /// states keep only name and panels, so their tag falls back to Storable and no events carry
    /// over.
    /// </summary>
    [ContextMenu("Copy Data From ScreenManager")]
    public void CopyDataFromScreenManager()
    {
        ScreenManager manager = ScreenManager.Instance;

        startState = manager.startState;
        panels = new GameObject[manager.panels.Length];
        for (int i = 0; i < manager.panels.Length; ++i)
        {
            panels[i] = manager.panels[i];
        }

        screenStates = new ScreenState[manager.screenStates.Length];
        for (int i = 0; i < manager.screenStates.Length; ++i)
        {
            ScreenManager.ScreenState item = manager.screenStates[i];
            ScreenState newItem = new ScreenState();
            newItem.panels = new List<GameObject>();
            newItem.name = item.name;
            newItem.panels.AddRange(item.panels);
            screenStates[i] = newItem;
        }
    }
}
