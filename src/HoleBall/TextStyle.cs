/*
 * Per-language styling asset for Unity UI Text: each group assigns one style to every language
 * whose bit is set in its flag, OnEnable expands the groups into a language-to-style table, and
 * ApplyStyle copies the current language's style onto a Text.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace HoleBall
{
    [CreateAssetMenu(fileName = "NewTextStyle", menuName = "Gravity/Text Style")]
    public class TextStyle : ScriptableObject
    {
        [Serializable]
        public class Style
        {
            public Font font;

            public int fontSize;

            public int resizeMinSize;

            public int resizeMaxSize;

            public FontStyle fontStyle;

            public Color color = Color.white;
        }

        [Serializable]
        public class Group
        {
            [EnumFlag]
            public LanguageFlag languageFlag;

            public Style style;
        }

        /// <summary>
        /// Switches that decide whether ApplyStyle also sets best fit, color and font style; font
        /// and size are always applied.
        /// </summary>
        public bool enableColor;
        public bool enableFontStyle;
        public bool enableResize;

        public List<Group> groups;

        private Dictionary<Language, Style> styleDictionary;

        private void OnEnable()
        {
            if(this.groups == null)
            {
                return;
            }

            this.styleDictionary = new Dictionary<Language, Style>();

            foreach (var group in this.groups)
            {
                var languageList = Localization.ConvertLanguageFlag(group.languageFlag);

                foreach (var language in languageList)
                {
                    // Add throws if two groups set the same language bit, so each language may
                    // belong to only one group.
                    this.styleDictionary.Add(language, group.style);
                }
            }
        }

        public void ApplyStyle(Text text)
        {
            var lan = Localization.Instance.Language;
            Style style;

            if (!this.styleDictionary.TryGetValue(lan, out style))
            {
                // A language with no group leaves the Text unchanged apart from this warning.
                Debug.LogWarningFormat("Invalid language {0}", lan);
                return;
            }

            text.fontSize = style.fontSize;

            text.font = style.font;

            if (this.enableResize)
            {
                // Best fit is only ever turned on here, never off when resizing is disabled.
                text.resizeTextForBestFit = true;

                text.resizeTextMinSize = style.resizeMinSize;

                text.resizeTextMaxSize = style.resizeMaxSize;
            }

            if (this.enableColor)
            {
                text.color = style.color;
            }

            if (this.enableFontStyle)
            {
                text.fontStyle = style.fontStyle;
            }
        }
    }
}
