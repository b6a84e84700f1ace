/*
 * Runs the skin picker panel and owns the saved skin state. Ownership and new flags are kept in
 * PlayerPrefs as "true"/"false" strings under "ItemIsHave" and "ItemIsNew" plus the skin index,
 * beside the integers "CurSelectSkinIndex" and "CurUseSkinIndex". Item slots call setItemSelect
 * when clicked, and the use button copies the selected index into the in-use index. The video
 * button opens the skin ad, and its reward, rewardSkin, unlocks the selected skin. Slots are
 * reached with GameObject.Find on "item" plus the index, so they must be active in the scene.
 */
using UnityEngine;
using UnityEngine.UI;
public class SkinManager_HitBall:MonoBehaviour
{

	private static SkinManager_HitBall _instance;
	public static SkinManager_HitBall Instance
	{
		get
		{
			if (_instance == null)
				_instance = new SkinManager_HitBall();
			return _instance;
		}
	}

	public GameObject btnUse;//点击皮肤图标可使用按钮
	public GameObject btnVideo;//点击皮肤图标可看视频解锁按钮
	public ButtonCanvas btnCanvas;
	public Sprite[] skinSprites;//场景中所有皮肤的sprite
	private int curSelectSkinIndex;
    private bool isSetdDefaultSkin = false;
    void Awake()
	{
		_instance = this;
	}
	void OnEnable()
	{
		ADManager.Instance.IsAdReady("skin");
		initSkins();
    }
    // Use this for initialization
    void Start()
	{
		btnUse.GetComponent<Button>().onClick.AddListener(useBtnClick);
		btnVideo.GetComponent<Button>().onClick.AddListener(videoBtnClick);
    }
	/// <summary>
	/// 初始化换肤，给所有item或把皮肤赋予皮肤sprit
	/// </summary>
	void initSkins()
	{
		// Sprite i goes to the slot named "item" + i, so every index below the array length needs
		// an active slot of that name.
		int ccount = skinSprites.Length;//皮肤总数
		for (int i = 0; i < ccount; i++)
		{
			GameObject.Find("item" + i).transform.Find("skin").GetComponent<Image>().sprite = skinSprites[i];
		}
	}
	// Update is called once per frame
	void Update()
	{
	}
    /// <summary>
    /// 加载时设置默认皮肤，免费一个，看3个视频获得一个
    /// </summary>
    public void SetDefaultSkin()
    {
        // Runs only once per saved data: skin 0 is granted plainly, skin 1 is granted and marked
        // new, then the flag blocks later runs.
        isSetdDefaultSkin = SkinManager_HitBall.GetBool("IsSetdDefaultSkin");
        if (isSetdDefaultSkin == false)
        {
            //第一个为默认皮肤
            setSkin(0, false);
            //第二个皮肤为之前皮肤每3个视频可解锁一个
            setSkin(1, true);
            SkinManager_HitBall.SetBool("IsSetdDefaultSkin", true);
        }
    }
    /// <summary>
    /// 设置皮肤
    /// </summary>
    /// <param name="skinIndex"></param>
    /// <param name="isNew"></param>
    void setSkin(int skinIndex, bool isNew)
    {
        SkinManager_HitBall.SetBool("ItemIsHave" + skinIndex, true);
        SkinManager_HitBall.SetBool("ItemIsNew" + skinIndex, isNew);
    }
	/// <summary>
	/// 使用皮肤按钮点击
	/// </summary>
	void useBtnClick()
	{
		curSelectSkinIndex = PlayerPrefs.GetInt("CurSelectSkinIndex", 0);
		btnCanvas.setBallSkin(curSelectSkinIndex);//设置正在使用的游戏主界面皮肤
		// Applying a skin clears its new flag, which also drops it from NewSkinTip's count.
		SkinManager_HitBall.SetBool("ItemIsNew" + curSelectSkinIndex, false);//换肤不在像新皮肤提示
		PlayerPrefs.SetInt("CurUseSkinIndex", curSelectSkinIndex);//保存当前选中皮肤
		gameObject.SetActive(false);//关闭换肤界面
	}
	/// <summary>
	/// 返回首页按钮点击
	/// </summary>
	public void homeBtnClick()
	{
		gameObject.SetActive(false);//关闭换肤界面
	}
	/// <summary>
	/// 视频解锁皮肤按钮点击条
	/// </summary>
	void videoBtnClick()
	{
		ADManager.Instance.OpenAd("skin");//广告接入
		BGMusic.PauseMusic();
	}
	/// <summary>
	/// 展示视频后给与皮肤解锁
	/// </summary>
	public void rewardSkin()
	{
		curSelectSkinIndex = PlayerPrefs.GetInt("CurSelectSkinIndex", 0);
		SkinManager_HitBall.SetBool("ItemIsHave" + curSelectSkinIndex, true);//解锁皮肤
		btnVideo.SetActive(false);//关闭视频解锁按钮
		btnUse.SetActive(true);//打开使用按钮
		SkinManager_HitBall.SetBool("ItemIsNew" + curSelectSkinIndex, true);//设置新皮肤
		BGMusic.ResumeMusic();
		// Item.init reads flags only on enable, so the open slot's tip and mask are updated here
		// directly.
		GameObject item = GameObject.Find("item" + curSelectSkinIndex);
		item.transform.Find("tip").gameObject.SetActive(true);//item上的新皮肤标记打开
		item.transform.Find("mask").gameObject.SetActive(false);//item皮肤遮罩关闭
	}
	public void setItemSelect(int index)
	{
		int curSelectSkinIndex = PlayerPrefs.GetInt("CurSelectSkinIndex", 0);
		// Hides the old slot's marker before storing the new index; when nothing is saved yet,
		// slot 0 is assumed.
		GameObject.Find("item" + (curSelectSkinIndex)).transform.Find("select").gameObject.SetActive(false);
		PlayerPrefs.SetInt("CurSelectSkinIndex", index);
	}
	public void closeSkinPanel()
	{
		BGMusic.ResumeMusic();
		gameObject.SetActive(false);
	}
	public void setBtnVideo(bool bl)
	{
		btnVideo.SetActive(bl);
	}
	public static bool GetBool(string str)
	{
		// A missing key, or any stored text other than "true", reads as false.
		string result = PlayerPrefs.GetString(str, "false");
		if (result == "true")
			return true;
		return false;
	}
	public static void SetBool(string str, bool bl)
	{
		if (bl == true)
		{
			PlayerPrefs.SetString(str, "true");
		}
		else
		{
			PlayerPrefs.SetString(str, "false");
		}
	}
}
