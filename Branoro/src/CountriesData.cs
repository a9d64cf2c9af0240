/*
 * Editor tools that build country data from two JSON text assets. ParseJson loads the countries,
 * setting each entry's sysLang to English and its index to its list position. PopulateCL loads the
 * country-language table. CreateSysLangCodeMap then sets each country's sysLang from that table,
 * so it must run after both. GetCountry reads the result at run time.
 */
using Localization;
using SceneAgnostic;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[CreateAssetMenu(menuName = "Data/Countries")]
public class CountriesData : ScriptableObject
{
    public List<CountryEntry> countries;
    public CountryLanguages CL;
    [Space]
    public TextAsset countries_languages_json;
    public TextAsset countries_json;
    public List<LangCountryMap> mainCountries = new List<LangCountryMap>();

    [ContextMenu("Prepare Main Countries")]
    void PopulateMainCountries()
    {
        mainCountries.Clear();
        // Adds one entry for each integer from 0 through 43 cast to SystemLanguage, after clearing
        // earlier entries.
        for (int i = 0; i < 44; i++) //ALL LANGUAGES
        {
            var item = new LangCountryMap()
            {
                systemLanguage = (SystemLanguage)i,
            };
            mainCountries.Add(item);
        }
    }

    public CountryEntry GetCountry(int index)
    {
        // Returns null for an index at or past the end; a negative index still throws.
        if (countries.Count <= index)
        {
            return null;
        }
        return countries[index];

    }

    [ContextMenu("PopulateCL")]
    void PopulateCL()
    {
        CL = JsonUtility.FromJson<CountryLanguages>(countries_languages_json.text);
    }

    [ContextMenu("CreateSysLangCodeMap()")]
    void CreateSysLangCodeMap()
    {
        for (int c = 0; c < countries.Count; c++)
        {
            CountryEntry country = countries[c];
            // The lowered code is compared exactly with country_code_name, so table codes only
            // match when stored in lower case.
            string country_code = country.code.ToLower();
            foreach (var item in CL.cl)
            {
                // Every matching table entry overwrites sysLang, so the last match wins.
                if (item.country_code_name == country_code)
                {
                    try
                    {
                        // Case-insensitive enum parse; a lang_name that is not a SystemLanguage
                        // name falls back to English.
                        country.sysLang = (SystemLanguage)Enum.Parse(typeof(SystemLanguage), item.lang_name, true);
                    }
                    catch (Exception)
                    {
                        country.sysLang = SystemLanguage.English;
                    }
                }
            }
        }
    }

    [ContextMenu("Parse JSON")]
    void ParseJson()
    {
        var list = JsonUtility.FromJson<CountriesList>(countries_json.text);
        countries = list.countries;
        for (int i = 0; i < countries.Count; i++)
        {
            countries[i].sysLang = SystemLanguage.English;
            // index mirrors the position in the freshly parsed list.
            countries[i].index = i;
        }
    }
}

/// <summary>
/// Country record used by CountriesAsset: code is its lookup and persistence key, and
/// systemLanguage is compared with the device language when nothing is saved.
/// </summary>
[Serializable]
public class CountryEntryLocalized
{
    public string code;
    public TranslatableString countryName;
    public SystemLanguage systemLanguage;
    public LanguageSubset languageSubset;
}
