/*
 * Runs the skin shop. After the UI package loads, Init wires the popups, fills a 16-item list
 * through onItemRender and subscribes to BackMenu. Each skin's ownership is kept both in ItemIndex
 * and in the PlayerPrefs keys itemIndexQQCMG plus index, where 0 is not owned and 1, 2 and 3 are
 * drawn as owned. The balance lives in DiamondNumQQCMG and the chosen skin in SkinItemClickQQCMG.
 * onItemClick reads a tapped item's visible badges to pick a controller page, and the unlock
 * handlers write the new state back to PlayerPrefs. Every render pass rebuilds each item from
 * PlayerPrefs and then re-marks the chosen skin.
 */
using FairyGUI;
using UnityEngine;

public class SkinUI_QQCMG : BaseSprite
{
	GComponent comDiamond;
	GTextField tex_diamondNumm;
	GComponent btn_returnHomeInSkin;
	GComponent skinTipUI;
	GComponent comNotEnoughTip;
	GComponent btn_closeNotEnoughTip;
	GComponent congratulateUnlock;
	GComponent btn_closeCongratulateUnlock;
	GComponent unLockSkinPanel;
	GComponent btn_closeunLockSkinPanel;
	GComponent panel_needLevel;
	GComponent btn_closepanel_needLevel;
	GComponent btn_unLock_unLockSkinPanel;
	GComponent com_finishLevel;
	GComponent btn_unLock_panel_needLevel;
	GTextField tex_Level;
	GTextField tex_skinNameCongratulateUnlock;
	GTextField tex_skinNameUnLockSkinPanel;
	GTextField Tex_nextlev;
	GTextField tex_diamondNum;
	GTextField tex_diamondNumInunLockSkinPanel;
	GTextField tex_skinName;

	public GList list;
	/// <summary>
	/// Its page picks the popup: 0 none, 1 buy with diamonds, 2 not enough diamonds, 3 unlock
	/// success, 4 level requirement.
	/// </summary>
	Controller controller;
	/// <summary>
	/// Sets the list's item count, the length of ItemIndex and the range hideAllimgGou walks, so
	/// these three stay equal.
	/// </summary>
	public int listNumItems = 16;
	public int[] ItemIndex;
	int levelNeedNum;
	/// <summary>
	/// Index of the level-gated item tapped last; onItemClick sets it and the level unlock button
	/// reads it.
	/// </summary>
	int levelNeedNumIndex;
	public SkinUI_QQCMG()
	{
		createUIAsync("MainView_QQCMG", "SkinUI", uiComplete, false, "Sprite", true);

	}

	private void uiComplete(object _data)
	{

		Init();
		EventManager.GetInstance.AddEventListener("BackMenu", BackMenu);
	}

	void btnhomeOnClick()
	{
		SoundManager_QQCMG.PlayBtn();
		GameObject.FindObjectOfType<UIManager_QQCMG>().showMainUI(null);
	}
	/// <summary>
	/// Same teardown as the revive view: unsubscribe, dispose, then load the main scene 0.15
	/// seconds later.
	/// </summary>
	private void BackMenu(object _data)
	{
		EventManager.GetInstance.RemoveEventListener("BackMenu", BackMenu);
        dispose();
        ADManager.Dispose();
        AndroidManager.FinishLevel("qqcmg", "");
        doOnce(0.15f, loadMenu);
    }
    void loadMenu(object param)
    {
		ADManager.Instance.CloseAd("banner");
        UnityEngine.SceneManagement.SceneManager.LoadScene("Game/MainScene/AllGaneMainScene");
		ADManager.Instance.OpenAd("game_out");
    }


