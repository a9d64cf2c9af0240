/*
 * Asset for one area manager: contact details and the country codes they cover. The collection's
 * conversion step fills rawCountries, countriesNumber and countryCodes.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "Contacts/Area Manager")]
public class AreaManager : ScriptableObject
{
    public string rawCountries;
    public int countriesNumber;

    public string firstName;
    public string secondName;
    public string email;

    [SerializeField]
    public List<string> countryCodes;

    public bool IsAreaManagerOfCountry(string countryCode)
    {
        foreach (var code in countryCodes)
        {
            // Exact, case-sensitive match; an empty list matches no country.
            if (code == countryCode)
                return true;
        }
        return false;
    }

    [ContextMenu("PrintCodes()")]
    private void PrintCodes()
    {
        Debug.Log(string.Join(", ", countryCodes.ToArray()));
    }
}
