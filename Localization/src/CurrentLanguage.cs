/*
 * Holds the language for the whole app and resolves it on the first read: a saved PlayerPrefs
 * choice wins, then the host system language if the enum covers it, else English. Each write
 * updates the field, stores it as an int under the "language" key and raises Changed for listeners
 * such as TranslatableUiText.
 */
using System;
using UnityEngine;

namespace Localization
{
    public static class CurrentLanguage
    {
        private static LanguageSubset language = LanguageSubset.English;
        private static bool languageLoadedOnce = false;

        public static LanguageSubset Language
        {
            get
            {
                if (!languageLoadedOnce) // Init language after first fetch
                {
                    // Check if user already chose a language
                    if (PlayerPrefs.HasKey("language"))
                    {
                        language = (LanguageSubset)PlayerPrefs.GetInt("language");
                    }
                    else
                    {
                        // Use language of host system
                        var systemLanguage = (LanguageSubset)Application.systemLanguage;

                        foreach (var enumValue in Enum.GetValues(typeof(LanguageSubset)))
                        {
                            // Casting a SystemLanguage that has no matching member gives an
                            // unnamed value, so on a Spanish system this search finds nothing and
                            // the English default stays.
                            if ((LanguageSubset)enumValue == systemLanguage)
                            {
                                language = (LanguageSubset)enumValue; 
                                break;
                            }
                        }

                        // Goes through the setter so the fallback is saved and Changed fires;
                        // later starts then take the PlayerPrefs branch.
                        Language = language;
                    }

                    languageLoadedOnce = true;
                }

                return language;
            }
            set
            {
                language = value;
                PlayerPrefs.SetInt("language", (int)value);
                Changed(value);
            }
        }

        /// <summary>
        /// Starts with an empty handler so the setter can invoke it without a null check.
        /// </summary>
        public static event Action<LanguageSubset> Changed = (language) => { };
    }
}
