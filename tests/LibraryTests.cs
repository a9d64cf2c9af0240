/*
 * Checks library scripts directly in an in-process InApp host, without scripted runs: language
 * switching, labels that follow the language, string formatting, popup routing, message
 * replacement and the shipped countries list. xUnit builds a new LibraryTests for each test and
 * disposes it afterwards, so each test gets its own InApp and its own Logs.
 */
using System;
using System.IO;
using Branoro.Popups;
using Localization;
using UnityEngine;
using Xunit;

/// <summary>The rules under the jobs that the example has no way to reach: checked on the scripts themselves.</summary>
public class LibraryTests : IDisposable
{
    readonly InApp app = new InApp();

    public void Dispose() => app.Dispose();

    [Fact]
    public void ChangeLanguageTakesExactNamesAndIgnoresAnIndexPastTheEnd()
    {
        var changer = new GameObject("x").AddComponent<ChangeLanguageComponent>();
        changer.ChangeLanguage("Russian");
        Assert.Equal(LanguageSubset.Russian, CurrentLanguage.Language);
        Assert.Throws<ArgumentException>(() => changer.ChangeLanguage("russian"));
        Assert.Throws<ArgumentException>(() => changer.ChangeLanguage("Klingon"));
        // An index past the end is ignored, as the test's name says: the language stays Russian,
        // while index 0 then selects English.
        changer.ChangeLanguage(6);
        Assert.Equal(LanguageSubset.Russian, CurrentLanguage.Language);
        changer.ChangeLanguage(0);
        Assert.Equal(LanguageSubset.English, CurrentLanguage.Language);
    }

    [Fact]
    public void ALabelWithoutAStringKeepsItsTextAndTheOthersStillFollowTheLanguage()
    {
        var blank = new GameObject("blank").AddComponent<TranslatableUiText>();
        blank.GetComponent<UnityEngine.UI.Text>().text = "kept";
        // A null Translatable is the case under test: this label must keep the text set just above
        // when the language changes.
        blank.Translatable = null;
        var label = new GameObject("label").AddComponent<TranslatableUiText>();
        label.Translatable = Example.Kit.Words("Hello", "Hallo");
        CurrentLanguage.Language = LanguageSubset.German;
        Assert.Equal("kept", blank.GetComponent<UnityEngine.UI.Text>().text);
        Assert.Equal("Hallo", label.GetComponent<UnityEngine.UI.Text>().text);
        // CurrentLanguage is static, so it is put back to English for the tests that follow.
        CurrentLanguage.Language = LanguageSubset.English;
    }

    [Fact]
    public void ParametersAreFilledAndABadFormatIsLoggedAndShownUnformatted()
    {
        var text = Example.Kit.Words("Hi {0}", "Hallo {1}");
        Assert.Equal("Hi Ann", text.GetTranslatedString(LanguageSubset.English, "Ann"));
        // The German form names {1} while only one argument is passed, so formatting fails: the
        // raw template comes back and an Error line is logged.
        Assert.Equal("Hallo {1}", text.GetTranslatedString(LanguageSubset.German, "Ann"));
        Assert.Contains(app.Logs, l => l.StartsWith("Error: "));
        // French gets the English form, the first one passed to Words.
        Assert.Equal("Hi Ann", text.GetTranslatedString(LanguageSubset.French, "Ann"));
    }

    [Fact]
    public void AnAlertGoesToTheLastEnabledHandlerEvenWhenAnEarlierOneLeavesAndWithoutOneIsDroppedWithAWarning()
    {
        var manager = ScriptableObject.CreateInstance<PopupsManager>();
        var shown = new System.Collections.Generic.List<string>();
        GameObject Handler(string name)
        {
            // The object is built inactive so that manager and onDisplay are set on the
            // PopupHandler before SetActive(true) enables it.
            var go = Example.Kit.Obj(name, (Transform)null, false);
            var onDisplay = new PopupDataEvent();
            onDisplay.AddListener(data => shown.Add(name + ": " + data.bodyMessage));
            Example.Kit.Add<PopupHandler>(go, ("manager", manager), ("onDisplay", onDisplay));
            go.SetActive(true);
            return go;
        }
        var earlier = Handler("earlier");
        var later = Handler("later");
        // The handler that registered first leaves, and the alert must still reach the later one.
        earlier.SetActive(false);
        manager.DisplayPopup("Hello");
        Assert.Equal(new[] { "later: Hello" }, shown);
        // With no enabled handler left, the alert is dropped: shown keeps its one entry and a
        // warning is logged.
        later.SetActive(false);
        manager.DisplayPopup("Again");
        Assert.Single(shown);
        Assert.Contains("Warning: No handler for alert popup", app.Logs);
    }

    [Fact]
    public void ANewerMessageReplacesTheOlder()
    {
        var go = new GameObject("Messages");
        var ui = go.AddComponent<MessagesUI>();
        ui.wrapper = new GameObject("Box");
        ui.title = go.AddComponent<UnityEngine.UI.Text>();
        ui.body = new GameObject("Body").AddComponent<UnityEngine.UI.Text>();
        // Both messages go through the static MessagesManager to this one MessagesUI; the first
        // argument lands in body and the second in title, as the asserts read.
        MessagesManager.OpenMessage("first", "One");
        MessagesManager.OpenMessage("second", "Two");
        Assert.Equal("Two", ui.title.text);
        Assert.Equal("second", ui.body.text);
        UnityEngine.Object.DestroyImmediate(go);
    }

    [Fact]
    public void TheShippedCountriesListHoldsEveryIsoCountry()
    {
        var countries = CountriesJsonParser.CountriesList.countries;
        Assert.Equal(249, countries.Count);
        Assert.Contains(countries, c => c.code == "IT" && c.name == "Italy");
    }
}
