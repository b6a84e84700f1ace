/*
 * Shows the skin picker, with one list row per skin. Each row carries its index and state as
 * "i&state" in its data, so a click knows what to do. On open, the states are loaded from storage
 * into SkinData and drawn. Clicking a locked skin opens PropUI in unlock mode, while clicking an
 * owned or trial skin makes it active and demotes the one that was active. Every state change goes
 * through SetSkinState, which redraws the row and saves the whole array; PropUI also reaches it
 * through the SetSkinState event while this screen is open.
 */
using FairyGUI;
using UnityEngine;

/// <summary>
/// 保存皮肤UI
/// </summary>
public class SaveSkinUI : BaseSprite
{
    /// <summary> 皮肤状态 (0:锁上 1:未使用  2:已购买  3:试玩  4:使用中) </summary>
    string[] SkinData;
    GList _list;
    public SaveSkinUI()
    {
        Debug.Log("SaveSkinUI");
        createUIAsync("Main", "SaveSkin", uiComplete, false, E_CreateSprite_Type.Sprite, true);
    }
    void uiComplete(System.Object _data)
    {
        EventManager.GetInstance.AddEventListener("BackMenu", BackMenu);
        GetSaveData();
        string[] All_Skin_state = SkinData;

        mainView.GetChild("n92").onTouchBegin.Add(SaveBallCloseSkin);

        for (int i = 0; i < All_Skin_state.Length; i++)
        {
            int j = 0;
            Debug.Log(All_Skin_state[i] + "长度：" + All_Skin_state.Length + "Index:" + i);
            // Trial states 3 and 4 reuse the SSkin pages of 1 and 2 (state minus 2) and differ
            // only by the 试玩 label, so state 4 selects page 2.
            if (All_Skin_state[i] == "3" || All_Skin_state[i] == "4")//3 试玩    4在使用
            {
                mainView.GetChild("list").asCom.GetChildAt(i).asCom.GetChild("n25").text = "试玩";
                j = 2;
            }
            mainView.GetChild("list").asCom.GetChildAt(i).asCom.GetController("SSkin").selectedIndex = int.Parse(All_Skin_state[i]) - j;
            mainView.GetChild("list").asCom.GetChildAt(i).asCom.GetChild("n5").text = SaveDataManager.Instance.SaveMoney[i];
            // Row data is the skin index and state, which goGame reads back.
            mainView.GetChild("list").asCom.GetChildAt(i).data = i + "&" + All_Skin_state[i];
            mainView.GetChild("list").asCom.GetChildAt(i).asCom.GetChild("n24").asCom.GetController("pf").selectedIndex = i;

            mainView.GetChild("list").asList.onClickItem.Add(goGame);
        }
        // Subscribed after the rows are drawn so that PropUI results update existing rows;
        // SaveBallCloseSkin removes it.
        EventManager.GetInstance.AddEventListener("SetSkinState", SetSkinState);
    }
    /// <summary>
    /// Points an item's icon loader at the Main/item resource and sets its pf controller to the
    /// item index, so each item shows its own skin.
    /// </summary>
    void RenderListItem(int index, GObject obj)
    {
        Debug.Log(index + "klkllkl");
        GButton item = (GButton)obj;

        item.SetPivot(0.5f, 0.5f);
        item.GetChild("icon").asLoader.url = UIPackage.GetItemURL("Main", "item");
        Debug.Log("555555" + item.GetChild("icon").name);
        item.GetChild("icon").asLoader.component.GetChild("n6").asCom.GetController("pf").selectedIndex = index;
    }

