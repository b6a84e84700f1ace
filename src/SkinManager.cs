/*
 * Chooses, saves and displays the player's character skin and colour. The skin choice is held by
 * the HyperCasual.User skin system, while the colour lives in its own SkinManagerSetting store.
 * Start instantiates the selected skin, applies the saved or default colour and passes it to
 * ChangeSkin. ChangeSkin gives the model to the player state and plays a shrink-and-regrow swap in
 * the title viewer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using HyperCasual;
using HyperCasual.Storages;
using HyperCasual.User;

/// <summary>
/// A single shared instance, created on the first read of getInst.
/// </summary>
public class SkinDaManager
{
    private static SkinDaManager _instance;
    public bool IsLeftCount;
    public static SkinDaManager getInst
    {
        get {
            if (_instance == null)
            {
                _instance = new SkinDaManager();
            }

            return _instance;
        }
    }
}


[CreateAssetMenu(menuName = "Snowballio/Create SkinData", fileName = "SkinData")]
public class SkinData : ScriptableObject
{
    public Model SkinPrefab;
    public bool CanChangeColor;
}

public class SkinManager : SingletonMonoBehaviour<SkinManager>
{
    /// <summary>
    /// Lazy defers opening the store until a colour is first read or saved.
    /// </summary>
    private Lazy<KeyValueStore> kvs = new Lazy<KeyValueStore>(() => KeyValueStore.Get("SkinManagerSetting"));

    [SerializeField] PlayerStateController PlayerState;
    [SerializeField] Transform TitleSkinViewer;
    [SerializeField] Model[] SkinPrefabs;

    public Color[] Colors;
    
    void Start()
    {
        var skin = GetSelectedSkin();
        ChangeSkin(skin, GetSelectedColor(skin.GetColor()));
    }

    public Model GetRandomSkin()
    {
        // Random.Range with int arguments excludes the upper bound, so both indices stay inside
        // their arrays.
        return GetSkin(UnityEngine.Random.Range(0, SkinPrefabs.Length), UnityEngine.Random.Range(0, Colors.Length));
    }

    public Model GetSkin(int skinIndex, int colorIndex)
    {
        Model model = Instantiate(SkinPrefabs[skinIndex]);
        model.SetColor(Colors[colorIndex]);
        return model;
    }

    public Model GetSelectedSkin()
    {
        // The as cast yields null when the selected object is not SkinData, which falls through to
        // the first skin of the Character group.
        SkinData skinData = HyperCasual.User.SkinManager.Instance.GetSelectedSkin("Character").Obj as SkinData;
        if (skinData == null || skinData.SkinPrefab == null)
        {
            //Choice default skin
            skinData = HyperCasual.User.SkinManager.Instance.GetSkinGroup("Character").Skins[0].Obj as SkinData;
        }

        return Instantiate(skinData.SkinPrefab);
    }

    public Color GetColorByIndex(int idx)
    {
        // Wraps the index: with 5 colours, index 7 gives colour 2.
        return Colors[idx % Colors.Length];
    }

    public Color GetSelectedColor(Color defColor)
    {
        if (!kvs.Value.HasKey("selectedColor"))
        {
            // With no saved colour, the caller's default is used; in Start that is the model's own
            // colour.
            return defColor;
        }
        else
        {
            return kvs.Value.Get<Color>("selectedColor");
        }
    }

    public void SelectSkin(Skin skin, Color color)
    {
       HyperCasual.User.SkinManager.Instance.SelectSkin(skin);
        kvs.Value.Set("selectedColor", color);
        kvs.Value.Save();
    }

    public void ChangeSkin(Model model, Color color)
    {
        model.SetColor(color);
        PlayerState.ChangeSkin(model);
        StartCoroutine(SkinChangeAnimation(model));
    }

    IEnumerator SkinChangeAnimation(Model model)
    {
        if(TitleSkinViewer.childCount != 0)
        {
            // Shrinks the viewer over 0.3 s before removing the old preview; only the first child
            // is destroyed.
            TitleSkinViewer.transform.DOScaleY(0, 0.3f).SetEase(Ease.InCubic);
            TitleSkinViewer.transform.DOScaleX(0, 0.3f).SetEase(Ease.InCubic);
            TitleSkinViewer.transform.DOScaleZ(0, 0.3f).SetEase(Ease.InCubic);
            yield return new WaitForSeconds(0.3f);
            Destroy(TitleSkinViewer.GetChild(0).gameObject);
        } else
        {
            yield return new WaitForSeconds(0.3f);
        }

        // A copy of the model is placed under the viewer with local placement, so the viewer shows
        // its own instance rather than the one given to the player state.
        Instantiate(model, TitleSkinViewer, false);

        // Regrows from zero: height springs back over 1.3 s, width and depth over 0.7 s.
        TitleSkinViewer.transform.DOScaleY(1, 1.3f).SetEase(Ease.OutElastic);
        TitleSkinViewer.transform.DOScaleX(1, 0.7f).SetEase(Ease.OutQuint);
        TitleSkinViewer.transform.DOScaleZ(1, 0.7f).SetEase(Ease.OutQuint);
        yield return new WaitForSeconds(0.4f);
    }
}
