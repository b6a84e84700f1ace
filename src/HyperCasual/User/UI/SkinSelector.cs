/*
 * Builds the skin selection screen: a row of group buttons and, for the chosen group, a set of
 * SkinItem buttons created from prefabs under two content transforms. Show activates the screen,
 * and Init rebuilds the group row and opens the first group. Choosing a group rebuilds the skin
 * items, scrolls to the selected skin and updates the gauge with the group's availability. Each
 * SkinItem forwards clicks and long presses to the SkinSelector singleton, which selects an
 * available skin and refreshes the items, or opens SkinSelectorDialog for one that is not
 * available.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using HyperCasual.User.AchievementSystem;

namespace HyperCasual.User.UI
{
    /// <summary>
    /// One thumbnail button per skin; it reads its colours from SkinSelector.Instance, so that
    /// singleton must exist before SetSkin or Refresh runs.
    /// </summary>
    public class SkinItem : MonoBehaviour
    {
        [SerializeField] private Button thumbnail;
        [SerializeField] private GameObject selectedMark;
        [SerializeField] private GameObject newMark;
        
        /// <summary>
        /// Set only through SetSkin; Refresh and both input handlers use it, so SetSkin must come
        /// first.
        /// </summary>
        [System.NonSerialized] private Skin skin;
        
        public void SetSkin(Skin skin)
        {
            this.skin = skin;
            Refresh();
        }

        public void Refresh()
        {
            thumbnail.interactable = true;
            var availableColor = SkinSelector.Instance.AvailableColor;
            var unavailableColor = SkinSelector.Instance.UnavailableColor;
            thumbnail.image.sprite = skin.Thumbnail;
            
            var colors = thumbnail.colors;
            // The colours are applied with a zero fade so the new tint shows at once, then the
            // block is read back and assigned again with the original fade duration so later state
            // changes still fade.
            var previousFadeDuration = colors.fadeDuration;
            colors.fadeDuration = 0;
            if (skin.IsAvailable())
            {
                colors.normalColor = availableColor;
                // The pressed tint is a 90/10 blend; with the default white and black it is (0.9,
                // 0.9, 0.9, 1).
                colors.pressedColor = availableColor * 0.9f + unavailableColor * 0.1f;
            }
            else
            {
                colors.normalColor = unavailableColor;
                colors.pressedColor = unavailableColor;
            }
            // Highlight matches the normal colour so hovering does not change the tint.
            colors.highlightedColor = colors.normalColor;
            thumbnail.colors = colors;
            colors = thumbnail.colors;
            colors.fadeDuration = previousFadeDuration;
            thumbnail.colors = colors;

            selectedMark.SetActive(skin.IsSelected);
            newMark.SetActive(skin.IsNew());
        }

        public void OnClickButton()
        {
            SkinSelector.Instance.OnClickSkin(skin);
        }

        public void OnLongPressButton()
        {
            SkinSelector.Instance.OnLongPressSkin(skin);
        }
    }

    /// <summary>
    /// Singleton that owns the screen's state: the group list, the group on show and the items
    /// built for it.
    /// </summary>
    public class SkinSelector : SingletonMonoBehaviour<SkinSelector>
    {
        #region Inspector
        [Header("Skin Groups")]
        [SerializeField] RectTransform skinGroupsContent;
        [SerializeField] GameObject     skinGroupItemprefab;

        [Header("Skins")]
        [SerializeField] RectTransform skinsContent;
        [SerializeField] GameObject    skinItemPrefab;
        [SerializeField] ScrollRect scroll;
        [SerializeField] HyperCasual.UI.Gauge skinsGauge;

        [Header("Dialog")]
        [SerializeField] SkinSelectorDialog dialog;
        [SerializeField] Text achievementText;
        
        [SerializeField] Color selectedColor = Color.green;
        [SerializeField] Color unselectedColor = Color.white;
        
        [SerializeField] Color availableColor = Color.white;
        [SerializeField] Color unavailableColor = Color.black;

        [Header("Event System")]
        [SerializeField] int dragThreshold = 15;
        #endregion // Inspector

        #region Property
        public Color SelectedColor => selectedColor;
        public Color UnselectedColor => unselectedColor;
        public Color AvailableColor => availableColor;
        public Color UnavailableColor => unavailableColor;
        #endregion // Property
        
        List<SkinGroup> skinGroups;
        
        /// <summary>
        /// CreateSkinItems compares against this to skip rebuilding when the same group is chosen
        /// again; it is cleared wherever a rebuild must be forced.
        /// </summary>
        SkinGroup currentSkinGroup;
        List<SkinGroupItem> skinGroupItems;
        
        List<SkinItem> skinItems;
        
        #region MonoBehaviour
        protected override void AwakeValidly()
        {
            InputUtility.CreateEventSystem(dragThreshold);
        }
        #endregion // MonoBehaviour

        #region Public Method
        public virtual void Show()
        {
            gameObject.SetActive(true);
            Init();
        }

        public virtual void Hide() {
            gameObject.SetActive(false);
        }

        public void Init()
        {
            if(dialog)
            {
                dialog.Hide();
            }

            skinGroups = SkinManager.Instance.GetSkinGroups();
            // With no groups it returns before touching existing items, so anything built earlier
            // stays on screen.
            if (skinGroups.Count == 0) return;

            // Cleared so the CreateSkinItems call below rebuilds even if the first group was
            // already on show.
            currentSkinGroup = null;
            CreateSkinGroupItems();

            CreateSkinItems(skinGroups[0]);
        }

        /// <summary>
        /// Clearing currentSkinGroup makes the next CreateSkinItems rebuild whichever group is
        /// passed.
        /// </summary>
        public void DestroyItems() {
            currentSkinGroup = null;
            DestroyAllChildren(skinGroupsContent);
            DestroyAllChildren(skinsContent);
        }

        void CreateSkinGroupItems()
        {
            DestroyAllChildren(skinGroupsContent);

            skinGroupItems = new List<SkinGroupItem>();
            foreach(var group in skinGroups)
            {
                var item = Instantiate(skinGroupItemprefab).GetComponent<SkinGroupItem>();
                item.SetSkinGroup(group);
                // Passing false for worldPositionStays keeps the prefab's local layout values
                // under the content transform.
                item.transform.SetParent(skinGroupsContent, false);
                skinGroupItems.Add(item);
            }
        }
        void CreateSkinItems(SkinGroup group)
        {
            if(currentSkinGroup == group) return;
            currentSkinGroup = group;
            foreach(var groupItem in skinGroupItems)
            {
                groupItem.SetSelected(groupItem.SkinGroup == currentSkinGroup);
            }
            DestroyAllChildren(skinsContent);
            skinItems = new List<SkinItem>();
            Skin selectedSkin = null;
            foreach(var skin in group.Skins)
            {
                var item = Instantiate(skinItemPrefab).GetComponent<SkinItem>();
                item.SetSkin(skin);
                item.transform.SetParent(skinsContent, false);
                skinItems.Add(item);
                if (skin.IsSelected)
                {
                    selectedSkin = skin;
                }
            }
            if(scroll != null && selectedSkin != null && group.Skins.Count> 1)
            {
                // Maps the selected skin's index onto 0..1: with 5 skins and the selected one at
                // index 3, ratio is 3/4 = 0.75, giving x 0.75 horizontally or y 0.25 vertically.
                // The Count > 1 check keeps the divisor above zero.
                var ratio = (float)group.Skins.IndexOf(selectedSkin) / (group.Skins.Count - 1);
                Vector2 pos;
                if (scroll.horizontal)
                {
                    pos = new Vector2(ratio, 0);
                }
                else
                {
                    // The vertical value is one minus the ratio; ScrollRect's normalized y runs
                    // from 0 at the bottom to 1 at the top.
                    pos = new Vector2(0, 1 - ratio);
                }
                scroll.normalizedPosition = pos;
            }
            if(skinsGauge != null)
            {
                skinsGauge.SetRatio(group.GetAvailableRatio());
                skinsGauge.SetLabel(group.GetAvailableRatioText());
            }
        }
        void DestroyAllChildren(Transform parent)
        {
            // Destroy takes effect at the end of the frame, so childCount does not shrink during
            // the loop; walking down from the last index visits each child once.
            for (var i = parent.childCount - 1; i >= 0; i--) Destroy(parent.GetChild(i).gameObject);
        }

        #endregion // Public Method

        #region Input Event
        public void OnClickReturnButton()
        {
            Hide();
        }
        
        public void OnClickSkinGroup(SkinGroup group)
        {
            CreateSkinItems(group);
        }

        /// <summary>
        /// Only available skins are selected, and each item is then refreshed so the selected mark
        /// moves. The achievement text is updated in both branches.
        /// </summary>
        public void OnClickSkin(Skin skin)
        {
            if (skin.IsAvailable())
            {
                SkinManager.Instance.SelectSkin(skin);
                foreach(var item in skinItems)
                {
                    item.Refresh();
                }
            }
            else if(dialog)
            {
                dialog.Show(skin);    
            }
            if(achievementText)
            {
                achievementText.text = skin.GetAchievementText();
            }
        }

        /// <summary>
        /// Opens the dialog whether or not the skin is available, unlike a click.
        /// </summary>
        public void OnLongPressSkin(Skin skin)
        {
            if(dialog)
            {
                dialog.Show(skin);
            }
        }
        #endregion // Input Event
    }
}
