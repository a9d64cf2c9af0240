/*
 * Shows the localized country names of a CountriesAsset in a Dropdown and maps each option index
 * to a country code. The options are rebuilt on enable, in Start and on every language change, and
 * each rebuild reselects the asset's current country. A user choice sets that country on the asset
 * and raises countrySelected, while Seek selects a country by name prefix.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class CountriesDropdown : MonoBehaviour
{
    [SerializeField]
    private Dropdown dropdown;
    [SerializeField]
    private SceneAgnostic.IntegerVariable countryIndex;
    [SerializeField]
    private SceneAgnostic.ProjectEvent countrySelected;
    [SerializeField]
    private CountriesAsset countriesAsset;
    /// <summary>
    /// Kept in the same order as the dropdown options, so options[i] names countries[i]; every
    /// CreateDropdown call rebuilds it.
    /// </summary>
    List<CountryEntryLocalized> countries;

    private void Start()
    {
        CreateDropdown();
        // The listener is added after CreateDropdown, so the initial selection does not call
        // SaveCountryChoice.
        dropdown.onValueChanged.AddListener(SaveCountryChoice);
    }

    void CreateDropdown()
    {
        dropdown.options.Clear();
        countries = countriesAsset.CountriesOrderedCopy;
        dropdown.AddOptions(countries.Select(c => c.countryName.Value).ToList());
        SetDropdownIndex();
    }

    private void OnEnable()
    {
        CreateDropdown();
        Localization.CurrentLanguage.Changed += CurrentLanguage_Changed;
    }

    private void OnDisable()
    {
        Localization.CurrentLanguage.Changed -= CurrentLanguage_Changed;
    }

    private void CurrentLanguage_Changed(Localization.LanguageSubset obj)
    {
        CreateDropdown();
    }


    public void SetDropdownIndex()
    {
        dropdown.value = GetOrderedCountriesCurrentCountryIndex(countriesAsset.CurrentCountry.code);
    }
    private int GetOrderedCountriesCurrentCountryIndex(string countryCode)
    {
        for (int i = 0; i < countries.Count; i++)
        {
            if (countries[i].code == countryCode)
                return i;
        }
        // A code that is not in the list falls back to the first entry.
        return 0;
    }
    void SaveCountryChoice(int index)
    {
        countriesAsset.SetCountryByCountryCode(countries[index].code);
        countrySelected.Raise();
    }

    public void Seek(string keyword)
    {
        if (keyword.Length < 1)
            return;

        for(int i = 0; i < dropdown.options.Count; i++)
        {
            var text = dropdown.options[i].text;
            if (text.Length < keyword.Length)
                continue;

            // The match is a case-insensitive prefix, and the first matching option wins: "ge"
            // picks the first name that starts with "Ge".
            if (text.Substring(0,keyword.Length).ToLower() == keyword.ToLower())
            {
                // The change event saves the choice, once.
                dropdown.value = i;
                break;
            }
        }
    }

    public void OnDropdownOpened()
    {
        StartCoroutine(FocusOnSelectedCountryInDropdown());
    }
    IEnumerator FocusOnSelectedCountryInDropdown()
    {
        yield return new WaitForSeconds(0.2f);
        var list = dropdown.GetComponentInChildren<ScrollRect>();
        if (list)
        {
            // 1 is the top of the list, so value 5 of 20 options gives 1 - 5/20 = 0.75.
            list.verticalNormalizedPosition = 1 - (float)dropdown.value / dropdown.options.Count;
        }
    }
}
