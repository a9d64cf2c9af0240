/*
 * Switches the global language from UI events, by enum name or by list position; both paths assign
 * CurrentLanguage.Language, whose setter saves and broadcasts the choice.
 */
using System;
using System.Linq;
using UnityEngine;

namespace Localization
{
    public class ChangeLanguageComponent : MonoBehaviour
    {
        public void ChangeLanguage(string language)
        {
            CurrentLanguage.Language = (LanguageSubset)Enum.Parse(typeof(LanguageSubset), language);
        }

        public void ChangeLanguage(int index)
        {
            var allLanguages = Enum.GetValues(typeof(LanguageSubset)).Cast<LanguageSubset>().ToArray();

            // Indexes past the end of the list are ignored.
            if (allLanguages.Length <= index) return;

            CurrentLanguage.Language = allLanguages[index];
        }
    }
}
