/*
 * Keeps a sibling UI Text showing its TranslatableString in the current language. It translates on
 * enable and whenever the value is replaced. It listens to CurrentLanguage.Changed only while
 * enabled, so disabled objects skip updates and catch up when enabled again.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Localization
{
    [RequireComponent(typeof(Text))]
    public class TranslatableUiText : MonoBehaviour
    {
        [SerializeField]
        private TranslatableString translatable;

        private Text textComponent;

        private Text TextComponent
        {
            get
            {
                // Fetched on first use and cached, so Reset and the event handler work without an
                // Awake step.
                if (textComponent == null)
                {
                    textComponent = GetComponent<Text>();
                }

                return textComponent;
            }
        }
        public TranslatableString Translatable
        {
            get
            {
                return translatable;
            }
            set
            {
                translatable = value;
                Translate();
            }
        }

        private void OnEnable()
        {
            CurrentLanguage.Changed += CurrentLanguage_Changed;
            Translate();
        }

        private void OnDisable()
        {
            CurrentLanguage.Changed -= CurrentLanguage_Changed;
        }

        private void CurrentLanguage_Changed(LanguageSubset language)
        {
            if (translatable != null)
            {
                // Uses the language passed with the event, which is the value just set.
                TextComponent.text = translatable.GetTranslatedString(language);
            }
        }

        public void Translate()
        {
            if (translatable != null)
            {
                TextComponent.text = translatable.GetTranslatedString(CurrentLanguage.Language);
            }
        }

        /// <summary>
        /// Editor callback when the component is added or reset: it seeds an English entry with the
        /// Text's existing content, so the current label becomes the fallback.
        /// </summary>
        private void Reset()
        {
            translatable = new TranslatableString();
            translatable.languageDatabaseEntry.languageEntries.Add(new LanguageEntry { language = LanguageSubset.English, content = TextComponent.text });
        }
    }
}
