/*
 * Drives the app with scripted command strings and checks the printed screen text for language
 * choice, translation fallback, popups, messages, scene transitions and debug-only objects. Each
 * test makes a phone with NewPhone and passes it to Run with semicolon-separated commands and
 * optional flags such as --lang, --release and --returning. After and Split('>') cut out the text
 * that follows one command, so each assertion looks at that step's screen. Passing one phone
 * object to two Run calls tests a restart with settings kept.
 */
using System.IO;
using Xunit;
using static App;

/// <summary>Language, translated texts, popups, messages, scene transitions and the Main scene's helpers.</summary>
public class MainTests
{
    [Fact]
    public void LanguageFollowsTheDeviceAndAChoiceIsKeptAfterARestart()
    {
        // The same phone goes to both runs so the language choice is still stored. A fresh phone
        // with Spanish, which has no translation, shows the English title.
        var phone = NewPhone();
        var first = Run(phone, "select Language German", "--lang", "Italian");
        // The text before the first '>' is the startup screen, which follows the device language
        // Italian.
        Assert.Contains("text Title \"Benvenuto\"", first.Split('>')[0]);
        Assert.Contains("text Title \"Willkommen\"", After(first, "select Language German"));
        // An empty command string only starts the app, so German here can only come from the
        // stored choice.
        var again = Run(phone, "", "--lang", "Italian");
        Assert.Contains("dropdown Language = \"German\"", again);
        Assert.Contains("text Title \"Willkommen\"", again);
        Assert.Contains("text Title \"Welcome\"", Run(NewPhone(), "", "--lang", "Spanish"));
    }

    [Fact]
    public void AMissingTranslationFallsBackToTheFirstEntry()
    {
        // German has a subtitle translation but no hint translation, so Hint shows the first
        // entry, English.
        var screen = Run(NewPhone(), "", "--lang", "German");
        Assert.Contains("text Subtitle \"Biegemaschinen\"", screen);
        Assert.Contains("text Hint \"Tap a module\"", screen);
    }

    [Fact]
    public void APopupShowsItsTranslatedTextsAndOkRunsOnOkAndRemovesIt()
    {
        var output = Run(NewPhone(), "click Info; click Popups/Alert(Clone)/OK", "--lang", "Italian");
        var shown = After(output, "click Info");
        Assert.Contains("text Body \"Scansiona una macchina\"", shown);
        Assert.Contains("button OK \"Va bene\"", shown);
        var closed = After(output, "click Popups/Alert(Clone)/OK");
        Assert.Contains("log: PopupData. body: Scansiona una macchina", closed);
        // The log line repeats the body, so only the text from the first '[' onward is searched to
        // prove the popup is gone.
        Assert.DoesNotContain("Scansiona", closed.Substring(closed.IndexOf('[')));
    }

    [Fact]
    public void AMessageShowsItsTitleAndBody()
    {
        var screen = After(Run(NewPhone(), "menu Messages Test()"), "menu Messages Test()");
        Assert.Contains("text Title \"Title\"", screen);
        Assert.Contains("text Body \"Hello\"", screen);
    }

    [Fact]
    public void TheNextSceneAppearsOnlyAfterTheRippleHasEnlarged()
    {
        // After 0.3 seconds the next line still starts with [Main]. The further 0.4 seconds let
        // the ripple finish enlarging, and then Contacts appears with no enlarge animator.
        var output = Run(NewPhone(), "click MenuButton; click Contacts; wait 0.3; wait 0.4");
        Assert.Contains("animator enlarge", After(output, "click Contacts"));
        Assert.StartsWith("[Main]", After(output, "wait 0.3").Split('\n')[1]);
        var arrived = After(output, "wait 0.4");
        Assert.Contains("[Contacts]", arrived);
        Assert.DoesNotContain("enlarge", arrived);
    }

    [Fact]
    public void TheEditorChecksShowTheTestAlertAndRippleWhereTheMouseGoesDown()
    {
        // The mouse goes down at 300, 400, so the ripple is placed there with z 0. After one
        // second the enlarge animator is no longer listed.
        var output = Run(NewPhone(), "menu PopupsManager \"TestAlert()\"; mouse 300 400 down; mouse 300 400 up; wait 1");
        Assert.Contains("text Body \"Alerts work\"", After(output, "menu PopupsManager \"TestAlert()\""));
        Assert.Contains("Ripple at (300.00, 400.00, 0.00) rot (0.00, 0.00, 0.00) scale (1.00, 1.00, 1.00) animator enlarge", After(output, "mouse 300 400 down"));
        Assert.DoesNotContain("enlarge", After(output, "wait 1"));
    }

    [Fact]
    public void DebugAndFirstLaunchObjectsFollowTheirSettingsAndStartupFiresOnce()
    {
        // Without --release or --returning, the debug and first-launch texts show. The regex
        // expects exactly one "event without params" line during a second of waiting.
        var debug = Run(NewPhone(), "wait 1");
        Assert.Contains("text DebugInfo", debug);
        Assert.Contains("text FirstLaunchTips", debug);
        Assert.Single(System.Text.RegularExpressions.Regex.Matches(debug, "event without params"));
        var release = Run(NewPhone(), "", "--release", "--returning");
        Assert.DoesNotContain("DebugInfo", release);
        Assert.DoesNotContain("FirstLaunchTips", release);
    }

    [Fact]
    public void ToggleRedShowsTheToggleState()
    {
        // Each toggle flips the state: first on, red, with handle offset 28; then off, grey, with
        // handle 0.
        var output = Run(NewPhone(), "toggle Push; toggle Push");
        Assert.Contains("toggle Push on (red) handle 28", output.Split('>')[0]);
        Assert.Contains("toggle Push off (grey) handle 0", output.Split('>')[1]);
    }

    [Fact]
    public void TheSelectorsBackClosesItselfOrReopensTheModules()
    {
        // Opened directly through AR3D, Back closes the selector and leaves no module buttons.
        // Opened from the menu through 3D, Back brings the menu back with CloseMenu.
        var direct = After(Run(NewPhone(), "click AR3D; click Back"), "click Back");
        Assert.DoesNotContain("button Machine", direct);
        Assert.DoesNotContain("button CloseMenu", direct);
        var fromMenu = After(Run(NewPhone(), "click MenuButton; click 3D; click Back"), "click Back");
        Assert.Contains("button CloseMenu", fromMenu);
    }
}
