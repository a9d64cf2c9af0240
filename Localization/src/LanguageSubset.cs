/*
 * Lists the supported languages, each numerically equal to its SystemLanguage, so casts to that
 * enum and to the stored int round-trip.
 */
using System;
using UnityEngine;

namespace Localization
{
    [Serializable]
    public enum LanguageSubset
    {
        English = SystemLanguage.English,
        German = SystemLanguage.German,
        Italian = SystemLanguage.Italian,
        French = SystemLanguage.French,
        Russian = SystemLanguage.Russian,
        Portuguese = SystemLanguage.Portuguese
    }
}
