/*
 * Lets the user pick a brochure language from a dropdown and opens the matching brochure URL of a
 * machine asset. The dropdown labels and the index-to-language list both come from brochureMap's
 * values and keys, which enumerate in matching order, so dropdown index i is map entry i. At start
 * the entry is chosen from the app language, or from the current country's system language when
 * that gives index 0. Later app language changes reselect it through the Changed event.
 */
using SceneAgnostic;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class Brochure
{
    public BrochureLanguage lang;
    public string url;
}

public class MarketingLanguage : MonoBehaviour
{
    [SerializeField]
    private Dropdown languageDropdown;
    [SerializeField]
    BrochureLanguage currentBrochureLang;
    List<BrochureLanguage> brochureLanguages;

    [SerializeField]
    CountriesAsset countriesAsset;
    [SerializeField]
    Text buttonText;

    /// <summary>
    /// Entry order sets the dropdown positions that the hard-coded indices below assume: UKMetric
    /// 0, UKImperial 1, DE 2, IT 3, BR 4, ES 5, RU 6, FR 7.
    /// </summary>
    Dictionary<BrochureLanguage, string> brochureMap = new Dictionary<BrochureLanguage, string>()
    {
        { BrochureLanguage.UKMetric, "English (Metric units)" },
        { BrochureLanguage.UKImperial, "English (Imperial units)" },
        { BrochureLanguage.DE, "Deutsche" },
        { BrochureLanguage.IT, "Italiano" },
        { BrochureLanguage.BR, "Português (BR)" },
        { BrochureLanguage.ES, "Español" },
        { BrochureLanguage.RU, "Русский" },
        { BrochureLanguage.FR, "Français" },
    };

    void Start()
    {
        List<string> brochureNames = brochureMap.Values.ToList();
        brochureLanguages = brochureMap.Keys.ToList();
        languageDropdown.AddOptions(brochureNames);

        languageDropdown.onValueChanged.AddListener(OnBrochureLanguageChanged);
        // Setting the value it already has fires no change, so the start value is shown here.
        OnBrochureLanguageChanged(languageDropdown.value);
        // Index 0 also means no match, so English and unmapped app languages defer to the
        // country's system language. That path can pick Spanish, and it maps Belarusian and
        // Ukrainian to Russian.
        int index = GetBrochureIndexByLanguage(Localization.CurrentLanguage.Language);
        if (index == 0)
            SetBroscureLanguageFromAppLanguage();
        else
            this.languageDropdown.value = index;
    }

    void OnEnable()
    {
        Localization.CurrentLanguage.Changed += CurrentLanguage_Changed;
    }
    void OnDisable()
    {
        Localization.CurrentLanguage.Changed -= CurrentLanguage_Changed;
    }

    /// <summary>
    /// Reselects the entry on each app language change. Unmapped languages go to index 0 here,
    /// without the country fallback used at start.
    /// </summary>
    void CurrentLanguage_Changed(Localization.LanguageSubset lang)
    {
        int index = GetBrochureIndexByLanguage(lang);
        languageDropdown.value = index;
    }

    /// <summary>
    /// Returns the dropdown position for an app language using brochureMap's order. Any language
    /// not listed, Spanish included, gives 0, the metric English entry.
    /// </summary>
    int GetBrochureIndexByLanguage(Localization.LanguageSubset lang)
    {
        int index;
        switch (lang)
        {
            case Localization.LanguageSubset.Italian:
                index = 3;
                break;
            case Localization.LanguageSubset.German:
                index = 2;
                break;
            case Localization.LanguageSubset.Portuguese:
                index = 4;
                break;
            case Localization.LanguageSubset.Russian:
                index = 6;
                break;
            case Localization.LanguageSubset.French:
                index = 7;
                break;
            default:
                index = 0;
                break;
        }
        return index;
    }

    /// <summary>
    /// Maps a dropdown index to its brochure language and shows that entry's label on the button.
    /// </summary>
    void OnBrochureLanguageChanged(int i)
    {
        currentBrochureLang = brochureLanguages[i];
        buttonText.text = brochureMap[currentBrochureLang];
    }


    /// <summary>
    /// Uses the same positions as GetBrochureIndexByLanguage, plus Spanish at 5 and Belarusian and
    /// Ukrainian sharing Russian at 6. Setting the dropdown value calls OnBrochureLanguageChanged
    /// only when the value differs.
    /// </summary>
    public void SetBroscureLanguageFromAppLanguage()
    {
        int index = 0;
        switch (countriesAsset.CurrentCountry.systemLanguage)
        {
            case SystemLanguage.Italian:
                index = 3;
                break;
            case SystemLanguage.German:
                index = 2;
                break;
            case SystemLanguage.Portuguese:
                index = 4;
                break;
            case SystemLanguage.Spanish:
                index = 5;
                break;
            case SystemLanguage.Russian:
            case SystemLanguage.Belarusian:
            case SystemLanguage.Ukrainian:
                index = 6;
                break;
            case SystemLanguage.French:
                index = 7;
                break;
            default:
                index = 0;
                break;
        }
        this.languageDropdown.value = index;
    }

    /// <summary>
    /// Falls back to the machine's first brochure when none has the chosen language.
    /// </summary>
    public void OpenPDF(CydazoMachine cydazoMachine)
    {
        Application.OpenURL(cydazoMachine.GetBrochure(currentBrochureLang).url);
    }
}
