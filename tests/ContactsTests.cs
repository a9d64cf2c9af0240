/*
 * Tests of the contacts and brochures screens and of the Inspector menu tools, each running the
 * program from a fresh or reused phone folder, some with --lang to set the device language.
 * Screens are read after a named command with After or by position with Steps, and written files
 * are read straight from the phone folder.
 */
using System.IO;
using Xunit;
using static App;

/// <summary>Country choice, the area manager's card, brochures and the Inspector data tools.</summary>
public class ContactsTests
{
    /// <summary>
    /// Ends with wait 1, so After(output, "wait 1") gives the opened contacts screen.
    /// </summary>
    const string ToContacts = "click MenuButton; click Contacts; wait 1; ";

    [Fact]
    public void TheCountryFollowsTheDeviceAndAChoiceIsKeptAfterARestart()
    {
        var phone = NewPhone();
        var output = Run(phone, ToContacts + "select Country Germania", "--lang", "Italian");
        var first = After(output, "wait 1");
        Assert.Contains("dropdown Country = \"Italia\"", first);
        Assert.Contains("text Name \"Marco Rossi\"", first);
        Assert.Contains("text Avatar \"MR\"", first);
        Assert.Contains("text Name \"Hanna Weber\"", After(output, "select Country Germania"));
        // Same phone folder as the first run, so the country chosen there must come back from what
        // that run saved.
        var again = After(Run(phone, ToContacts, "--lang", "Italian"), "wait 1");
        Assert.Contains("dropdown Country = \"Germania\"", again);
    }

    [Fact]
    public void SeekFindsACountryByPrefixAndTheEmailOpensWithItsSubject()
    {
        // Steps index 0 is the start screen, then one per command: 1 MenuButton, 2 Contacts, 3
        // wait 1, 4 after typing "bra", 5 after SendEmail and 6 after Seek is typed empty, where
        // Brazil stays chosen.
        var steps = Steps(Run(NewPhone(), ToContacts + "type Seek bra; click SendEmail; type Seek"));
        Assert.Contains("dropdown Country = \"Brazil\"", steps[4]);
        Assert.Contains("text Name \"Ana Silva\"", steps[4]);
        // The subject is URL-encoded, so its spaces appear as %20.
        Assert.Contains("phone opens: mailto:ana.silva@example.com?subject=Cydazo%20Gate%20AAP", steps[5]);
        Assert.Contains("dropdown Country = \"Brazil\"", steps[6]);
    }

    [Fact]
    public void AnUnknownStoredCountryFallsBackToTheFirstAndACountryWithoutManagerShowsTheDefault()
    {
        var phone = NewPhone();
        // A stored code that matches no country is planted before the program starts.
        File.WriteAllText(Path.Combine(phone, "PlayerPrefs.json"), "{\"current_country_code\":\"XX\"}");
        // Quotes keep a country name with a space as one argument of the command.
        var output = Run(phone, ToContacts + "select Country \"United States\"");
        Assert.Contains("dropdown Country = \"Italy\"", After(output, "wait 1"));
        Assert.Contains("text Name \"Sales Office\"", After(output, "select Country \"United States\""));
    }

    [Fact]
    public void TheBrochureFollowsTheLanguageAndAMissingOneFallsBackToTheFirst()
    {
        // In Steps, 4 is the first Open, 5 the choice of brochure option 6 and 6 the second Open,
        // which shows that a language without its own brochure opens the first one.
        var output = Run(NewPhone(), "click MenuButton; click Brochures; wait 1; click Open; select BrochureLanguage 6; click Open", "--lang", "German");
        var shown = After(output, "wait 1");
        Assert.Contains("dropdown BrochureLanguage = \"Deutsche\"", shown);
        Assert.Contains("button Open \"Deutsche\"", shown);
        var steps = Steps(output);
        Assert.Contains("phone opens: https://brochures.example/gate-de.pdf", steps[4]);
        Assert.Contains("button Open \"Русский\"", steps[5]);
        Assert.Contains("phone opens: https://brochures.example/gate-en-metric.pdf", steps[6]);
    }

    [Fact]
    public void WithoutABrochureInTheAppLanguageTheCountrysLanguageDecides()
    {
        var output = Run(NewPhone(), ToContacts + "select Country Brazil; click Back; wait 1; click MenuButton; click Brochures; wait 1; click Open");
        // wait 1 comes twice; reading from the last one gives the brochures screen and everything
        // after it.
        Assert.Contains("dropdown BrochureLanguage = \"Português (BR)\"", output.Substring(output.LastIndexOf("> wait 1")));
        Assert.Contains("phone opens: https://brochures.example/gate-br.pdf", After(output, "click Open"));
    }

    [Fact]
    public void TheDataToolsWriteAndFillWhatTheyShould()
    {
        var phone = NewPhone();
        // menu runs a named Inspector menu item of an object and inspect prints its serialized
        // data; the files they write land in the phone folder.
        var output = Run(phone, ToContacts + "menu AreaManagers ExportAreaManagers; menu AreaManagers RawCountriesToListOfCodes(); menu Ana PrintCodes(); "
            + "menu CountriesData \"Prepare Main Countries\"; menu CountriesData PopulateCL; menu CountriesData \"Parse JSON\"; menu CountriesData CreateSysLangCodeMap(); inspect CountriesData; "
            + "menu Countries SerializeToJSON(); menu Countries CountriesFromTranslatedJSON(); inspect Countries");
        var managers = File.ReadAllText(Path.Combine(phone, "managers.json"));
        Assert.Contains("{\"countryCode\":\"AT\",\"countryNameInEnglish\":\"Austria\"}", managers);
        Assert.Contains("log: BR, ES", After(output, "menu Ana PrintCodes()"));
        var data = After(output, "inspect CountriesData");
        Assert.Contains("{\"name\":\"Italy\",\"code\":\"IT\",\"sysLang\":21", data);
        Assert.Contains("{\"name\":\"Holy See\",\"code\":\"VA\",\"sysLang\":10", data);
        Assert.Contains("{\"name\":\"Ukraine\",\"code\":\"UA\",\"sysLang\":38", data);
        Assert.Equal(44, System.Text.RegularExpressions.Regex.Matches(data, "\"systemLanguage\"").Count);
        Assert.Contains("\"content\":\"Italy\"", File.ReadAllText(Path.Combine(phone, "countries.json")));
        Assert.Contains("\"countries\":[{\"code\":\"AT\"", After(output, "inspect Countries"));
    }
}
