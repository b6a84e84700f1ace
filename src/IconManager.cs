/*
 * Drives six uGUI icon buttons for icon cross-promotion, split into a bottom group (Icon01-04) and
 * a top group (Icon05-06). Awake keeps the first instance alive across scenes and destroys later
 * copies; Start finds the buttons, wires their clicks and calls OpenIcons. On Android, OpenIcons
 * reads the icon count from AndroidManager, fills the buttons once through initIconImage and shows
 * one or both groups depending on the count; on other platforms both groups stay hidden. Each
 * click reports the shown icon index to AndroidManager and swaps in a random index from the unused
 * pool.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class IconManager : MonoBehaviour {

    private static IconManager _instance;
    public static IconManager Instance {
        get {
            if (_instance == null) {
                _instance = new IconManager();
            }
            return IconManager._instance;
        }

    }
    private Button m_iconBtn01;
    private Button m_iconBtn02;
    private Button m_iconBtn03;
    private Button m_iconBtn04;
    private Button m_iconBtn05;
    private Button m_iconBtn06;
    private RectTransform m_topIconRoot;
    private RectTransform m_bottomIconRoot;
    /// <summary>
    /// Pool of icon indices not currently on any button; a click trades the index it shows for one
    /// of these.
    /// </summary>
    private List<int> m_iconIndexUnused;
    private int designIconCount = 6;

    private int iconCount ;
    /// <summary>
    /// The icon index each button currently shows; SetSprite overwrites these values, and the 0-5
    /// defaults apply only until it does.
    /// </summary>
    private int m_clickID01 = 0;
	private int m_clickID02 = 1;
	private int m_clickID03 = 2;
	private int m_clickID04 = 3;
	private int m_clickID05 = 4;
	private int m_clickID06 = 5;
    private bool isInit = false;

    /// <summary>
    /// Static so that it outlives scene loads and marks that a kept instance exists; Dispose resets
    /// it so a new instance can take over.
    /// </summary>
    private static bool isExist = false;
    private void Awake()
    {
        if (!isExist) { 
            DontDestroyOnLoad(this.gameObject);
            isExist = true;
            _instance = this;
        }
        else{
            Destroy(this.gameObject);
        }
    }
   
    public static void Dispose(){
        isExist = false;
        _instance = null;

    }
    void Start () {
        m_bottomIconRoot = transform.Find("bottomIcons").GetComponent<RectTransform>();
        m_topIconRoot = transform.Find("topIcons").GetComponent<RectTransform>();
        m_iconBtn01 = m_bottomIconRoot.Find("Icon01").GetComponent<Button>();
        m_iconBtn02 = m_bottomIconRoot.Find("Icon02").GetComponent<Button>();
        m_iconBtn03 = m_bottomIconRoot.Find("Icon03").GetComponent<Button>();
        m_iconBtn04 = m_bottomIconRoot.Find("Icon04").GetComponent<Button>();
        m_iconBtn05 = m_topIconRoot.Find("Icon05").GetComponent<Button>();
        m_iconBtn06 = m_topIconRoot.Find("Icon06").GetComponent<Button>();

        m_iconBtn01.onClick.AddListener(OnBtnClicked01);
        m_iconBtn02.onClick.AddListener(OnBtnClicked02);
        m_iconBtn03.onClick.AddListener(OnBtnClicked03);
        m_iconBtn04.onClick.AddListener(OnBtnClicked04);
        m_iconBtn05.onClick.AddListener(OnBtnClicked05);
        m_iconBtn06.onClick.AddListener(OnBtnClicked06);

        // The pool must exist before OpenIcons runs, because initIconImage adds to it.
        m_iconIndexUnused = new List<int>();
        Instance.OpenIcons();
    }

    private void initIconImage(){
        
        // Every index from 0 to iconCount-1 starts in the pool; the first 2, 4 or 6 indices are
        // then bound to buttons and taken out of it. With 2-3 icons only the top pair is filled,
        // with 4-5 the bottom four, and with 6 or more all six. For example, iconCount 5 puts
        // indices 0-3 on buttons 1-4 and leaves index 4 in the pool.
        for (int i = 0; i < iconCount; i++)
        {
            m_iconIndexUnused.Add(i);
        }
         if (iconCount >= 2 && iconCount < 4)
        {
            for (int i = 0; i < 2; i++)
            {
                // i + 5 maps index 0 to button 5 and index 1 to button 6, the top group that is
                // shown for 2-3 icons.
                SetSprite(i + 5, i);
                m_iconIndexUnused.Remove(i);
            }
        }else if(iconCount >= 4 && iconCount < 6){
            for (int i = 0; i < 4; i++)
            {
                SetSprite(i + 1, i);
                m_iconIndexUnused.Remove(i);
            }
        }else if (iconCount >= 6)
        {
            for (int i = 0; i < 6; i++)
            {
                SetSprite(i + 1, i);
                m_iconIndexUnused.Remove(i);
            }
        }
    }

    private void SetSprite(int btnID, int index)
    {
        // Records which icon index the button now shows, then hands the URL from AndroidManager
        // and the button's Image to SyncImage for loading.
        string imgURL = AndroidManager.GetIconURL(index);
        Debug.Log("图片地址：" + imgURL);
        Image image = null;
        switch (btnID)
        {
            case 1:
                image = m_iconBtn01.GetComponent<Image>();
                m_clickID01 = index;
                break;
            case 2:
                image = m_iconBtn02.GetComponent<Image>();
                m_clickID02 = index;
                break;
            case 3:
                image = m_iconBtn03.GetComponent<Image>();
                m_clickID03 = index;
                break;
            case 4:
                image = m_iconBtn04.GetComponent<Image>();
                m_clickID04 = index;
                break;
            case 5:
                image = m_iconBtn05.GetComponent<Image>();
                m_clickID05 = index;
                break;
            case 6:
                image = m_iconBtn06.GetComponent<Image>();
                m_clickID06 = index;
                break;

        }
        SyncImage.Instance.SetAsyncImage(imgURL, image);
    }


    private void ShowIcon(bool isShowTop, bool isShowBottom)
    {
        m_topIconRoot.gameObject.SetActive(isShowTop);
        m_bottomIconRoot.gameObject.SetActive(isShowBottom);
    }
    #region  点击回调
    /// <summary>
    /// 点击按钮回调
    /// </summary>

    private void OnBtnClicked01()
    {
        AndroidManager.OnIconClicked(m_clickID01);
        updateIconFromList(1, m_clickID01);
    }
    private void OnBtnClicked02()
    {
        AndroidManager.OnIconClicked(m_clickID02);
        updateIconFromList(2, m_clickID02);
    }
    private void OnBtnClicked03()
    {
        AndroidManager.OnIconClicked(m_clickID03);
        updateIconFromList(3, m_clickID03);
    }
    private void OnBtnClicked04()
    {
        AndroidManager.OnIconClicked(m_clickID04);
        updateIconFromList(4, m_clickID04);
    }
    private void OnBtnClicked05()
    {
        AndroidManager.OnIconClicked(m_clickID05);
        updateIconFromList(5, m_clickID05);
    }
    private void OnBtnClicked06()
    {
        AndroidManager.OnIconClicked(m_clickID06);
        updateIconFromList(6, m_clickID06);
    }

    #endregion

    /// <summary>
    /// 更新按钮icon
    /// </summary>
    /// <param name="btnIndex"></param>
    /// <param name="clickID"></param>
    private void updateIconFromList(int btnIndex, int clickID)
    {
        // Picks a random pool entry, removes it, puts the clicked index back into the pool and
        // shows the picked one. For example, with the pool at [4], clicking button 2 while it
        // shows 1 changes the pool to [1] and button 2 to 4. When the pool is empty the button
        // keeps its icon.
        if (m_iconIndexUnused.Count > 0)
        {
            int randomIndex = UnityEngine.Random.Range(0, m_iconIndexUnused.Count);
            int value = m_iconIndexUnused[randomIndex];

            m_iconIndexUnused.Remove(value);
            m_iconIndexUnused.Add(clickID);
            SetSprite(btnIndex, value);
        }
        else
        {
            UnityEngine.Debug.Log("未使用的Icon列表为空");
        }
    }

    #region 打开/关闭

    /// <summary>
    /// 打开Icon互推
    /// </summary>
    public void OpenIcons()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            // The count is read again on every call, but the buttons are filled only the first
            // time at least two icons exist; later calls change only which groups are shown.
            iconCount = AndroidManager.GetIconCount();
            if (!isInit && iconCount >= 2) {
                initIconImage();
                isInit = true;
            }
            Debug.Log("打开Icon互推");
            // Fewer than 2 icons hides everything; 2-3 shows the top pair, 4-5 the bottom four and
            // 6 or more both groups, matching the slots that initIconImage fills.
            if (iconCount < 2)
            {
                ShowIcon(false, false);
            }
            else if (iconCount >= 2 && iconCount < 4)
            {
                ShowIcon(true, false);
            }
            else if (iconCount >= 4 && iconCount < 6)
            {
                ShowIcon(false, true);
            }
            else if (iconCount >= 6)
            {
                ShowIcon(true, true);
            }
        } else {
            ShowIcon(false, false);
        }
    }
    /// <summary>
    /// 闭Icon互推
    /// </summary>
    public void CloseIcons()
    {
        if (Application.platform == RuntimePlatform.Android) {
            Debug.Log("关闭Icon互推");
            ShowIcon(false, false);
        }
        
    }
    #endregion




}
