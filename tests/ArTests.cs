/*
 * End-to-end tests of the AR tweak panel: each test logs in, opens the AR screen, reports a found
 * marker and then checks the printed screens, the phone folder and the server. IClassFixture gives
 * all tests of this class one shared Gate server, whose URL is passed with --server. The last test
 * runs the AR scene inside the test process against a port where no server listens, to reach the
 * error path.
 */
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;
using static App;

/// <summary>The AR tweak panel: moving and scaling, saving, loading and sending the marker.</summary>
public class ArTests : IClassFixture<Gate>
{
    readonly Gate gate;
    public ArTests(Gate gate) { this.gate = gate; }

    /// <summary>
    /// Ends with "; " so test steps can follow; the wait 1 lets the AR screen open before the
    /// marker is reported found.
    /// </summary>
    string ToAr => Login("carla@example.com", "secret1") + "click AR3D; click AR; wait 1; click MarkerFound; ";

    /// <summary>
    /// Takes the first coordinate after "  Augmentation at (", read with the invariant culture so
    /// '.' is always the decimal point; "(0.26, 0.00, 0.00)" gives 0.26.
    /// </summary>
    static float X(string screen) => float.Parse(Regex.Match(screen, "  Augmentation at \\((-?[0-9.]+)").Groups[1].Value, CultureInfo.InvariantCulture);

    [Fact]
    public void HoldingMovesFasterOverTimeAndTheTransformIsSavedLoadedAndSent()
    {
        var phone = NewPhone();
        var output = Run(phone, ToAr + "press StartRight; wait 2; release StartRight; click Save; press StartRightScale; wait 0.5; release StartRightScale; click Load; click Send", "--server", gate.Url);
        var held = After(output, "release StartRight");
        Assert.InRange(X(held), 0.23f, 0.27f);
        Assert.Contains("text Position \"Position: (0.26,0,0)\"", held);
        Assert.Contains("\"marker_id\":\"Gate\"", File.ReadAllText(Path.Combine(phone, "Saved Transforms", "Gate.json")));
        var scaled = After(output, "release StartRightScale");
        Assert.Contains("text Scale \"Scale: 1.03\"", scaled);
        Assert.Contains("text Size \"Size: (0.41,0.21,0.31)\"", scaled);
        // Load restores the transform saved before the scale was changed, so the scale is back at
        // 1.00.
        Assert.Contains("  Augmentation at (0.26, 0.00, 0.00) rot (0.00, 0.00, 0.00) scale (1.00, 1.00, 1.00)", After(output, "click Load"));
        Assert.Contains("text Title \"Success\"", After(output, "click Send"));
        Assert.Contains("\"marker_id\":\"Gate\"", gate.Get("/api/Marker/Gate"));
    }

    [Fact]
    public void TheAxisDropdownChoosesTheDirection()
    {
        var moved = After(Run(NewPhone(), ToAr + "select Axis Z; press StartLeft; wait 0.5; release StartLeft", "--server", gate.Url), "release StartLeft");
        Assert.Contains("  Augmentation at (0.00, 0.00, -0.03)", moved);
    }

    [Fact]
    public void WithNoMarkerNothingMovesAndLoadingWithoutAFileOnlyLogs()
    {
        // MarkerLost comes first, so holding StartRight must leave the augmentation at the origin,
        // and Load on a fresh phone finds no saved file.
        var output = Run(NewPhone(), ToAr + "click MarkerLost; press StartRight; wait 1; release StartRight; click Load", "--server", gate.Url);
        Assert.Contains("  Augmentation at (0.00, 0.00, 0.00)", After(output, "release StartRight"));
        var load = After(output, "click Load");
        Assert.Contains("error: No file exists at path", load);
        Assert.Contains("  Augmentation at (0.00, 0.00, 0.00)", load);
    }

    [Fact]
    public void SendingWithTheServerDownShowsTheError()
    {
        // Nothing listens on port 1, so Send fails to connect.
        using (new InApp("AR", "https://localhost:1"))
        {
            Example.Program.Do("click MarkerFound");
            Example.Program.Do("click Send");
            var screen = Example.Program.Screen();
            Assert.Contains("text Title \"Error\"", screen);
            Assert.Contains("text Body \"Cannot connect to destination host", screen);
        }
    }
}
