/*
 * Holds the list of localized country entries and tracks the selected one through a shared
 * IntegerVariable index. The selection is persisted by country code in PlayerPrefs:
 * SaveCurrentCountry and SetCountryByCountryCode write it, and LoadCurrentCountry restores it.
 * With nothing saved, LoadCurrentCountry picks the first country whose systemLanguage matches the
 * device language. Two editor context-menu actions move the list to and from JSON through
 * CountriesJsonTransferrable, which also carries a legend of names and numbers for SystemLanguage
 * values.
 */
using Localization;
using SceneAgnostic;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

[CreateAssetMenu(menuName ="Localization/Countries")]
public class CountriesAsset : ScriptableObject
{
    /// <summary>
    /// Shared index into countries; CurrentCountry reads it and throws if it is out of range.
    /// </summary>
    [SerializeField] private IntegerVariable currentCountryIndex;
    /// <summary>
    /// Fills langCodes with six pairs of a name and a SystemLanguage number, kept as a readable
    /// legend beside the serialized countries.
    /// </summary>
    public CountriesAsset()
    {
        langCodes = new List<LangCodesLegend>();
        langCodes.Add(new LangCodesLegend("English", (int)SystemLanguage.English));
        langCodes.Add(new LangCodesLegend("German", (int)SystemLanguage.German));
        langCodes.Add(new LangCodesLegend("Italian", (int)SystemLanguage.Italian));
        langCodes.Add(new LangCodesLegend("French", (int)SystemLanguage.French));
        langCodes.Add(new LangCodesLegend("Russian", (int)SystemLanguage.Russian));
        langCodes.Add(new LangCodesLegend("Portuguese", (int)SystemLanguage.Portuguese));
    }
    [SerializeField] List<LangCodesLegend> langCodes;
    [SerializeField]
    List<CountryEntryLocalized> countries;
    public List<CountryEntryLocalized> Countries => countries;
    /// <summary>
    /// Returns a new list sorted by the localized name; the stored order, which the index refers
    /// to, is left unchanged.
    /// </summary>
    public List<CountryEntryLocalized> CountriesOrderedCopy => new List<CountryEntryLocalized>(countries.OrderBy(c => c.countryName.Value));
    public CountryEntryLocalized CurrentCountry => countries[currentCountryIndex.Value];

    public void SaveCurrentCountry()
    {
        // Stores the code rather than the index, so the saved choice does not depend on list
        // order.
        PlayerPrefs.SetString("current_country_code",CurrentCountry.code);
    }
    public void LoadCurrentCountry()
    {
        if (PlayerPrefs.HasKey("current_country_code"))
        {
            string code = PlayerPrefs.GetString("current_country_code");
            // A saved code that matches no country resolves to index 0, the first country.
            currentCountryIndex.Value = GetIndexByCountryCode(code);
        }
        else
        {
            // finding a contry that corresponds to device's language
            for(int i = 0; i < countries.Count; i++)
            {
                if (countries[i].systemLanguage == Application.systemLanguage)
                {
                    currentCountryIndex.Value = i;
                    break;
                }
            }
        }
    }
    public CountryEntryLocalized GetCountryByCountryCode(string countryCode) => countries[GetIndexByCountryCode(countryCode)];

    /// <summary>
    /// Linear, case-sensitive search on code. It returns 0 when nothing matches, so a miss looks
    /// the same as the first country.
    /// </summary>
    public int GetIndexByCountryCode(string countryCode)
    {
        for(int i = 0; i < countries.Count; i++)
        {
            if (countries[i].code == countryCode) return i;
        }
        return 0;
    }
    public void SetCountryByCountryCode(string countryCode)
    {
        int index = GetIndexByCountryCode(countryCode);
        currentCountryIndex.Value = index;
        SaveCurrentCountry();
    }
    [ContextMenu("SerializeToJSON()")]
    private void SerializeToJSON()
    {
        // Wraps the list in an object root for JsonUtility; the wrapper's constructor adds the
        // language legend.
        var transferrable = new CountriesJsonTransferrable()
        {
            countries = countries
        };
        var json = JsonUtility.ToJson(transferrable);
        // Written to countries.json in the persistent data path, replacing any earlier file.
        File.WriteAllText(Path.Combine(Application.persistentDataPath, "countries.json"), json);
    }

    [SerializeField]
    TextAsset translatedCountriesJson;

    [ContextMenu("CountriesFromTranslatedJSON()")]
    private void CountriesFromTranslatedJSON()
    {
        var from = JsonUtility.FromJson<CountriesJsonTransferrable>(translatedCountriesJson.text);
        // Replaces the list with the translated entries sorted by code. The value in
        // currentCountryIndex may then point to a different country until LoadCurrentCountry
        // resolves the saved code.
        countries = new List<CountryEntryLocalized>(from.countries.OrderBy(c=>c.code));
    }
}

/// <summary>
/// Pairs a language name with the integer value of its SystemLanguage, because JsonUtility writes
/// enums as numbers.
/// </summary>
[System.Serializable]
public struct LangCodesLegend
{
    public string langName;
    public int langCode;

    public LangCodesLegend(string name, int code)
    {
        langName = name;
        langCode = code;
    }
}

/// <summary>
/// JSON root for exporting and importing countries, carrying the same six-entry language legend as
/// CountriesAsset.
/// </summary>
[System.Serializable]
public class CountriesJsonTransferrable
{
    public CountriesJsonTransferrable()
    {
        langCodes = new List<LangCodesLegend>();
        langCodes.Add(new LangCodesLegend("English", (int)SystemLanguage.English));
        langCodes.Add(new LangCodesLegend("German", (int)SystemLanguage.German));
        langCodes.Add(new LangCodesLegend("Italian", (int)SystemLanguage.Italian));
        langCodes.Add(new LangCodesLegend("French", (int)SystemLanguage.French));
        langCodes.Add(new LangCodesLegend("Russian", (int)SystemLanguage.Russian));
        langCodes.Add(new LangCodesLegend("Portuguese", (int)SystemLanguage.Portuguese));
    }
    public List<LangCodesLegend> langCodes;
    public List<CountryEntryLocalized> countries;
}
