/*
 * Holds the active game language and serves translated strings, localized sprite names and a
 * matching CultureInfo. A single instance picks the language from saved player preferences or the
 * device language, then loads a key-to-id table and an id-to-text table for that language; lookups
 * go from key to id to text. Changing Language saves the choice, swaps the culture and text table,
 * marks sprites for reload and notifies listeners. Static helpers turn language bit flags into
 * Language lists and build enum lookup keys.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Globalization;
using Gravity.ColorRoad;

namespace HoleBall
{
    public class Localization
    {
        /// <summary>
        /// Raised at the end of SetLanguage, after the new text table and culture are in place, so
        /// handlers can re-read their strings.
        /// </summary>
        public event Action LanguageChanged;

        /// <summary>
        /// Count of language bits that ConvertLanguageFlag checks, bits 0 to 7.
        /// </summary>
        public const int LanguageNumber = 8;

        public const string LanguagePrefsKey = "Gravity.DOB.Language";

        /// <summary>
        /// Text key to numeric id, shared by all languages and filled once in the constructor.
        /// </summary>
        private Dictionary<string, int> keyDictionary;
        /// <summary>
        /// Numeric id to text for the current language only; rebuilt on every language change.
        /// </summary>
        private Dictionary<int, string> valueDictionary;

        private Language language;

        private CultureInfo currentCulture;

        private bool spriteContainerLoaded;
        private LocalizedSpriteContainer spriteContainer;

        #region Property
        public static Localization Instance { get { return Nested.instance; } }

        /// <summary>
        /// Assigning a container resets the loaded flag so the next GetSprite runs
        /// LoadSpriteContainer again.
        /// </summary>
        public LocalizedSpriteContainer SpriteContainer { get { return this.spriteContainer; } set { this.spriteContainer = value; this.spriteContainerLoaded = false; } }

        public Language Language { get { return this.language; } set { this.SetLanguage(value); } }

        public CultureInfo CurrentCulture { get { return this.currentCulture; } }
        #endregion

        public Localization()
        {
            // The language must be set before LoadValueFile, whose resource path contains the
            // language name.
            InitLanguage();

            LoadKeyFile();

            LoadValueFile();

            UpdateCulture();
        }

        private void InitLanguage()
        {
            if (PlayerPrefs.HasKey(Localization.LanguagePrefsKey))
            {
                // A saved choice always wins over the device language.
                this.language = (Language)PlayerPrefs.GetInt(Localization.LanguagePrefsKey);
            }
            else
            {
                var sysLan = Application.systemLanguage;

                if (sysLan == SystemLanguage.ChineseSimplified)
                    this.language = Language.CHS;
                else if (sysLan == SystemLanguage.ChineseTraditional)
                    this.language = Language.CHT;
                else if (sysLan == SystemLanguage.Chinese)
                    this.language = Language.CHS;
                else if (sysLan == SystemLanguage.French)
                    this.language = Language.FRA;
                else if (sysLan == SystemLanguage.German)
                    this.language = Language.DEU;
                else if (sysLan == SystemLanguage.Spanish)
                    this.language = Language.SPA;
                else if (sysLan == SystemLanguage.Portuguese)
                    this.language = Language.POR;
                else
                    this.language = Language.ENU;

                PlayerPrefs.SetInt(Localization.LanguagePrefsKey, (int)this.language);
            }
        }

        private void LoadKeyFile()
        {
            var container = DataManager.Instance.Load<TranslationKeyContainer>("Client/Languages_Key");

            this.keyDictionary = new Dictionary<string, int>();

            foreach (var item in container.Keys)
            {
                // Dictionary.Add throws on a duplicate key, so every key in the key file must be
                // unique.
                this.keyDictionary.Add(item.key, item.id);
            }
        }

        private void LoadValueFile()
        {
            // The enum name forms the path, e.g. FRA gives Client/Languages_FRA.
            var path = string.Format("Client/Languages_{0}", this.language);

            var valueContainer = DataManager.Instance.Load<TranslationValueContainer>(path);

            this.valueDictionary = new Dictionary<int, string>();

            foreach (var item in valueContainer.Values)
            {
                this.valueDictionary.Add(item.id, item.value);
            }
        }

        /// <summary>
        /// Returns null for a null key, an unknown key, or a key whose id has no text in the
        /// current language.
        /// </summary>
        public string Get(string key)
        {
            if (key == null)
            {
                return null;
            }

            int id = 0;
            if (!this.keyDictionary.TryGetValue(key, out id))
            {
                return null;
            }

            return Get(id);
        }

        public string Get(int id)
        {
            string value;

            if (!this.valueDictionary.TryGetValue(id, out value))
            {
                return null;
            }

            return value;
        }

        /// <summary>
        /// Sometimes the game use different localized images for different languages
        /// </summary>
        public string GetLocalizedImageName(string spriteName)
        {
            // E.g. sprite name Logo with language FRA gives Logo-FRA.
            return string.Format("{0}-{1}", spriteName, this.Language);
        }

        public Sprite GetSprite(string spriteName)
        {
            if (!this.spriteContainerLoaded)
            {
                this.LoadSpriteContainer();
            }

            var localizeSpriteName = this.GetLocalizedImageName(spriteName);

            return this.SpriteContainer.GetSprite(localizeSpriteName);
        }

        /// <summary>
        /// Update the culture info for .net functions.
        /// </summary>
        private void UpdateCulture()
        {
            CultureInfo culture = null;
            switch (this.language)
            {
                case Language.CHS: culture = CultureInfo.GetCultureInfo("zh-CN"); break;
                case Language.CHT: culture = CultureInfo.GetCultureInfo("zh-TW"); break;
                case Language.ENU: culture = CultureInfo.GetCultureInfo("en-US"); break;
                case Language.FRA: culture = CultureInfo.GetCultureInfo("fr-FR"); break;
                case Language.JPN: culture = CultureInfo.GetCultureInfo("ja-JP"); break;
                case Language.DEU: culture = CultureInfo.GetCultureInfo("de-DE"); break;
                case Language.SPA: culture = CultureInfo.GetCultureInfo("es-ES"); break;
                case Language.POR: culture = CultureInfo.GetCultureInfo("pt-PT"); break;
                // Any Language value outside the eight cases throws, whether reached from the
                // constructor or from the Language setter.
                default: throw new ApplicationException("Unhandled language");
            }

            this.currentCulture = culture;
        }

        private void SetLanguage(Language value)
        {
            // Order matters: the preference is saved, culture and text table are switched, and
            // sprites are flagged stale before listeners run; unused assets are released last.
            this.language = value;

            PlayerPrefs.SetInt(Localization.LanguagePrefsKey, (int)this.language);

            this.UpdateCulture();

            this.LoadValueFile();

            this.spriteContainerLoaded = false;

            if (this.LanguageChanged != null)
            {
                this.LanguageChanged();
            }

            Resources.UnloadUnusedAssets();
        }

        /// <summary>
        /// Load sprite container and add the sprites to the dictionary.
        /// </summary>
        private void LoadSpriteContainer()
        {
            // The flag is set before the null check, so a missing container is reported only once
            // per assignment or language change.
            this.spriteContainerLoaded = true;

            if (this.SpriteContainer == null)
            {
                Debug.LogError("Sprite container is null");
                return;
            }
        }

        public static List<Language> ConvertLanguageFlag(LanguageFlag flag)
        {
            var value = (int)flag;
            var languageList = new List<Language>();

            for (int i = 0; i < Localization.LanguageNumber; i++)
            {
                // Bit i stands for Language value i; e.g. flag value 5 (binary 101) yields
                // Language values 0 and 2.
                var bitValue = 1 << i;
                if ((value & bitValue) != 0)
                {
                    var language = (Language)i;
                    languageList.Add(language);
                }
            }

            return languageList;
        }

        public static string GetEnumKey(Enum value)
        {
            // Joins the enum type name and value name, e.g. Language.FRA yields "Language.FRA".
            return string.Format("{0}.{1}", value.GetType().Name, value);
        }

        /// <summary>
        /// Reading Instance always returns this one object, whose constructor loads the key and
        /// value files.
        /// </summary>
        private class Nested
        {
            internal static readonly Localization instance = new Localization();
        }
    }
}