	void Init()
	{
		//综合起来就是初始化数组为0
		InitData4HasOrNot(listNumItems);

		mainView.GetChild("btn_returnHomeInSkin").onClick.Add(btnhomeOnClick);

		comDiamond = mainView.GetChild("comDiamond").asCom;
		tex_diamondNumm = comDiamond.GetChild("tex_diamondNum").asTextField;
		showDiamondTex();

		comNotEnoughTip = mainView.GetChild("NotEnoughTip").asCom.GetChild("comNotEnoughTip").asCom;//没有足够钻石
		btn_closeNotEnoughTip = comNotEnoughTip.GetChild("btn_close").asCom;

		congratulateUnlock = mainView.GetChild("congratulateUnlock").asCom.GetChild("GetSkinInSkin").asCom;//解锁皮肤成功
		tex_skinNameCongratulateUnlock = congratulateUnlock.GetChild("tex_skinName").asTextField;
		btn_closeCongratulateUnlock = congratulateUnlock.GetChild("btn_close").asCom;


		unLockSkinPanel = mainView.GetChild("unLockSkinPanel").asCom.GetChild("UnLockSkin").asCom;//解锁页面
		tex_skinNameUnLockSkinPanel = unLockSkinPanel.GetChild("tex_skinName").asTextField;
		btn_closeunLockSkinPanel = unLockSkinPanel.GetChild("btn_close").asCom;
		btn_unLock_unLockSkinPanel = unLockSkinPanel.GetChild("btn_unLock").asCom;
		tex_diamondNumInunLockSkinPanel = unLockSkinPanel.GetChild("comDiamond").asCom.GetChild("tex_diamondNum").asTextField;

		panel_needLevel = mainView.GetChild("panel_needLevel").asCom.GetChild("com_needLevel").asCom;//需通关关卡
		btn_unLock_panel_needLevel = panel_needLevel.GetChild("btn_unLock").asCom;
		btn_unLock_panel_needLevel.onClick.Add(btn_unLock_panel_needLevelOnClick);

		tex_Level = panel_needLevel.GetChild("tex_Level").asTextField;
		btn_closepanel_needLevel = panel_needLevel.GetChild("btn_close").asCom;


		btn_closeNotEnoughTip.onClick.Add(btn_closeOnClick);
		btn_closeCongratulateUnlock.onClick.Add(btn_closeOnClick);
		btn_closeunLockSkinPanel.onClick.Add(btn_closeOnClick);
		btn_closepanel_needLevel.onClick.Add(btn_closeOnClick);
		// Page 0 hides every popup, and each close button returns here.
		controller = mainView.GetController("c1");
		controller.selectedIndex = 0;

		list = mainView.GetChild("list").asCom.GetChild("list") as GList;
		list.onClickItem.Add(onItemClick);
		list.itemRenderer = onItemRender;
		// Setting numItems builds the items and runs onItemRender for each one, so ItemIndex must
		// already exist at this point.
		list.numItems = listNumItems;

		Debug.Log("Screen.height" + Screen.height);
		Debug.Log("Screen.height" + Screen.width);
		// Scales the list to the UI width against a 640 baseline; a 720-wide root gives 1.125.
		mainView.GetChild("list").asCom.SetScale(GRoot.inst.width / 640f, GRoot.inst.width / 640f);
		mainView.GetChild("list").asCom.Center();

		Debug.Log("Screen.height / Screen.width " + (Screen.height / Screen.width));
		// This is integer division: 1920/1080 gives 1, so a 16:9 screen shifts the list 15 to the
		// right, while 2340/1080 gives 2 and leaves it in place.
		if (Screen.height / Screen.width < 2)
		{
			mainView.GetChild("list").asCom.position = new Vector3(mainView.GetChild("list").asCom.position.x + 15, mainView.GetChild("list").asCom.position.y);

		}
	}

	// ------------初始化为全0------------------------------
	void InitData4HasOrNot(int length)
	{
		ItemIndex = new int[length];
		for (int i = 0; i < length; i++)
		{
			ItemIndex[i] = 0;
		}
	}

