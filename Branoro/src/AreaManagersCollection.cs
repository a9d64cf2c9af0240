/*
 * Holds the list of area managers and two editor tools. RawCountriesToListOfCodes turns each
 * manager's free-text country list into country codes by matching names against the countries
 * asset. ExportAreaManagers copies every manager into plain structs, adds each country's
 * default-language name, and writes the result as JSON to managers.json in the persistent data
 * path.
 */
using System.Collections.Generic;
using UnityEngine;
using System.IO;

[CreateAssetMenu(menuName = "Contacts/Area Manager Collection")]
public class AreaManagersCollection : ScriptableObject
{
    [SerializeField]
    private CountriesAsset countriesAsset;

    [Space]
    public List<AreaManager> managers;

    /// <summary>
    /// Plain serializable structs mirror the manager data so that JsonUtility writes the values
    /// themselves rather than asset references.
    /// </summary>
    [System.Serializable]
    struct AreaManagerCollectionPortable {
        public List<AreaManagerPortable> managers;
    }
     [System.Serializable]
    struct AreaManagerPortable {
        public string firstName;
        public string secondName;
        public string email;

        public List<AreaManagerCountryPortable> countries;
    }    
    [System.Serializable]
    struct AreaManagerCountryPortable {
        public string countryCode;
        public string countryNameInEnglish;
    }


    [ContextMenu("ExportAreaManagers")]
    private void ExportAreaManagers()
    {
        //First create AreaManagerCollectionPortable
        AreaManagerCollectionPortable areaManagerCollectionPortable = new AreaManagerCollectionPortable();
        areaManagerCollectionPortable.managers = new List<AreaManagerPortable>();

        foreach (AreaManager manager in managers)
        {
            AreaManagerPortable areaManagerPortable = new AreaManagerPortable();
            areaManagerPortable.firstName = manager.firstName;
            areaManagerPortable.secondName = manager.secondName;
            areaManagerPortable.email = manager.email;
            areaManagerPortable.countries = new List<AreaManagerCountryPortable>();
            
            foreach(string countryCode in manager.countryCodes)
            {
                // Each stored code is looked up again to get its default-language name for the
                // export.
                CountryEntryLocalized entry = countriesAsset.GetCountryByCountryCode(countryCode);
                areaManagerPortable.countries.Add(new AreaManagerCountryPortable()
                {
                    countryCode = countryCode,
                    countryNameInEnglish = entry.countryName.GetDefaultLanguageString()
                });

            }
            areaManagerCollectionPortable.managers.Add(areaManagerPortable);
        }
         
        string jsonToSend = JsonUtility.ToJson(areaManagerCollectionPortable);

        // Each export overwrites any earlier managers.json.
        File.WriteAllText(Application.persistentDataPath + "/managers.json", jsonToSend);

    }

    [ContextMenu ("RawCountriesToListOfCodes()")]
    private void RawCountriesToListOfCodes()
    {
        List<CountryEntryLocalized> countries = countriesAsset.Countries;

        foreach (AreaManager manager in managers)
        {
            // Trim only strips the ends, so inner pieces keep their spaces: "Italy, France" splits
            // into "Italy" and " France".
            string rawCountriesTrimmed = manager.rawCountries.Trim();
            string[] rawCountriesArray = rawCountriesTrimmed.Split(',');
            // Counts the raw pieces, not the matched codes, so it can differ from
            // countryCodes.Count.
            manager.countriesNumber = rawCountriesArray.Length;
            manager.countryCodes.Clear(); 

            foreach (CountryEntryLocalized currentCountry in countries)
            {
                // Names are compared using the first language entry of each country.
                string currentName = currentCountry.countryName.languageDatabaseEntry.languageEntries[0].content;
                foreach (string rawCountryName in rawCountriesArray)
                {
                    // The match works in either direction, so " France" still matches "France". A
                    // piece that is part of several names adds all of them. An empty piece, as
                    // from a trailing comma, is contained in every name and adds every country.
                    if (currentName.Contains(rawCountryName) || rawCountryName.Contains(currentName))
                    {
                        // Several pieces can hit the same country; this keeps each code only once.
                        if (!manager.countryCodes.Contains(currentCountry.code))
                        {
                            manager.countryCodes.Add(currentCountry.code);
                        }
                    }
                }
            }
        }
    }
}
