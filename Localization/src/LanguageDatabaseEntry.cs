/*
 * Serializable data for one localized string: a key plus per-language texts, which
 * TranslatableString searches in list order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Localization
{
    [Serializable]
    public class LanguageDatabaseEntry
    {
        public string key;
        public List<LanguageEntry> languageEntries = new List<LanguageEntry>();
    }

    [Serializable]
    public class LanguageEntry
	{
        public LanguageSubset language;
        public string content;
	}
}
