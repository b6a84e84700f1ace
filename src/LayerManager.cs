/*
 * A lazily created singleton that, on first use, adds four named GComponent layers to the FairyGUI
 * root in the order Sprite, Window, Top, Guide, so each later layer draws above the earlier ones;
 * getLayer finds a layer by that name.
 */
using FairyGUI;
using UIWidgets;
using UnityEngine;

public class LayerManager
{
    private static LayerManager _inst;
    private string[] arr = new string[] { "Sprite", "Window", "Top", "Guide" };
    public LayerManager() {
        initLayer();
    }

    public static LayerManager getInst() {
        if (_inst == null)
        {
            _inst = new LayerManager();
        }
        return _inst;
    }
    public void initLayer()
    {
        for (var i = 0; i < arr.Length; i++)
        {
            var child = new GComponent();
            child.name = arr[i];
            GRoot._inst.AddChild(child);
        }
    }

    public GComponent getLayer(string name) {
        return GRoot._inst.GetChild(name).asCom;
    }
}
