/*
 * Fills a dropdown with every LanguageSubset name and preselects the current language.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class LanguageDropdown : MonoBehaviour
{
    public Dropdown dropdown;

    private void Start()
    {
        dropdown.ClearOptions();
        dropdown.AddOptions(System.Enum.GetNames(typeof(Localization.LanguageSubset)).ToList());
        // GetNames and GetValues list members in the same order, so index i of types matches
        // option i.
        var types = System.Enum.GetValues(typeof(Localization.LanguageSubset)).Cast<Localization.LanguageSubset>().ToArray();

        int currentIndex = 0;
        for(int i = 0; i < types.Length; i++)
        {
            if(types[i]== Localization.CurrentLanguage.Language)
            {
                currentIndex = i;
                break;
            }
        }

        // Stays on the first option if the current language is not found.
        dropdown.value = currentIndex;
    }
}
