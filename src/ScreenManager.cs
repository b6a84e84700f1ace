/*
 * Switches a UI between named screen states, each of which is a list of panel GameObjects, and
 * keeps a back stack of state names so that a menu can be exited to the one before it. EnterMenu
 * and EnterMenuList push names onto the stack, and ExitCurrentMenu pops them. Both then call
 * ChangeState, which closes every open panel the new state lacks and opens or reorders the ones it
 * lists. The open flags are kept in a per-panel PanelState dictionary rather than read from
 * activeSelf. Awake must run first because it builds all the dictionaries.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ScreenManager : MonoBehaviour
{
    //ステートに切り替える初期化
    public string startState;
    //登録するパネルの配列
    public GameObject[] panels;
    //パネルステートの配列
    public ScreenState[] screenStates;

    //デバッグ用
    public bool enableDebug = false;
    public bool useExVersion = false;

    //現在のステート
    private ScreenState currentState = null;
    //名前でパネルの取得するための辞書
    private Dictionary<string, GameObject> panelNameDictionary;
    //名前でステートを取得するための辞書
    private Dictionary<string, ScreenState> stateDictionary;
    //GaneObjectから、表示状態を取得する辞書
    private Dictionary<GameObject, PanelState> panelStateDictionary;

    //メニューの状態遷移を記録するスタック
    private Stack<string> panelStateStack;
    //スタックの一番底の要素
    private string panelStateStackRoot;

    //パネルを閉じ終わるまでの最大待ち時間
    public float maxWaitTime = 10;

    //マネージャのインスタンス
    private static ScreenManager instance;
    /// <summary>
    /// Falls back to searching the scene when the cached instance is null or destroyed, for example
    /// after OnDisable has cleared it.
    /// </summary>
    public static ScreenManager Instance
    {
        get
        {
            if (!instance)
            {
                instance = FindObjectOfType(typeof(ScreenManager))
                    as ScreenManager;
            }
            return instance;
        }
    }

    void OnDisable()
    {
        instance = null;
    }

    void Awake()
    {
        instance = this;

        //スタックを初期化
        panelStateStack = new Stack<string>();
        // The start state is the bottom of the stack, so exiting the first entered menu comes back
        // to it.
        panelStateStackRoot = startState;
        panelStateStack.Push(panelStateStackRoot);

        //パネルの名前の辞書
        panelNameDictionary = new Dictionary<string, GameObject>();
        foreach (var panel in panels)
        {
            // Dictionary.Add throws on duplicate keys, so panel names and state names must each be
            // unique.
            panelNameDictionary.Add(panel.name, panel.gameObject);
        }

        //状態辞書
        panelStateDictionary = new Dictionary<GameObject, PanelState>();
        foreach (var panel in panels)
        {
            PanelState state = new PanelState();
            panelStateDictionary.Add(panel, state);
        }

        //初期化はすべて非表示のパネルにする。
        foreach (var panel in panels)
        {
            panel.SetActive(false);
        }

        //ステート辞書
        stateDictionary = new Dictionary<string, ScreenState>();
        foreach (var state in screenStates)
        {
            stateDictionary.Add(state.name, state);
        }

        //初期ステート
        ChangeState(startState);
    }

    /// <summary>
    /// The list must not be empty. Every name but the last is pushed with the same stack rules as
    /// EnterMenu, without switching panels, and then EnterMenu switches to the last name. This
    /// rebuilds a back history in a single call. The caller's list loses its last element.
    /// </summary>
    internal void EnterMenuList(List<string> menuNames)
    {
        string lastMenu = menuNames[menuNames.Count - 1];
        menuNames.Remove(lastMenu);

        foreach (var menu in menuNames)
        {
            if (enableDebug)
                Debug.LogFormat("ChangeState {0}", menu);

            if (!stateDictionary.ContainsKey(menu))
            {
                Debug.LogWarningFormat("Invalid menu name {0}", menu);
                return;
            }

            string pre = panelStateStack.Peek();
            //戻る操作で前の状態と同じ様に戻るようにスタックを操作
            if (!menu.Equals(pre))
            {
                ScreenState preScreenStase;
                if (stateDictionary.TryGetValue(pre, out preScreenStase))
                {
                    //現在の状態が前に進むだけの処理の場合は、スタックPOPして戻る処理を外す
                    if (preScreenStase.tag == ScreenStateTag.OnlyForward)
                    {
                        panelStateStack.Pop();
                    }
                }
                panelStateStack.Push(menu);
            }
        }

        EnterMenu(lastMenu);
    }

    //単一パネル処理
    public void OpenPanel(GameObject panel)
    {
        if (enableDebug)
            Debug.Log("Open panel: " + panel.name, panel);

        EnablePanel(panel, true);
    }

    public void ClosePanel(GameObject panel)
    {
        if (enableDebug)
            Debug.Log("Close panel: " + panel.name, panel);

        EnablePanel(panel, false);
    }

    /// <summary>
    /// Records the open flag before touching the GameObject, because GetOpenList and IsPanelOpened
    /// read only that flag. The panel must be one of the registered panels, or the indexer throws
    /// KeyNotFoundException.
    /// </summary>
    private void EnablePanel(GameObject panel, bool enable)
    {

        panelStateDictionary[panel].opened = enable;

        if (enable)
        {
            panel.SetActive(true);
            // In Unity UI, later siblings draw on top, so a newly opened panel appears above the
            // others.
            panel.transform.SetAsLastSibling();
            Animator animator = panel.GetComponent<Animator>();
            if (animator != null && animator.enabled)
            {

                // A zero-length update evaluates the freshly activated Animator before the Open
                // parameter is set on it.
                animator.Update(0);
                animator.SetBool("Open", true);
            }
        }
        else
        {
            if (panel != null)
            {
                panel.SetActive(false);
            }
        }
    }

    private System.Collections.IEnumerator DisablePanel(GameObject panel)
    {
        Animator animator = panel.GetComponent<Animator>();

        Timer timer = new Timer(maxWaitTime, false);
        bool closedStateReached = false;
        while (!closedStateReached)
        {
            timer.Update();
            if (IsPanelOpened(panel))
            {
                if (enableDebug)
                    Debug.Log("Cancel disable panel " + panel + ", panel opened.", panel);
                yield break;
            }

            if (timer.IsEnd)
            {
                //タイムアウト時は強制非表示にする
                panel.SetActive(false);
                yield break;
            }
            if (!animator.IsInTransition(0))
            {
                closedStateReached = animator.GetCurrentAnimatorStateInfo(0).IsTag("Closed");
            }
            yield return new WaitForEndOfFrame();
        }
        if (enableDebug)
            Debug.Log("DisablePanel " + panel, panel);

        panel.SetActive(false);
    }

    //単一パネルアクセサ
    public void OpenPanel(string panelName)
    {
        GameObject panel = GetPanel(panelName);

        if (panel == null)
        {
            Debug.LogError("Invalid panel name " + panelName);
            return;
        }

        OpenPanel(panel);
    }

    public void ClosePanel(string panelName)
    {
        GameObject panel = GetPanel(panelName);

        if (panel == null)
        {
            Debug.LogError("Invalid panel name " + panelName);
            return;
        }

        ClosePanel(panel);
    }

    /// <summary>
    /// Reports the flag written by EnablePanel, not whether the GameObject is active.
    /// </summary>
    public bool IsPanelOpened(GameObject panel)
    {
        return panelStateDictionary[panel].opened;
    }

    public void TogglePanel(string panelName)
    {
        GameObject panel = GetPanel(panelName);

        if (panel == null)
        {
            Debug.LogError("Invalid panel name " + panelName);
            return;
        }

        // Chooses the action by activeSelf, so a panel deactivated outside this class is reopened
        // here.
        if (panel.activeSelf)
        {
            ClosePanel(panel);
        }
        else
        {
            OpenPanel(panel);
        }
    }

    /// <summary>
    /// Returns null for an unknown name, and the name-based wrappers check for that null and log an
    /// error.
    /// </summary>
    public GameObject GetPanel(string name)
    {
        GameObject panel;
        panelNameDictionary.TryGetValue(name, out panel);
        return panel;
    }

    private void ResetMenuStateStack()
    {
        if (panelStateStack != null)
        {
            panelStateStack.Clear();
            panelStateStack.Push(panelStateStackRoot);
        }
    }

    public void EnterMenu(string menuName)
    {
        // When useExVersion is set, the call is handed to ScreenManagerEx and this class's own
        // stack is left unchanged.
        if (useExVersion)
        {
            ScreenManagerEx.Instance.PushState(menuName);
            return;
        }

        if (enableDebug)
            Debug.LogFormat("ChangeState {0}", menuName);

        if (!stateDictionary.ContainsKey(menuName))
        {
            Debug.LogWarningFormat("Invalid menu name {0}", menuName);
            return;
        }

        string pre = panelStateStack.Peek();
        //戻る操作で前の状態と同じ様に戻るようにスタックを操作
        if (!menuName.Equals(pre))
        {
            ScreenState preScreenStase;
            if (stateDictionary.TryGetValue(pre, out preScreenStase))
            {
                //現在の状態が前に進むだけの処理の場合は、スタックPOPして戻る処理を外す
                if (preScreenStase.tag == ScreenStateTag.OnlyForward)
                {
                    panelStateStack.Pop();
                }
            }
            panelStateStack.Push(menuName);
        }

        ChangeState(menuName);
    }

    public void ExitCurrentMenu()
    {
        if (useExVersion)
        {
            ScreenManagerEx.Instance.PopState();
            return;
        }

        // The root entry is never popped, so the stack always keeps at least one name.
        if (panelStateStack.Count <= 1)
        {
            // メニュースタックがない時は、処理しない
            return;
        }

        string pre = panelStateStack.Peek();
        panelStateStack.Pop();
        pre = panelStateStack.Peek();


        ChangeState(pre);
    }

    public string GetCurrentMenuName()
    {
        string menuName = string.Empty;

        // The stack is normally never empty after Awake, so an empty string is returned only if
        // that changes.
        if (panelStateStack.Count > 0)
        {
            menuName = panelStateStack.Peek();
        }
        return menuName;
    }

    /// <summary>
    /// 指定した状態が現在の有効範囲に存在するか
    /// </summary>
    public bool Contains(string menuName)
    {
        if (string.IsNullOrEmpty(menuName))
        {
            return false;
        }
        return panelStateStack.Contains(menuName);
    }

    //ステート切り替え
    public void ChangeState(string stateName)
    {
        if (enableDebug)
            Debug.LogFormat("ChangeState {0}", stateName);

        //ステートの取得
        ScreenState state = null;
        // An unknown name only logs a warning, and the current state and panels stay as they are.
        if (!stateDictionary.TryGetValue(stateName, out state))
        {
            Debug.LogWarningFormat("Invalid state name {0}", stateName);
            return;
        }

        // The old state's exit event fires before the new state's enter event, and both fire
        // before any panel changes.
        if (currentState != null)
        {
            //現在のステートの終了時処理
            currentState.OnExitState();
        }
        //ステートの切り替え
        currentState = state;
        //ステートの開始時処理
        currentState.OnEnterState();

        //現在開いているパネルの取得
        List<GameObject> current = GetOpenList();

        //開いているパネルで、次のステートで設定されていないパネルは閉じる
        foreach (var panel in current)
        {
            if (!state.panels.Contains(panel))
            {
                ClosePanel(panel);
            }
        }

        //ステートに設定されているパネルが閉じていたら、開く
        foreach (var panel in state.panels)
        {
            if (!current.Contains(panel))
            {
                OpenPanel(panel);
            }
            else
            {
                panel.transform.SetAsLastSibling();
            }
        }
    }

    /// <summary>
    /// Sorted by sibling index so the list runs from back to front in draw order, which ChangeState
    /// uses to decide which panels are already open.
    /// </summary>
    public List<GameObject> GetOpenList()
    {
        //開いているパネルを取得
        List<GameObject> list = new List<GameObject>();
        foreach (var pair in panelStateDictionary)
        {
            if (pair.Value.opened)
            {
                list.Add(pair.Key);
            }
        }

        list.Sort((lhs, rhs) =>
        {
            return lhs.transform.GetSiblingIndex().CompareTo(rhs.transform.GetSiblingIndex());
        });
        return list;
    }

    /// <summary>
    /// Adds handlers to a named state's events, and an unknown name only logs an error. Handlers
    /// stay attached until UnregisterStateEvent removes the same delegates.
    /// </summary>
    public void RegisterStateEvent(string name, Action enter, Action exit)
    {

        ScreenState screenState;
        if (!stateDictionary.TryGetValue(name, out screenState))
        {
            Debug.LogError("Unknown panel state " + name);
            return;
        }

        screenState.EnterState += enter;
        screenState.ExitState += exit;
    }

    public void UnregisterStateEvent(string name, Action enter, Action exit)
    {

        ScreenState screenState;
        if (!stateDictionary.TryGetValue(name, out screenState))
        {
            Debug.LogError("Unknown panel state " + name);
            return;
        }

        screenState.EnterState -= enter;
        screenState.ExitState -= exit;
    }

    /// <summary>
    /// Serializable so that states and their panel lists can be set up in the Inspector.
    /// </summary>
    [Serializable]
    public class ScreenState
    {
        //ステートの名前
        public string name;

        //前後操作特性
        public ScreenStateTag tag;

        //ステートに紐づけるパネルの配列
        public List<GameObject> panels;

        //状態開始時のイベント
        internal event Action EnterState;
        //状態終了時のイベント
        internal event Action ExitState;

        //状態開始時の処理
        public void OnEnterState()
        {
            // The null check skips the call when no handler is registered, since invoking a null
            // event throws.
            if (EnterState != null)
                EnterState();
        }
        //状態終了時の処理
        public void OnExitState()
        {
            if (ExitState != null)
                ExitState();
        }

    }

    /// <summary>
    /// OnlyForward states are popped from the back stack when another state is entered, so exiting
    /// never returns to them. BackSpace states stay on the stack.
    /// </summary>
    public enum ScreenStateTag
    {
        BackSpace,
        OnlyForward
    }

    //パネルの開閉状態の管理クラス
    public class PanelState
    {
        /// <summary>
        /// Set only by EnablePanel, and starts false for every panel because Awake deactivates them
        /// all.
        /// </summary>
        public bool opened;
    }

}
