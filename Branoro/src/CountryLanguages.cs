using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The country-language file: which language each lower-case country code speaks.
/// </summary>
[Serializable]
public class CountryLanguages
{
    public List<CountryLanguage> cl = new List<CountryLanguage>();
}

[Serializable]
public class CountryLanguage
{
    public string country_code_name;
    public string lang_name;
}

[Serializable]
public class LangCountryMap
{
    public SystemLanguage systemLanguage;
}
