/*
 * Parses the "countries" text resource into a CountriesList of entries, each with a name, code,
 * system language and index.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class CountriesJsonParser
{
    public static CountriesList CountriesList
    {
        get
        {
            // Every read loads and parses the resource again and returns a new list.
            return JsonUtility.FromJson<CountriesList>(Resources.Load("countries").ToString());
        }
    }
}

[System.Serializable]
public class CountriesList
{
    public List<CountryEntry> countries = new List<CountryEntry>();
}
[System.Serializable]
public class CountryEntry
{
    public string name;
    public string code;
    public SystemLanguage sysLang;
    public int index;

    public override string ToString()
    {
        return string.Format("Country: {0} ({1})", name, code);
    }
}
