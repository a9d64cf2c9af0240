/*
 * Runs the QR scanner scene against a Gate server shared by the class, either as scripted phone
 * runs or in-process with InApp, and checks both the screen and what Gate recorded. PushTests, in
 * the same file, needs no server: it runs phones with push flags and reads their stored prefs.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using SceneAgnostic;
using UnityEngine;
using Xunit;
using static App;

/// <summary>QR scanning for the OPS module, the four camera readers and leaving the scanner scene.</summary>
public class QrTests : IClassFixture<Gate>
{
    /// <summary>
    /// IClassFixture gives all tests here one Gate, so posts recorded at /api/QRCode/SendQRCode
    /// pile up across tests; each test therefore uses a code of its own.
    /// </summary>
    readonly Gate gate;
    public QrTests(Gate gate) { this.gate = gate; }

    string ToScanner => Login("carla@example.com", "secret1") + "click MenuButton; click OPS; wait 1; click Scan; wait 1; ";

    [Fact]
    public void AScannedCodeIsSentWithTheStoredCredentialsAndScanAgainScansAnew()
    {
        var output = Run(NewPhone(), ToScanner + "camera MACHINE-42; wait 1; click ScanAgain; camera SECOND-1; wait 1", "--server", gate.Url);
        var steps = Steps(output);
        Assert.Contains("input Id", steps[7]);
        Assert.Contains("phone vibrates", steps[10]);
        Assert.Contains("audio Beep plays", steps[10]);
        // The code fills the QRCode input in the step after the beep and vibration.
        Assert.Contains("input QRCode \"MACHINE-42\"", steps[11]);
        Assert.Contains("input QRCode \"SECOND-1\"", steps[14]);
        var codes = gate.Get("/api/QRCode/SendQRCode");
        // The body must carry the logged-in username together with the code, matched as exact JSON
        // text.
        Assert.Contains("{\"username\":\"carla@example.com\",\"QRCode\":\"MACHINE-42\"}", codes);
        Assert.Contains("\"QRCode\":\"SECOND-1\"", codes);
    }

    [Fact]
    public void OpsOpensTheStatusViewWhenRegistered()
    {
        var phone = NewPhone();
        // opw_work = 1 in the phone's prefs marks it as registered, so OPS shows its status view
        // instead of the Id form.
        System.IO.File.WriteAllText(System.IO.Path.Combine(phone, "PlayerPrefs.json"), "{\"opw_work\":1}");
        var ops = After(Run(phone, Login("carla@example.com", "secret1") + "click MenuButton; click OPS; wait 1", "--server", gate.Url), "wait 1");
        Assert.Contains("text Text \"OPS running\"", ops);
        Assert.DoesNotContain("OPS stopped", ops);
        Assert.DoesNotContain("input Id", ops);
    }

    [Fact]
    public void ARefusedPostStillShowsTheCode()
    {
        using (var app = new InApp("QRScan", gate.Url))
        {
            ((StringVariable)Example.Kit.Assets["email"]).Value = "carla@example.com";
            ((StringVariable)Example.Kit.Assets["password"]).Value = "wrong";
            // A wrong password makes the server refuse the post: the code must still show, the
            // refusal is logged, and Gate records nothing for it.
            Example.QR.Show("DENIED-7");
            Engine.Run(1);
            Assert.Contains("input QRCode \"DENIED-7\"", Example.Program.Screen());
            Assert.Contains("Log: {\"Valid\":false,\"Error\":\"Wrong password\"}", app.Logs);
            Assert.DoesNotContain("DENIED-7", gate.Get("/api/QRCode/SendQRCode"));
        }
    }

    [Fact]
    public void EachReaderReportsTheShownCodeOnceAndKeepsTryingWithoutOneAlsoAfterACancel()
    {
        var output = Run(NewPhone(), ToScanner + "click OpenScanner; click CancelScan; click OpenScanner; click Detect; click VuforiaScan; click WebCamScan; wait 2; camera READER-1; wait 2", "--server", gate.Url);
        var steps = Steps(output);
        foreach (var reader in new[] { "QRCam", "Detection", "Vuforia", "Scanner" })
        {
            // At step 16, the wait before any code is shown, every result is empty; after
            // READER-1, all four show it.
            Assert.Contains("text " + reader + "Result \"\"", steps[16]);
            Assert.Contains("text " + reader + "Result \"READER-1\"", steps[18]);
        }
        // There are exactly two of each log line over the whole output; a reader that reported on
        // every frame would log more.
        Assert.Equal(2, Regex.Matches(output, "log: QR: READER-1").Count);
        Assert.Equal(2, Regex.Matches(output, "log: DECODED TEXT FROM QR: READER-1").Count);
    }

    [Fact]
    public void TheWebCamPreviewTakesTheCameraAspectOnceTheFeedHasItsSize()
    {
        using (new InApp("QRScan", gate.Url))
        {
            Example.Program.Do("click WebCamScan");
            CameraFeed.Show(new Color32[64 * 36], 64, 36);
            Engine.Run(1.1f);
            // 56.25 is 100 × 36 / 64, the feed's 64:36 aspect applied to a width of 100.
            Assert.Equal(56.25f, ((RectTransform)Example.Program.Find("WebCam").transform).sizeDelta.y);
        }
    }

    [Fact]
    public void LeavingTheScannerSceneReleasesTheCameraAndEndsTheDetectionWorkerBeforeTheNextSceneLoads()
    {
        var app = new Session(NewPhone(), "--server", gate.Url);
        // wait 0.45 stops inside the scene change: step 12 logs the camera release while QRScan is
        // still shown, and OPS appears only at step 13.
        app.Send(ToScanner + "click Detect; click Back; wait 0.45; wait 1");
        var steps = Steps(app.Finish());
        Assert.Contains("[QRScan]", steps[11]);
        Assert.Contains("log: QR Scanner is now released", steps[12]);
        Assert.Contains("[QRScan]", steps[12]);
        Assert.Contains("[OPS]", steps[13]);
    }
}

/// <summary>Push notifications: registration, its token, turning push off and delivered notifications.</summary>
public class PushTests
{
    [Fact]
    public void TheFirstStartRegistersAndALaterStartReusesTheToken()
    {
        var phone = NewPhone();
        var first = Run(phone, "");
        // The token must be 32 lowercase hex characters, and it is stored under push_device_token.
        var token = Regex.Match(first, "Device Token : ([0-9a-f]{32})").Groups[1].Value;
        Assert.NotEmpty(token);
        Assert.Contains("\"push_device_token\": \"" + token + "\"", Prefs(phone));
        // The second run on the same phone doesn't register again, reports ios, and toggling Push
        // removes the stored token.
        var later = Run(phone, "inspect os; toggle Push");
        Assert.DoesNotContain("Device Token", later);
        Assert.Contains("{\"value\":\"ios\"}", After(later, "inspect os"));
        Assert.DoesNotContain("push_device_token", Prefs(phone));
    }

    [Fact]
    public void AFailedRegistrationShowsItsErrorAndStoresNoToken()
    {
        var phone = NewPhone();
        // --push-fail makes registration fail with the given message, which shows in the popup
        // body.
        Assert.Contains("text Body \"No network\"", Run(phone, "", "--push-fail", "No network"));
        Assert.DoesNotContain("push_device_token", Prefs(phone));
    }

    [Fact]
    public void ANotificationShowsAsAPopupAlsoWhenItLaunchedTheApp()
    {
        var output = Run(NewPhone(), "push \"Machine ready\"", "--launched-by", "Sale today");
        // With --launched-by, the launching notification is already shown at step 0, before any
        // command.
        Assert.Contains("text Body \"Sale today\"", Steps(output)[0]);
        Assert.Contains("text Body \"Machine ready\"", After(output, "push \"Machine ready\""));
    }
}