	/// <summary>
	/// Unlocks the level-gated skin remembered in levelNeedNumIndex, reading the required level
	/// back from the item's own text. With curLevel 120, index 14 (needs 100) is saved as 1, while
	/// index 15 (needs 200) sends the player to the main UI. The selection is not changed and the
	/// list is not redrawn.
	/// </summary>
	void btn_unLock_panel_needLevelOnClick()
	{
		com_finishLevel = list.GetChildAt(levelNeedNumIndex).asCom.GetChild("com_finishLevel").asCom;
		GTextField tex_finishLevel = com_finishLevel.GetChild("tex_level").asTextField;
		//当前关卡大于等于解锁关卡则解锁成功
		SoundManager_QQCMG.PlayBtn();
		if (GameManager_QQCMG.curLevel >= int.Parse(tex_finishLevel.text))
		{
			controller.selectedIndex = 3;

			CreateResultEff();

			tex_skinNameCongratulateUnlock.text = list.GetChildAt(levelNeedNumIndex).asCom.GetChild("tex_skinName").text;
			ItemIndex[levelNeedNumIndex] = 1;
			((GLoader)congratulateUnlock.GetChild("img")).url = (((GLoader)list.GetChildAt(levelNeedNumIndex).asCom.GetChild("img")).url);
			PlayerPrefs.SetInt("itemIndexQQCMG" + levelNeedNumIndex, 1);
			hasIt(list.GetChildAt(levelNeedNumIndex).asCom);

		}
		else
		{

			GameObject.FindObjectOfType<UIManager_QQCMG>().showMainUI(null);

		}
	}
	public void showDiamondTex()
	{
		// The balance reads as 0 when it has never been saved.
		Debug.Log("showDiamondTex" + PlayerPrefs.GetInt("DiamondNumQQCMG", 0));
		tex_diamondNumm.text = PlayerPrefs.GetInt("DiamondNumQQCMG", 0).ToString();

	}
	void onItemClick(EventContext context)
	{
		GameManager.isChoosed = true;
		// Recovers the item index from the tb_N name that onItemRender gave it; a name outside the
		// cases leaves 0.
		int index = 0;
		EventContext eventContext = context;
		GComponent gcom = (GComponent)eventContext.data;
		Debug.Log("gcom" + gcom.name);
		switch (gcom.name)
		{
			case "tb_0":
				index = 0;
				break;
			case "tb_1":
				index = 1;
				break;
			case "tb_2":
				index = 2;
				break;
			case "tb_3":
				index = 3;
				break;
			case "tb_4":
				index = 4;
				break;
			case "tb_5":
				index = 5;
				break;
			case "tb_6":
				index = 6;
				break;
			case "tb_7":
				index = 7;
				break;
			case "tb_8":
				index = 8;
				break;
			case "tb_9":
				index = 9;
				break;
			case "tb_10":
				index = 10;
				break;
			case "tb_11":
				index = 11;
				break;
			case "tb_12":
				index = 12;
				break;
			case "tb_13":
				index = 13;
				break;
			case "tb_14":
				index = 14;
				break;
			case "tb_15":
				index = 15;
				break;
			case "tb_16":
				index = 16;
				break;
			case "tb_17":
				index = 17;
				break;
		}
		((GComponent)list.GetChildAt(index)).visible = true;
		// Both values come from stored data: the saved balance and the price label that
		// onItemRender wrote.
		int diamondNum = PlayerPrefs.GetInt("DiamondNumQQCMG", 0);
		int tex_diamondNum = int.Parse(list.GetChildAt(index).asCom.GetChild("tex_diamondNum").text);
		// An owned or in-use item becomes the chosen skin: it is saved, copied to itemClick and
		// given the single check mark.
		if (((GImage)list.GetChildAt(index).asCom.GetChild("img_hasIt")).visible || ((GImage)list.GetChildAt(index).asCom.GetChild("img_using")).visible)
		{
			PlayerPrefs.SetInt("SkinItemClickQQCMG", index);

			GameManager_QQCMG.itemClick = PlayerPrefs.GetInt("SkinItemClickQQCMG", index);
			Debug.Log("111111111GameManager.itemClick" + GameManager.itemClick);
			hideAllimgGou();
			((GImage)list.GetChildAt(index).asCom.GetChild("img_gou")).visible = true;
		}


		// A level-gated item opens page 4 and remembers its index and required level for the
		// unlock button.
		if (((GComponent)list.GetChildAt(index).asCom.GetChild("com_finishLevel")).visible)
		{
			controller.selectedIndex = 4;
			tex_Level.text = ((GComponent)list.GetChildAt(index).asCom.GetChild("com_finishLevel")).GetChild("tex_level").text;
			levelNeedNumIndex = index;
			levelNeedNum = int.Parse(tex_Level.text);
		}

		// An affordable, unowned, ungated item opens page 1; with 350 diamonds, the item at index
		// 4, priced 300, lands here.
		if (tex_diamondNum <= diamondNum && (!((GImage)list.GetChildAt(index).asCom.GetChild("img_hasIt")).visible) && !(((GComponent)list.GetChildAt(index).asCom.GetChild("com_finishLevel")).visible))
		{
			// The chosen item has img_hasIt hidden, so this check keeps it from opening the
			// purchase page.
			if (((GImage)list.GetChildAt(index).asCom.GetChild("img_using")).visible)
			{
				return;
			}
			controller.selectedIndex = 1;


			tex_skinNameUnLockSkinPanel.text = list.GetChildAt(index).asCom.GetChild("tex_skinName").asTextField.text;
			tex_diamondNumInunLockSkinPanel.text = list.GetChildAt(index).asCom.GetChild("tex_diamondNum").asTextField.text;
			((GLoader)unLockSkinPanel.GetChild("img")).url = ((GLoader)list.GetChildAt(index).asCom.GetChild("img")).url;

			// Clear drops the handler bound for an earlier item, so one press charges only the
			// item now shown; the closure keeps this index and price.
			btn_unLock_unLockSkinPanel.onClick.Clear();

			btn_unLock_unLockSkinPanel.onClick.Add(
				delegate ()
				{
					btn_unLockOnClick(index, tex_diamondNum);
				});
			
		}

		// An unaffordable, unowned item opens page 2; index 5 at 400 with 350 diamonds lands here.
		if (tex_diamondNum > diamondNum && ItemIndex[index] == 0 && !(((GComponent)list.GetChildAt(index).asCom.GetChild("com_finishLevel")).visible))
		{
			controller.selectedIndex = 2;



		}
		Debug.Log("GameManager.itemClickeeeee" + GameManager_QQCMG.itemClick);

	}

