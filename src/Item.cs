/*
 * Drives one skin slot in the skin picker. On each enable it reads the owned, new and in-use flags
 * from saved preferences and shows or hides its child markers. A click records the slot as the
 * selected skin through SkinManager_HitBall, which hides the previous slot's select marker. It
 * then swaps the use button in, or asks for the skin ad if the skin is not owned.
 */
using UnityEngine;
using UnityEngine.UI;
public class Item : MonoBehaviour
{
	private bool isHave;//是否已拥有换肤
	private bool isSelected;//是否被选择
	private bool isNew;//是否是新皮肤
	private bool isUseing;//是否在使用

	private GameObject m_mark;//是否当前正在使用的标记
	private GameObject m_newTip;//是否是新皮肤的标记
	private GameObject m_select;//选中的标记,当选中时显示
	private GameObject m_mask;//遮罩层，当未拥有时显示
	private Button m_btn;//按钮用来点击选中
	private int skinIndex;

	private int curUseSkinIndex;
	void OnEnable()
	{
		init();
	}
	/// <summary>
	/// 初始化，获取所有状态数据判断是否是新的皮肤等
	/// </summary>
	void init()
	{
		getItemChild();
		//根据名字获取编号，对应游戏场景中的换肤在item里的排序
		skinIndex = int.Parse(name.Substring(4));
		string strIsHave = "ItemIsHave" + skinIndex;
		isHave = SkinManager_HitBall.GetBool(strIsHave);
		// Markers are updated only for owned skins; an unowned slot leaves every child as it
		// already is.
		if (isHave)
		{
			m_mask.SetActive(false);
			string strIsNew = "ItemIsNew" + skinIndex;
			isNew = SkinManager_HitBall.GetBool(strIsNew);
			if (isNew)
				m_newTip.SetActive(true);
			else
				m_newTip.SetActive(false);
			curUseSkinIndex = PlayerPrefs.GetInt("CurUseSkinIndex", 0);
			if(curUseSkinIndex==skinIndex)
			{
				m_mark.SetActive(true);
				m_select.SetActive(true);
				// The in-use slot also becomes the selected one, so a later press of the use
				// button applies this index.
				PlayerPrefs.SetInt("CurSelectSkinIndex", skinIndex);
			}
			else
			{
				m_select.SetActive(false);
				m_mark.SetActive(false);
			}	
		}
	}
	void getItemChild()
	{
		m_mark = transform.Find("mark").gameObject;
		m_newTip = transform.Find("tip").gameObject;
		m_select = transform.Find("select").gameObject;
		m_mask = transform.Find("mask").gameObject;
		m_btn = GetComponent<Button>();
		m_btn.onClick.RemoveListener(onBtnClick);
		m_btn.onClick.AddListener(onBtnClick);
	}
	/// <summary>
	/// 点击皮肤按钮
	/// </summary>
	void onBtnClick()
	{
		//同一时间只能有一个换肤处于被选中的状态
		//再选中时将原先的选中状态取消掉
		SkinManager_HitBall.Instance.setItemSelect(skinIndex);
		//并显示当前被选中的换肤选中标记
		m_select.SetActive(true);
		//根据换肤是否拥有来更新显示使用或视频按钮
		string strIsHave = "ItemIsHave" + skinIndex;
		isHave = SkinManager_HitBall.GetBool(strIsHave);
		if (isHave)
		{	//如果已拥有显示使用按钮
			SkinManager_HitBall.Instance.btnUse.SetActive(true);
			SkinManager_HitBall.Instance.btnVideo.SetActive(false);
		}
		else
		{	//未拥有显示视频按钮，获得看视频之后可获得
			SkinManager_HitBall.Instance.btnUse.SetActive(false);
			ADManager.Instance.IsAdReady("skin");//广告接入
		}
	}

	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{

	}
}
