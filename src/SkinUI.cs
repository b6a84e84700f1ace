/*
 * Builds and runs the skin picker, a paged carousel with one preview model per "Character" skin
 * that has a prefab, plus a row of color buttons. State changes drive it: Title start refreshes
 * the locked and new markers, SkinUI start opens it and SkinUI end closes it. Snapping to a page
 * sets currentIndex and selectedColor. It also shows either the achievement gauge, or the select
 * button and, where the skin allows it, the colors. Confirming applies that pair through
 * SkinManager and returns to Title.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design.Serialization;
using System.Linq;
using DG.Tweening;
using HyperCasual;
using HyperCasual.User;
using AchievementSystem = HyperCasual.User.AchievementSystem;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Rendering;
using UnityEngine.UI;
using Color = UnityEngine.Color;
using Random = UnityEngine.Random;

public class SkinUI : SingletonMonoBehaviour<SkinUI> {
    [SerializeField] private ScrollSnap scrollSnap;
    [SerializeField] private Transform wrap;
    [SerializeField] private Transform SkinSelectorBase;
    [SerializeField] private Transform SkinSelectButtonPrefab;
    [SerializeField] private Transform ColorSelectorBase;
    [SerializeField] private EffectButton ColorSelectButtonPrefab;
    [SerializeField] private AchievementGauge achievementGauge;
    [SerializeField] private UnityEngine.UI.Button SelectSkinButton;
    public bool HasUnusedSkin { get; private set; }

    public class SkinUIData {
        public AchievementSystem.Achievement achievement;
        public Model skinUiInstance;
        public Skin skin;
        public SkinData skinData;
        public GameObject newSkinIcon;
    }

    /// <summary>
    /// Holds one entry per skin with a prefab, in group order, so list indexes match the scroll
    /// pages created from its Count.
    /// </summary>
    private List<SkinUIData> skinDataList = new List<SkinUIData>();
    private SkinGroup CharacterSkinGroup;
    private Color selectedColor;
    /// <summary>
    /// Index of the page on screen; the snap handler sets it, and ChangeColor and the confirm
    /// button read it.
    /// </summary>
    private int currentIndex;

    private void Start() {
        StateManager.Title.OnStart
            .Subscribe(_ => {
                UpdateSkinUIFromStatus();
            });//状態遷移

        StateManager.SkinUI.OnStart
            .Subscribe(_ => {
                OpenUI();
            });//状態遷移

        StateManager.SkinUI.OnEnd
            .Subscribe(_ => {
                CloseUI();
            });//状態遷移

        //初期化
        wrap.localScale = new Vector3(1, 0.001f, 1);
        // The UI starts hidden with wrap squashed to 0.001 in Y, the state CloseUI leaves, so
        // OpenUI's tween always grows it from nearly flat.
        gameObject.SetActive(false);
        achievementGauge.gameObject.SetActive(false);

        var manager = SettingsObject<HyperCasual.User.SkinManager>.Instance;
        var selectedSkin = manager.GetSelectedSkin("Character");
        CharacterSkinGroup = manager.GetSkinGroup("Character");
        // Each preview takes the next palette index: the first kept skin gets color 0, the second
        // color 1, and so on.
        int colorIndex = 0;

        Debug.Log(skinDataList.Count + "{{{{{{{{{{{{{{{{{{{{{{{{{{{{{{{");

        //モデル右回転かける
        foreach (var skin in CharacterSkinGroup.Skins) {
            // Skins without a prefab get no page and no entry, so list indexes can differ from
            // positions in CharacterSkinGroup.Skins.
            if (((SkinData) skin.Obj).SkinPrefab == null) {
                continue;
            }

            var skinSelectButton = Instantiate(SkinSelectButtonPrefab, SkinSelectorBase);
            skinSelectButton.gameObject.SetActive(true);
            var model = Instantiate(((SkinData) skin.Obj).SkinPrefab, skinSelectButton);
            model.transform.localPosition = Vector3.back * 50f;
            model.transform.rotation = Quaternion.Euler(0, 145, 0);
            model.transform.localScale = Vector3.one * 180;
            model.GetComponent<MeshRenderer>().shadowCastingMode = ShadowCastingMode.Off;
            foreach (var mr in model.GetComponentsInChildren<MeshRenderer>()) {
                mr.shadowCastingMode = ShadowCastingMode.Off;
            }

            model.SetColor(SingletonMonoBehaviour<SkinManager>.Instance.GetColorByIndex(colorIndex++));

            // Only AchievementWrapper skins get an achievement; the rest keep null and count as
            // unlocked. The button's first child serves as the new-skin marker.
            skinDataList.Add(new SkinUIData() {
                achievement = skin.Achievement is AchievementWrapper a && a != null ? a.NewAchievement : null,
                skinUiInstance = model,
                skin = skin,
                skinData = skin.Obj as SkinData,
                newSkinIcon = skinSelectButton.transform.GetChild(0).gameObject
            });
        }

        Debug.Log(skinDataList.Count + "{{{{{{{{{{{{{{{{{{{{{{{{{{{{{{{111111111111111111");

        // FindIndex gives -1 when the selected skin has no entry, and the check then falls back to
        // the first page.
        currentIndex = skinDataList.FindIndex(d => d.skin == selectedSkin);
        if (currentIndex < 0 || skinDataList.Count <= currentIndex) currentIndex = 0;

        foreach (var color in SingletonMonoBehaviour<SkinManager>.Instance.Colors) {
            var button = Instantiate(ColorSelectButtonPrefab, ColorSelectorBase);
            button.gameObject.SetActive(true);
            button.SetColor(color);
            // Each lambda captures its own loop color, so every button applies the color it shows.
            button.onClick.AddListener(() => { ChangeColor(color); });
        }

        scrollSnap.InitPages(skinDataList.Count);
        // Gauge and colors stay hidden while dragging until the next snap decides what to show.
        scrollSnap.OnStartDrag += () => {
            ColorSelectorBase.gameObject.SetActive(false);
            achievementGauge.gameObject.SetActive(false);
        };
        scrollSnap.OnFinishSnap += (index) => {
            // Snap indexes outside skinDataList are ignored. Other indexes are used directly.
            if (index < 0 || index >= skinDataList.Count) return;
            Debug.Log(index+"<<<"+skinDataList.Count);

            var skinData = skinDataList[index];
            // A skin is locked only when it has an achievement that is not yet achieved.
            var hasAchievement = skinData.achievement != null && !skinData.achievement.IsAchieved;
            achievementGauge.gameObject.SetActive(hasAchievement);
            if (hasAchievement) {
                Debug.Log( skinData.achievement.Description + "]]]]]]]]"+skinData.achievement.Ratio+ "]]]]]]]]]"+ skinData.achievement.RatioText);
                achievementGauge.UpdateStatus(skinData.achievement.Description, skinData.achievement.Ratio,
                    skinData.achievement.RatioText);
            }

            ColorSelectorBase.gameObject.SetActive(!hasAchievement && skinData.skinData.CanChangeColor);
            SelectSkinButton.gameObject.SetActive(!hasAchievement);

            currentIndex = index;
            // selectedColor is taken from the preview, so a color picked but not confirmed stays
            // on that preview and returns with it.
            selectedColor = skinData.skinUiInstance.GetColor();
        };

        // The starting preview is recolored with the color SkinManager returns for it, with its
        // current color passed in.
        var currentColor = skinDataList[currentIndex].skinUiInstance.GetColor();
        selectedColor = SingletonMonoBehaviour<SkinManager>.Instance.GetSelectedColor(currentColor);
        skinDataList[currentIndex].skinUiInstance.SetColor(selectedColor);
    }

    private void UpdateSkinUIFromStatus() {
        HasUnusedSkin = false;
        foreach (var data in skinDataList) {
            // True only for an existing, unachieved achievement; a null achievement gives null,
            // which is not equal to false.
            var hasAchievement = data.achievement?.IsAchieved == false;
            data.skinUiInstance.transform.localPosition = !hasAchievement
                ? Vector3.back * 100f
                : Vector3.forward * 200f;
            data.newSkinIcon.SetActive(data.skin.IsNew());
            // Ends true if any skin is new.
            HasUnusedSkin |= data.skin.IsNew();
        }
    }

    private void ChangeColor(Color color) {
        selectedColor = color;
        // Only the current preview is recolored; the skin itself changes on confirm.
        skinDataList[currentIndex].skinUiInstance.SetColor(color);
        UpdateSkinUIFromStatus();
    }

    private void OpenUI() {
        gameObject.SetActive(true);
        // Jumps to the remembered page before the open tween runs.
        scrollSnap.SetPagePosition(currentIndex);
        wrap.DOScaleY(1f, 0.3f).SetEase(Ease.OutBack);
    }

    private void CloseUI() {
        wrap.DOScaleY(0.001f, 0.3f).SetEase(Ease.InBack).OnComplete(() => { gameObject.SetActive(false); });
    }

    public void OnClickCancelButton() {
        //キャンセル処理
        StateManager.Instance.ShiftTo(StateManager.Title);
    }

    public void OnClickSelectSekinButton() {
        //スキン決定
        var selectedSkin = Instantiate(skinDataList[currentIndex].skinData.SkinPrefab);
        SkinManager.Instance.ChangeSkin(selectedSkin, selectedColor);
        UpdateSkinUIFromStatus();
        SkinManager.Instance.SelectSkin(skinDataList[currentIndex].skin, selectedColor);
        StateManager.Instance.ShiftTo(StateManager.Title);
    }

    public SkinUIData GetSkinFromAchievement(AchievementSystem.Achievement achievement) {
        // Returns null when no entry has that achievement.
        return skinDataList.FirstOrDefault(data => data.achievement == achievement);
    }
}