	/// <summary>
	/// Buys the skin: subtracts the price from the saved balance (350 - 300 leaves 50), saves the
	/// skin as owned, stores the next price and makes it the chosen skin. show() then redraws the
	/// list so showChoosed marks it.
	/// </summary>
	public void btn_unLockOnClick(int index, int tex_diamondNum)
	{
		SoundManager_QQCMG.PlayBtn();
		controller.selectedIndex = 3;

		CreateResultEff();
		tex_skinNameCongratulateUnlock.text = list.GetChildAt(index).asCom.GetChild("tex_skinName").text;
		((GLoader)congratulateUnlock.GetChild("img")).url = ((GLoader)list.GetChildAt(index).asCom.GetChild("img")).url;
		int surplusDiamond = PlayerPrefs.GetInt("DiamondNumQQCMG") - tex_diamondNum;
		PlayerPrefs.SetInt("DiamondNumQQCMG", surplusDiamond);
		showDiamondTex();
		ItemIndex[index] = 1;
		PlayerPrefs.SetInt("itemIndexQQCMG" + index, 1);
		//当皮肤解锁之后，把下一个皮肤所需要钻石存进去
		savenextSkinDiamond(index);

		hasIt(list.GetChildAt(index).asCom);

		PlayerPrefs.SetInt("SkinItemClickQQCMG", index);
		GameManager_QQCMG.itemClick = PlayerPrefs.GetInt("SkinItemClickQQCMG", index);
		show();

	}

