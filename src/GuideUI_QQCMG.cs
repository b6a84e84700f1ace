/*
 * Shows the first-level guide panel as a lazily created singleton; Close disposes it and clears
 * the instance, so the next Instance call builds a new one.
 */
using System;
using FairyGUI;
using UnityEngine;

public class GuideUI_QQCMG:BaseSprite
{
    public static GuideUI_QQCMG _instance;
    public static GuideUI_QQCMG Instance()
    {
        if (_instance == null)
        {
            _instance = new GuideUI_QQCMG();
        }
        return _instance;
    }
    public GuideUI_QQCMG()
    {
        createUIAsync("MainView_QQCMG", "GuideUI", uiComplete);
    }

    void uiComplete(System.Object _data)
    {
    }

    void Show()
    {
        mainView.visible = true;
    }
    public void Close()
    {
        dispose();
        _instance = null;
    }
}
