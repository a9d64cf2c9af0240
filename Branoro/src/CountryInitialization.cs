/*
 * Loads the current country into the shared CountriesAsset on Awake and saves it whenever
 * OnCountryChanged is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class CountryInitialization : MonoBehaviour
{
    [SerializeField]
    CountriesAsset countriesAsset;

    private void Awake()
    {
        countriesAsset.LoadCurrentCountry();
    }
    public void OnCountryChanged()
    {
        countriesAsset.SaveCurrentCountry();
    }

    [ContextMenu("ClearCountryIndexFromPlayerPrefs()")]
    void ClearCountryIndexFromPlayerPrefs()
    {
        // Editor context-menu helper that removes this PlayerPrefs key.
        PlayerPrefs.DeleteKey("current_country_code");
    }

}