	/// <summary>
	/// Stored skin states: 0 not owned, 1 owned, 2 and 3 as set here. An owned skin becomes 3, any
	/// other becomes 2. onItemRender draws states 2 and 3 as owned.
	/// </summary>
	public void UnLockTempOnClick(int index, int tex_diamondNum)
	{
		// Selects the skin without charging diamonds or redrawing the list; its marks change on
		// the next render.
		tex_skinNameCongratulateUnlock.text = list.GetChildAt(index).asCom.GetChild("tex_skinName").text;
		((GLoader)congratulateUnlock.GetChild("img")).url = ((GLoader)list.GetChildAt(index).asCom.GetChild("img")).url;
		//这是临时解锁
		Debug.Log("ItemIndexItemIndex" + ItemIndex[index]);
		if (ItemIndex[index] == 1)
		{
			ItemIndex[index] = 3;
			PlayerPrefs.SetInt("itemIndexQQCMG" + index, 3);
		}
		else
		{
			ItemIndex[index] = 2;
			PlayerPrefs.SetInt("itemIndexQQCMG" + index, 2);
		}

		PlayerPrefs.SetInt("SkinItemClickQQCMG", index);
		GameManager_QQCMG.itemClick = PlayerPrefs.GetInt("SkinItemClickQQCMG", index);
		Debug.Log("GameManager.itemClick" + GameManager_QQCMG.itemClick);

	}
	/// <summary>
	/// Charges the price and selects the skin. ItemIndex gets 1 while PlayerPrefs stores 2, and the
	/// next render reloads 2, which still draws as owned.
	/// </summary>
	public void UnLockTempOnClick1(int index, int tex_diamondNum)
	{
		tex_skinNameCongratulateUnlock.text = list.GetChildAt(index).asCom.GetChild("tex_skinName").text;
		((GLoader)congratulateUnlock.GetChild("img")).url = ((GLoader)list.GetChildAt(index).asCom.GetChild("img")).url;
		int surplusDiamond = PlayerPrefs.GetInt("DiamondNumQQCMG") - tex_diamondNum;
		PlayerPrefs.SetInt("DiamondNumQQCMG", surplusDiamond);
		showDiamondTex();
		ItemIndex[index] = 1;
		PlayerPrefs.SetInt("itemIndexQQCMG" + index, 2);

		PlayerPrefs.SetInt("SkinItemClickQQCMG", index);
		GameManager_QQCMG.itemClick = PlayerPrefs.GetInt("SkinItemClickQQCMG", index);
		Debug.Log("GameManager.itemClick" + GameManager_QQCMG.itemClick);

	}

	/// <summary>
	/// Stores the following item's price under nextSkinDiamond; unlocking index 4 stores index 5's
	/// label, 400 when that item is priced. The last skin stores nothing.
	/// </summary>
	void savenextSkinDiamond(int index)
	{
		if (index < GameManager.skinTotalNum - 1)
		{
			int nextSkinDiamond = int.Parse(list.GetChildAt(index + 1).asCom.GetChild("tex_diamondNum").text);
			PlayerPrefs.SetInt("nextSkinDiamond", nextSkinDiamond);
			Debug.Log("nextSkinDiamond" + nextSkinDiamond);
		}

	}

	/// <summary>
	/// Spawns a copy of the result effect prefab and moves it to z = 0, keeping its x and y.
	/// </summary>
	void CreateResultEff()
	{
		GameObject ResultEff = GameObject.FindObjectOfType<PrefabManager_QQCMG>().ResultEff;
		ResultEff = GameObject.Instantiate(ResultEff);
		ResultEff.transform.position = new Vector3(ResultEff.transform.position.x, ResultEff.transform.position.y, 0);

	}

	/// <summary>
	/// Draws an unowned level-gated item: required level 100 for index 14 and 200 for index 15,
	/// purple background and level box shown, price and ownership marks hidden. It also overwrites
	/// the shared com_finishLevel field.
	/// </summary>
	void NeedFinishLevelItem(GObject child, int index)
	{

		com_finishLevel = child.asCom.GetChild("com_finishLevel").asCom;
		GTextField tex_finishLevel = com_finishLevel.GetChild("tex_level").asTextField;
		if (index == 14)
		{
			tex_finishLevel.text = (100).ToString();
		}

		if (index == 15)
		{
			tex_finishLevel.text = (200).ToString();
		}

		((GImage)child.asCom.GetChild("img_gou")).visible = false;
		((GImage)child.asCom.GetChild("img_hasIt")).visible = false;
		((GImage)child.asCom.GetChild("img_green")).visible = false;
		((GImage)child.asCom.GetChild("img_blue")).visible = false;
		((GImage)child.asCom.GetChild("img_purple")).visible = true;
		((GImage)child.asCom.GetChild("img_using")).visible = false;
		((GTextField)child.asCom.GetChild("tex_diamondNum")).visible = false;
		((GImage)child.asCom.GetChild("img_diamond")).visible = false;
		((GImage)child.asCom.GetChild("img_yellow")).visible = false;
		((GImage)child.asCom.GetChild("img_newSkin")).visible = false;
		((GComponent)child.asCom.GetChild("com_finishLevel")).visible = true;
	}