    void DoSpecialEffect()
    {
        // Icons grow toward the viewport centre. Beyond one item width from it the scale is 1;
        // otherwise it is 1 + (1 - dist/width) * 0.8, giving 1.8 at the centre and 1.4 at half a
        // width.
        var midX = _list.scrollPane.posX + _list.viewWidth / 2;
        var cnt = _list.numChildren;
        for (int i = 0; i < cnt; i++)
        {
            GObject child = _list.GetChildAt(i);
            GButton item = (GButton)child;
            Debug.Log("555555" + item.GetChild("icon").name);
            var dist = Mathf.Abs(midX - child.x - child.width / 2);
            if (dist > child.width)
            {
                item.GetChild("icon").SetScale(1, 1);
            }
            else
            {
                var ss = 1 + (1 - dist / child.width) * 0.8f;
                Debug.Log(child.asCom.name);
                item.GetChild("icon").SetScale(ss, ss);
            }
        }
    }
    void goGame(EventContext context)
    {
        // context.data is the clicked row, whose data splits into index and state. Indices 0 to 6,
        // the seven skins, all go to SaveSkin1; any other index is ignored.
        string[] S = ((GComponent)context.data).data.ToString().Split('&');
        Debug.Log(S[0]);
        switch (int.Parse(S[0]))
        {
            case 0:
                SaveSkin1(int.Parse(S[0]), int.Parse(S[1]));
                break;
            case 1:
                SaveSkin1(int.Parse(S[0]), int.Parse(S[1]));
                break;
            case 2:
                SaveSkin1(int.Parse(S[0]), int.Parse(S[1]));
                break;
            case 3:
                SaveSkin1(int.Parse(S[0]), int.Parse(S[1]));
                break;
            case 4:
                SaveSkin1(int.Parse(S[0]), int.Parse(S[1]));
                break;
            case 5:
                SaveSkin1(int.Parse(S[0]), int.Parse(S[1]));
                break;
            case 6:
                SaveSkin1(int.Parse(S[0]), int.Parse(S[1]));
                break;
            default:
                break;
        }
    }
    void SaveSkin1(int DaojuValue, int PfValue)
    {
        UnityEngine.Debug.Log("皮肤状态:" + PfValue);
        // State 0 (locked) opens the unlock popup, since PropUI mode 2 equals PfValue + 2.
        if (PfValue == 0)
        {
            new PropUI(DaojuValue, PfValue + 2);
        }
        else if (PfValue == 1 || PfValue == 3)
        {
            // States 1 and 3 make the skin active; states 2 and 4 are already active, and clicking
            // them does nothing.
            SaveDataManager.Instance.SkinIndex = DaojuValue;
            // The analytics event fires only for owned skins 0 to 5, not for trials or the default
            // skin.
            if (PfValue == 1)
            {
                UnityEngine.Debug.Log("皮肤" + DaojuValue);
                if (DaojuValue == 0)
                {
                    ADManager.Instance.TJCustomEvent("skin_xiaoji");
                }
                else if (DaojuValue == 1)
                {
                    ADManager.Instance.TJCustomEvent("skin_xiaolu");
                }
                else if (DaojuValue == 2)
                {
                    ADManager.Instance.TJCustomEvent("skin_xiongmao");
                }
                else if (DaojuValue == 3)
                {
                    ADManager.Instance.TJCustomEvent("skin_mianyang");
                }
                else if (DaojuValue == 4)
                {
                    ADManager.Instance.TJCustomEvent("skin_jiqiren");
                }
                else if (DaojuValue == 5)
                {
                    ADManager.Instance.TJCustomEvent("skin_tanke");
                }
            }
            // Owned skins become 2 (active) and trial skins become 4 (active trial).
            var control = DaojuValue + "&" + 2;
            if (PfValue == 3)
            {
                control = DaojuValue + "&" + 4;
            }
            // Any other active row is demoted on screen and in SkinData: 2 becomes 1 labelled 已拥有,
            // and 4 becomes 3 labelled 试玩, both on SSkin page 1.
            for (int i = 0; i < SkinData.Length; i++)
            {
                if (i != SaveDataManager.Instance.SkinIndex)
                {
                    if (int.Parse(SkinData[i]) == 2 || int.Parse(SkinData[i]) == 4)
                    {
                        mainView.GetChild("list").asCom.GetChildAt(i).asCom.GetController("SSkin").selectedIndex = 1;
                        if (int.Parse(SkinData[i]) == 2)
                        {
                            SkinData[i] = "" + 1;
                            mainView.GetChild("list").asCom.GetChildAt(i).data = i + "&" + 1;
                            mainView.GetChild("list").asCom.GetChildAt(i).asCom.GetChild("n25").text = "已拥有";
                        }
                        else
                        {
                            SkinData[i] = "" + 3;
                            mainView.GetChild("list").asCom.GetChildAt(i).data = i + "&" + 3;
                            mainView.GetChild("list").asCom.GetChildAt(i).asCom.GetChild("n25").text = "试玩";
                        }
                    }
                }
            }
            // SetSkinState then applies the new state and saves the array with the demotions
            // included; SetSaveModel follows.
            SetSkinState(control);
            EventManager.GetInstance.DispatchEvent("SetSaveModel", null);
        }
    }
    /// <summary>
    /// Takes "index&amp;state". For example, "3&amp;1" from an unlock in PropUI gives row 3 the
    /// label 已拥有, SSkin page 1 and data "3&amp;1", then saves the array.
    /// </summary>
    void SetSkinState(object data)
    {
        //更改状态
        var s = data.ToString().Split('&');
        var s1 = 0;
        if (s[1] == "3" || s[1] == "4")
        {
            mainView.GetChild("list").asCom.GetChildAt(int.Parse(s[0])).asCom.GetChild("n25").text = "试玩";
            s1 = 2;
        }
        else
        {
            mainView.GetChild("list").asCom.GetChildAt(int.Parse(s[0])).asCom.GetChild("n25").text = "已拥有";
        }
        mainView.GetChild("list").asCom.GetChildAt(int.Parse(s[0])).asCom.GetController("SSkin").selectedIndex = int.Parse(s[1]) - s1;
        mainView.GetChild("list").asCom.GetChildAt(int.Parse(s[0])).data = int.Parse(s[0]) + "&" + s[1];
        SkinData[int.Parse(s[0])] = s[1];
        //保存数据
        SaveDataManager.Instance.SetSaveData(SkinData);
    }
    /// <summary>
    /// 关闭皮肤选择界面
    /// </summary>
    void SaveBallCloseSkin()
    {
        SaveDataManager.Instance.SaveIsSkin = false;
        // Unsubscribing keeps PropUI's SetSkinState events away from this disposed view.
        EventManager.GetInstance.RemoveEventListener("SetSkinState", SetSkinState);
        EventManager.GetInstance.RemoveEventListener("BackMenu", BackMenu);
        dispose();
    }
    /// <summary>
    /// 获得数据
    /// </summary>
    void GetSaveData()
    {
        // Reloads the shared string from storage, then splits it into this screen's own array,
        // which SetSkinState later writes back through SetSaveData.
        SaveDataManager.Instance.SkinData = PlayerPrefs.GetString("SaveSkinData", SaveDataManager.Instance.SkinData);
        string[] s = SaveDataManager.Instance.SkinData.Split('&');
        Debug.Log(s.Length + "++++++++++++");
        SkinData = s;
    }
    private void BackMenu(object obj)
    {
        dispose();
        EventManager.GetInstance.RemoveEventListener("BackMenu", BackMenu);
        EventManager.GetInstance.RemoveEventListener("SetSkinState", SetSkinState);
    }
}
