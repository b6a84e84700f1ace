/*
 * Does the same icon cross-promotion for FairyGUI views through a lazily created singleton that
 * calls AndroidManager.Init when it is constructed on Android. BindUI reads every icon URL into
 * two lists: oriList keeps AndroidManager's order, and iconList is the pool that
 * MathUtil.randomRemove draws from. It then sets the visibility of a bottom list and up to two
 * single icons according to the count. renderIcon fills slots from iconList and hooks up
 * clickIcon, which reports the icon's index in oriList and exchanges the URL with the pool. On
 * other platforms every view passed in is hidden.
 */
using DW;
using FairyGUI;
using System.Collections.Generic;
using UnityEngine;

public class IconPushManager : BaseSprite
{
    private static IconPushManager _inst;
    public IconPushManager()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidManager.Init();
        }
    }

    public static IconPushManager getInst()
    {
        if (_inst == null)
        {
            _inst = new IconPushManager();
        }
        return _inst;
    }
    private int iconCount ;
    private List<string> iconList = new List<string>();
    private List<string> oriList = new List<string>();
    public void BindUI(GComponent bottomUI,GComponent icon1 = null,GComponent icon2 = null) {
         Debug.Log(Application.platform);
        if (Application.platform == RuntimePlatform.Android)
        {
            // Both lists are rebuilt on every BindUI call, so a later binding starts again from
            // the full set of URLs.
            iconList = new List<string>();
             oriList = new List<string>();
            iconCount = AndroidManager.GetIconCount();
            Debug.Log("icon<<<<<<<<<<<<<<<<<<<<<<<<<<<<<"+iconCount);
            for (int i=0;i< iconCount;i++){
                iconList.Add(AndroidManager.GetIconURL(i));
                oriList.Add(AndroidManager.GetIconURL(i));
                
            }

            // With 0 icons, every view passed in is hidden.
            if(iconCount == 0){
                if (bottomUI != null)
                {
                    bottomUI.visible = false;
                }
                if (icon1 != null)
                {
                    icon1.visible = false;
                }
                if(icon2 != null){
                    icon2.visible = false;
                }
            }else if(iconCount == 1){
                    // With 1 icon, the first present of icon1 or icon2 is shown and the bottom
                    // list is hidden.
                    Debug.Log("1111111111111111111111111111111");
                if(icon1 != null){
                    icon1.visible = true;
                    if (icon2 != null) icon2.visible = false;
                    if (bottomUI != null) bottomUI.visible = false;
                    Debug.Log("22222222222222222222222222222222222");
                }else if(icon2 != null){
                    icon2.visible = true;
                    if (bottomUI != null) bottomUI.visible = false;
                    Debug.Log("33333333333333333333333333333333333333");
                }else{
                    if (bottomUI != null) bottomUI.visible = false;
                    Debug.Log("44444444444444444444444444444444");
                }
            }else if (iconCount == 2)
            {
                
                // With 2 icons only one view changes: icon1 is shown, else icon2 is shown, else
                // bottomUI is hidden; the other views keep their current visibility.
                if (icon1 != null)
                {
                    icon1.visible = true;
                }
                else if (icon2 != null)
                {
                    icon2.visible = true;
                }
                else if (bottomUI != null)
                {
                    bottomUI.visible = false;
                }
            }
            else if (iconCount <= 4)
            {
                // With 3-4 icons, the bottom list is shown only when it exists and the count is
                // exactly 4; otherwise both present single icons are shown.
                if (bottomUI != null && iconCount == 4)
                {
                    bottomUI.visible = true;
                }
                else
                {
                    if (icon1 != null)
                    {
                        icon1.visible = true;
                    }
                    if (icon2 != null)
                    {
                        icon2.visible = true;
                    }
                }
            }
            else if (iconCount <= 5)
            {
                // With 5 icons, a present bottom list is shown along with one single icon; without
                // a bottom list, both single icons are shown.
                if (bottomUI != null)
                {
                    bottomUI.visible = true;
                    if (icon1 != null)
                    {
                        icon1.visible = true;
                    }
                    else if (icon2 != null)
                    {
                        icon2.visible = true;
                    }
                }
                else
                {
                    if (icon1 != null)
                    {
                        icon1.visible = true;
                    }
                    if (icon2 != null)
                    {
                        icon2.visible = true;
                    }
                }

            }
            else
            {
                // With 6 or more icons both present single icons are shown, and bottomUI keeps its
                // current visibility.
                if (icon1 != null)
                {
                    icon1.visible = true;
                }
                if (icon2 != null)
                {
                    icon2.visible = true;
                }
            }
        }
        else
        {

            if (bottomUI != null)
            {
                bottomUI.visible = false;
            }
            if (icon1 != null)
            {
                icon1.visible = false;
            }
            if (icon2 != null)
            {
                icon2.visible = false;
            }
        }

        renderIcon(bottomUI, icon1, icon2);

    }

    private void renderIcon(GComponent bottomUI,GComponent icon1,GComponent icon2) {
        Debug.Log("1111111111111111");
        // Which slots get filled depends only on iconCount, not on which views are visible. From 4
        // icons up, every child of the bottom list's "list" gets a URL, followed by one single
        // icon under 6 or both from 6; under 2 only the first present single icon is filled, and
        // 2-3 fill both present ones. For example, 5 icons with four list items use four URLs
        // there and give icon1 the fifth.
        if (iconCount >= 4)
        {
            if (bottomUI != null)
            {
                for (int i = 0; i < bottomUI.GetChild("list").asList.numChildren; i++)
                {
                    Debug.Log("222222222222");
                    bottomUI.GetChild("list").asList.GetChildAt(i).asCom.GetChild("loader").asLoader.url = MathUtil.randomRemove(iconList);
                    bottomUI.GetChild("list").asList.GetChildAt(i).onClick.Add(clickIcon);
                    
                    Debug.Log("33333333333333");
                }
            }

            if (iconCount < 6)
            {
                if (icon1 != null)
                {
                    icon1.GetChild("loader").asLoader.url = MathUtil.randomRemove(iconList);
                    icon1.onClick.Add(clickIcon);
                }
                else if (icon2 != null)
                {
                    icon2.GetChild("loader").asLoader.url = MathUtil.randomRemove(iconList);
                    icon2.onClick.Add(clickIcon);
                }
            }
            else
            {
                if (icon1 != null)
                {
                    icon1.GetChild("loader").asLoader.url = MathUtil.randomRemove(iconList);
                    icon1.onClick.Add(clickIcon);
                }
                if (icon2 != null)
                {
                    icon2.GetChild("loader").asLoader.url = MathUtil.randomRemove(iconList);
                    icon2.onClick.Add(clickIcon);
                }
            }
        }
        else if (iconCount < 2)
        {
            if (icon1 != null)
            {
                icon1.GetChild("loader").asLoader.url = MathUtil.randomRemove(iconList);
                icon1.onClick.Add(clickIcon);
            }
            else if (icon2 != null)
            {
                icon2.GetChild("loader").asLoader.url = MathUtil.randomRemove(iconList);
                icon2.onClick.Add(clickIcon);
            }
        }
        else
        {
            if (icon1 != null)
            {
                icon1.GetChild("loader").asLoader.url = MathUtil.randomRemove(iconList);
                icon1.onClick.Add(clickIcon);
            }
            if (icon2 != null)
            {
                icon2.GetChild("loader").asLoader.url = MathUtil.randomRemove(iconList);
                icon2.onClick.Add(clickIcon);
            }
        }
    }

    private void clickIcon(EventContext context) {
        Debug.Log("aaaaaaaaaaaaaaaaaa");
        // The loader's current URL is looked up in oriList to get the index that AndroidManager
        // receives, so this must run before the URL is replaced; a URL not found in oriList gives
        // -1.
        AndroidManager.OnIconClicked(oriList.IndexOf((context.sender as GComponent).GetChild("loader").asLoader.url));
        Debug.Log("bbbbbbbbbbbbbbbbbb");
        // The exchange through MathUtil.randomExchange runs only while iconList still holds URLs.
        if (iconList.Count > 0)
        {
            (context.sender as GComponent).GetChild("loader").asLoader.url = MathUtil.randomExchange(iconList, (context.sender as GComponent).GetChild("loader").asLoader.url);
        }
    }
}
