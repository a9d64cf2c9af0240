/*
 * Makes a translatable string a reusable asset created from the editor's Localization/String menu;
 * StringValue reads it in the current language.
 */
using System;
using UnityEngine;

namespace Localization
{
    [CreateAssetMenu(menuName = "Localization/String")]
    public class TranslatableStringAsset : ScriptableObject
    {
        public TranslatableString translatableString;

        public string StringValue
        {
            get
            {
                return translatableString.Value;
            }
        }
    }
}