	public GList GetList()
	{
		return list;
	}

	void onItemRender(int indexs, GObject obj)
	{
		// The tb_N name set here is what onItemClick parses back, and it also picks the image item
		// in the package.
		string str = "tb_" + indexs;
		string str1 = "";
		obj.name = str;
		switch (str)
		{
			case "tb_0":
				str1 = "黄水晶";
				break;
			case "tb_1":
				str1 = "紫水晶";
				break;
			case "tb_2":
				str1 = "蓝水晶";
				break;
			case "tb_3":
				str1 = "绿水晶";
				break;
			case "tb_4":
				str1 = "红水晶";
				break;
			case "tb_5":
				str1 = "足球";
				break;
			case "tb_6":
				str1 = "篮球";
				break;
			case "tb_7":
				str1 = "网球";
				break;
			case "tb_8":
				str1 = "桌球";
				break;
			case "tb_9":
				str1 = "小鸡";
				break;
			case "tb_10":
				str1 = "土星";
				break;
			case "tb_11":
				str1 = "木星";
				break;
			case "tb_12":
				str1 = "绵羊";
				break;
			case "tb_13":
				str1 = "梅花鹿";
				break;
			case "tb_14":
				str1 = "水星";
				break;
			case "tb_15":
				str1 = "熊猫";
				break;

		}
		((GLoader)obj.asCom.GetChild("img")).url = (UIPackage.GetItemURL("MainView_QQCMG", str));

		GObject child = list.GetChildAt(indexs);
		// The first intCrystalBallTotal items are always owned, and they are saved as 1 on every
		// render.
		if (indexs < GameManager_QQCMG.intCrystalBallTotal)
		{
			hasIt(child);
			ItemIndex[0] = 1;
			PlayerPrefs.SetInt("itemIndexQQCMG" + indexs, 1);
		}


		child.asCom.GetChild("tex_skinName").asTextField.text = str1;
		if (indexs >= GameManager_QQCMG.intCrystalBallTotal)
		{
			// The price is index * 100 - 100, so index 5 costs 400; the always-owned items keep
			// their designed label.
			child.asCom.GetChild("tex_diamondNum").text = (indexs * 100 - 100).ToString();
		}

		// A missing key reads as 0, so an item that was never saved falls to the not-owned branch
		// below.
		ItemIndex[indexs] = PlayerPrefs.GetInt("itemIndexQQCMG" + indexs);
		if (ItemIndex[indexs] == 1 || ItemIndex[indexs] == 2 || ItemIndex[indexs] == 3)
		{
			hasIt(child);
		}

		if (ItemIndex[indexs] == 0)
		{
			// Unowned items 14 and 15 are gated by level instead of by price.
			if (indexs == 14 || indexs == 15)
			{
				NeedFinishLevelItem(child, indexs);
			}
			else
			{
				notHasIt(child);
			}
		}



		// Re-marks the saved choice after this item's reset, because hasIt and notHasIt hide
		// img_using and img_gou.
		hideAllimgGou();
		showChoosed();
	}
	public void hideAllimgGou()
	{
		// Walks listNumItems children, so the list must already hold that many.
		for (int i = 0; i < listNumItems; i++)
		{
			((GImage)list.GetChildAt(i).asCom.GetChild("img_gou")).visible = false;
		}
	}
	public void showChoosed()
	{
		// The default of 0 selects the first skin when none was saved; this call also refreshes
		// itemClick from storage.
		GameManager_QQCMG.itemClick = PlayerPrefs.GetInt("SkinItemClickQQCMG", 0);
		((GImage)list.GetChildAt(GameManager_QQCMG.itemClick).asCom.GetChild("img_gou")).visible = true;
		((GImage)list.GetChildAt(GameManager_QQCMG.itemClick).asCom.GetChild("img_using")).visible = true;
		((GImage)list.GetChildAt(GameManager_QQCMG.itemClick).asCom.GetChild("img_hasIt")).visible = false;
		((GImage)list.GetChildAt(GameManager_QQCMG.itemClick).asCom.GetChild("img_green")).visible = true;
		((GImage)list.GetChildAt(GameManager_QQCMG.itemClick).asCom.GetChild("img_blue")).visible = false;
		((GImage)list.GetChildAt(GameManager_QQCMG.itemClick).asCom.GetChild("img_purple")).visible = false;
		((GTextField)list.GetChildAt(GameManager_QQCMG.itemClick).asCom.GetChild("tex_diamondNum")).visible = false;
		((GImage)list.GetChildAt(GameManager_QQCMG.itemClick).asCom.GetChild("img_diamond")).visible = false;
		((GImage)list.GetChildAt(GameManager_QQCMG.itemClick).asCom.GetChild("img_yellow")).visible = false;
		((GImage)list.GetChildAt(GameManager_QQCMG.itemClick).asCom.GetChild("img_newSkin")).visible = false;
		Debug.Log("GameManager_QQCMG.itemClick111111111" + GameManager_QQCMG.itemClick);
	}

