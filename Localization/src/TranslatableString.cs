/*
 * Wraps one LanguageDatabaseEntry and picks its text for a language: an exact match first, then
 * the first list entry, then an empty string. The overloads with arguments pass that text through
 * string.Format. The current-language variants, Value and the implicit string conversion all read
 * CurrentLanguage.Language.
 */
using Localization;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Localization
{
    [Serializable]
    public class TranslatableString
	{
        public LanguageDatabaseEntry languageDatabaseEntry = new LanguageDatabaseEntry();

        public static TranslatableString Blank
        {
            get
            {
                var tS = new TranslatableString();
                // A single empty English entry, so lookups fall back to an empty string instead of
                // finding no entries at all.
                tS.languageDatabaseEntry = new LanguageDatabaseEntry { languageEntries = new List<LanguageEntry> { new LanguageEntry { language = LanguageSubset.English, content = string.Empty } } };
                return tS;
            }
        }

        public string Value
        {
            get
            {
                return GetCurrentLaguageString();
            }
        }

        public string GetDefaultLanguageString()
        {
            if (languageDatabaseEntry.languageEntries.Count > 0)
            {
                return languageDatabaseEntry.languageEntries[0].content;
            }

            return string.Empty;
        }

        public string GetTranslatedString(LanguageSubset language)
        {
            // If a language appears twice, the first matching entry wins; with English "Hi {0}"
            // and German "Hallo {0}", a French request falls through to "Hi {0}".
            foreach (var languageEntry in languageDatabaseEntry.languageEntries)
            {
                if (language == languageEntry.language)
                {
                    return languageEntry.content;
                }
            }

            if (languageDatabaseEntry.languageEntries.Count > 0)
            {
                return languageDatabaseEntry.languageEntries[0].content;
            }

            return string.Empty;
        }

        public string GetTranslatedString(LanguageSubset language, params string[] p)
        {
            var format = GetTranslatedString(language);

            if (p != null)
            {
                // A bad format or too few arguments, such as "Hi {0}" with an empty array, is
                // logged and the unformatted text is returned.
                try
                {
                    format = string.Format(format, p);
                }
                catch(FormatException e)
                {
                    Debug.LogError(e.Message);
                }
            }

            return format;
        }

        public string GetCurrentLaguageString()
        {
            return GetTranslatedString(CurrentLanguage.Language);
        }

        public string GetCurrentLaguageString(params string[] p)
        {
            return GetTranslatedString(CurrentLanguage.Language, p);
        }

        public static implicit operator string(TranslatableString translatableString)
        {
            return translatableString.Value;
        }
    }
}
