/*
 * Runs the extra-balls offer panel. Enabling it pauses the cannon and shows the skin in use. Each
 * way out (video reward, failed video or skip) sets the cannon running again and hides the panel,
 * and only the reward path adds 10 balls.
 */
using UnityEngine;
using UnityEngine.UI;
public class PropManager : MonoBehaviour
{
	private static PropManager _instance;
	public static PropManager Instance
	{
		get
		{
			if (_instance == null)
				_instance = FindObjectOfType<PropManager>();
			return _instance;
		}
	}

	public Image star;
	public Image skin;
	public Button videoBtn;//视频加球按钮
	public Button skipBtn;
	public CannonController player;
	/// <summary>
	/// Indexed by the saved in-use skin, so it needs an entry for every skin index that can be
	/// saved.
	/// </summary>
	public Sprite[] skinSprites;
	void Awake()
	{
		_instance = this;
	}
	// Use this for initialization
	void Start()
	{
		videoBtn.onClick.AddListener(videoBtnClick);
		skipBtn.onClick.AddListener(skipBtnClick);
	}
	void OnEnable()
	{
		player.start = false;
		setDefaultSkinShow();
	}
	/// <summary>
	/// 设置使用的当前皮肤
	/// </summary>
	void setDefaultSkinShow()
	{
		int skinIndex = PlayerPrefs.GetInt("CurUseSkinIndex", 0);
		skin.sprite = skinSprites[skinIndex];
	}
	// Update is called once per frame
	void Update()
	{
	}
	/// <summary>
	/// 视频按钮点击
	/// </summary>
	public void videoBtnClick()
	{
		// Music is paused here and resumed in videoReward or videoFail.
		BGMusic.PauseMusic();
		ADManager.Instance.OpenAd("dj_mfzs");//广告接入
	}
	/// <summary>
	/// 看视频奖励10个小球
	/// </summary>
	public void videoReward()
	{
		BGMusic.ResumeMusic();
		player.AddBalls(10);
		player.start = true;
		gameObject.SetActive(false);
	}
	public void videoFail()
	{
		BGMusic.ResumeMusic();
		player.start = true;
		gameObject.SetActive(false);
	}
	/// <summary>
	/// 跳过按钮点击时
	/// </summary>
	public void skipBtnClick()
	{
		player.start = true;
		gameObject.SetActive(false);
	}
}