	/// <summary>
	/// Owned but not selected: yellow background with the owned badge, and the price and level box
	/// hidden.
	/// </summary>
	public void hasIt(GObject child)
	{
		((GImage)child.asCom.GetChild("img_gou")).visible = false;
		((GImage)child.asCom.GetChild("img_hasIt")).visible = true;
		((GImage)child.asCom.GetChild("img_green")).visible = false;
		((GImage)child.asCom.GetChild("img_blue")).visible = false;
		((GImage)child.asCom.GetChild("img_purple")).visible = false;
		((GImage)child.asCom.GetChild("img_using")).visible = false;
		((GTextField)child.asCom.GetChild("tex_diamondNum")).visible = false;
		((GImage)child.asCom.GetChild("img_diamond")).visible = false;
		((GImage)child.asCom.GetChild("img_yellow")).visible = true;
		((GImage)child.asCom.GetChild("img_newSkin")).visible = false;
		((GComponent)child.asCom.GetChild("com_finishLevel")).visible = false;


	}

	/// <summary>
	/// For sale: the price and diamond icon are shown over the yellow background, and every badge
	/// is hidden.
	/// </summary>
	public void notHasIt(GObject child)
	{
		((GImage)child.asCom.GetChild("img_gou")).visible = false;
		((GImage)child.asCom.GetChild("img_hasIt")).visible = false;
		((GImage)child.asCom.GetChild("img_green")).visible = false;
		((GImage)child.asCom.GetChild("img_blue")).visible = false;
		((GImage)child.asCom.GetChild("img_purple")).visible = false;
		((GImage)child.asCom.GetChild("img_using")).visible = false;
		((GTextField)child.asCom.GetChild("tex_diamondNum")).visible = true;
		((GImage)child.asCom.GetChild("img_diamond")).visible = true;
		((GImage)child.asCom.GetChild("img_yellow")).visible = true;
		((GImage)child.asCom.GetChild("img_newSkin")).visible = false;
		((GComponent)child.asCom.GetChild("com_finishLevel")).visible = false;
	}

	void btn_homeOnClick()
	{
		SoundManager_QQCMG.PlayBtn();

		Debug.Log("GameManager.itemClick" + GameManager_QQCMG.itemClick);
	}
	public void show()
	{
		// Resetting numItems re-runs onItemRender for every item, rebuilding all badges from
		// PlayerPrefs.
		list.itemRenderer = onItemRender;
		list.numItems = listNumItems;
	}

	void btn_closeOnClick()
	{
		SoundManager_QQCMG.PlayBtn();
		// All four popups' close buttons share this handler.
		controller.selectedIndex = 0;

	}
}
