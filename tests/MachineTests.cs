/*
 * Drives the Machine and Map scenes through scripted runs on a fresh phone and reads numbers out
 * of the screen lines of named objects. In each Steps list, steps[0] is the screen before any
 * command and steps[k] the screen after the k-th command, which is how the indices below line up
 * with the scripts; two tests host the scene in-process with InApp to set a transform first.
 */
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using static App;

/// <summary>The Machine scene's animations, linkage helpers and 3D view, and the Map scene.</summary>
public class MachineTests
{
    const string ToMachine = "click MenuButton; click 3D; click Machine; wait 1; ";

    /// <summary>
    /// Matching the name followed by " at" keeps a name from matching a longer one that begins with
    /// it; First throws if no line matches.
    /// </summary>
    static string Line(string screen, string name) => screen.Split('\n').First(l => l.TrimStart().StartsWith(name + " at"));

    /// <summary>
    /// Takes the index-th number that has a decimal point, so plain integers are skipped: in "X at
    /// 1.00 2 -3.50", index 1 is -3.50. The invariant culture keeps the point parsing the same on
    /// any locale.
    /// </summary>
    static float Number(string line, int index) =>
        float.Parse(Regex.Matches(line, "-?[0-9]+\\.[0-9]+")[index].Value, CultureInfo.InvariantCulture);

    /// <summary>
    /// 0.011 covers the two-decimal rounding of the screen: 89.98 accepts anything from 89.969 to
    /// 89.991.
    /// </summary>
    static void Near(double expected, float actual) => Assert.InRange(actual, expected - 0.011, expected + 0.011);

    [Fact]
    public void AnimateAllBendsEveryPartThenReportsDoneAndReversedUnbends()
    {
        var steps = Steps(Run(NewPhone(), ToMachine + "click AnimateAll; wait 1.2; click AnimateReversed; wait 1.2; menu Sheet \"Test Single\"; wait 1.2"));
        Near(89.98f, Number(Line(steps[6], "ShortInner1"), 3));
        Near(270.02f, Number(Line(steps[6], "LongOuter"), 3));
        Assert.Equal(2, Regex.Matches(steps[6], "log: all done").Count);
        Near(0f, Number(Line(steps[8], "ShortInner1"), 3));
        Assert.Equal(2, Regex.Matches(steps[8], "log: all done").Count);
        Near(89.98f, Number(Line(steps[10], "ShortInner1"), 3));
        Near(0f, Number(Line(steps[10], "LongOuter"), 3));
    }

    [Fact]
    public void PiecesLaserPunchesAndTheDemoFollowTheirButtons()
    {
        var steps = Steps(Run(NewPhone(), ToMachine + "click HidePiece1; click ShowAll; click LaserOn; click LaserOff; click ReleaseSheetA; click Respawn; "
            + "click PunchB; click PunchC; click PunchD; click StartDemo; click PlayPause; click StopDemo"));
        Assert.Contains("sprite pause", steps[4]);
        Assert.DoesNotContain("Piece1 at", steps[5]);
        Assert.Contains("Piece1 at", steps[6]);
        Assert.Contains("Laser at", steps[7]);
        Assert.DoesNotContain("Laser at", steps[8]);
        Assert.EndsWith(" hidden", Line(steps[9], "SheetA"));
        Assert.DoesNotContain("hidden", Line(steps[10], "SheetA"));
        foreach (var (step, letter) in new[] { (11, "B"), (12, "C"), (13, "D") })
            Assert.Contains("animator Punzone" + letter + " plays punch", steps[step]);
        Assert.EndsWith("animator play", Line(steps[14], "Demo"));
        Assert.Contains("button Monitor", steps[14]);
        Assert.EndsWith("animator paused play", Line(steps[15], "Demo"));
        Assert.Contains("button PlayPause \"Play/Pause\" sprite play", steps[15]);
        Assert.EndsWith("animator paused", Line(steps[16], "Demo"));
    }

    [Fact]
    public void TheLinkageHelpersPlaceTheirParts()
    {
        var steps = Steps(Run(NewPhone(), ToMachine + "drag Handle 540 600 700 600; wait 1; menu Calc ccc; menu Calc ccc; menu Guards RemoveAllCollidersInChildren; menu Triangle CalculateBranchLenght()"));
        var start = steps[4];
        Near(-0.715f, Number(Line(start, "CompassLeft"), 0));
        Near(0.715f, Number(Line(start, "CompassRight"), 0));
        // 4 − 1.2067 − 0.28348 = 2.50982; after the Triangle's CalculateBranchLenght at step 10
        // the middle term becomes 1.1906, giving 2.52592.
        Near(4 - 1.2067f - 0.28348f, Number(Line(start, "LaserBox"), 2));
        Near(180f, Number(Line(start, "LeftBranch"), 4));
        Near(2f, Number(Line(start, "Center"), 6));
        var dragged = steps[5];
        float handleX = Number(Line(dragged, "Handle"), 0), handleZ = Number(Line(dragged, "Handle"), 2);
        Assert.NotEqual(2f, handleX);
        // Rubber's seventh number must be half the handle's distance from the origin in the xz
        // plane: a handle at x 3, z 4 gives 2.5.
        Near((float)System.Math.Sqrt(handleX * handleX + handleZ * handleZ) / 2, Number(Line(dragged, "Rubber"), 6));
        Assert.True(Number(Line(steps[6], "Belt"), 9) < Number(Line(start, "Belt"), 9) - 0.4f);
        Near(2f, Number(Line(steps[8], "B3"), 0));
        Assert.Contains(" collider", Line(steps[8], "GuardLeft"));
        Assert.DoesNotContain("collider", Line(steps[9], "GuardLeft"));
        Assert.DoesNotContain("collider", Line(steps[9], "GuardRight"));
        Near(4 - 1.1906f - 0.28348f, Number(Line(steps[10], "LaserBox"), 2));
    }

    [Fact]
    public void TheRubberFitsItsRestLengthAlsoWhenTurned()
    {
        using (new InApp("Machine"))
        {
            Example.Program.Find("Rubber").transform.rotation = UnityEngine.Quaternion.Euler(0, 180, 0);
            Example.Program.Do("menu Rubber Init");
            // Turned 180° about y, Init must still give Center an x scale of 2, the same as in the
            // unturned scene.
            Near(2f, Example.Program.Find("Center").transform.localScale.x);
        }
    }

    [Fact]
    public void DraggingOrbitsAboveTheGroundAndZoomStopsAtItsLimitsAndBeforeTheGlass()
    {
        var steps = Steps(Run(NewPhone(), ToMachine + "scroll 5; scroll 1; scroll 1; scroll -100; mouse 500 900 down; mouse 500 900 down; mouse 560 900 down; mouse 560 930 down; mouse 560 930 up"));
        // The camera's z reads -2.5 after scroll 5 and -2.25 after the first scroll 1, and it
        // stays at -2.25 after the second scroll 1 and after scroll -100.
        Near(-2.5f, Number(Line(steps[5], "Camera"), 2));
        Near(-2.25f, Number(Line(steps[6], "Camera"), 2));
        Near(-2.25f, Number(Line(steps[7], "Camera"), 2));
        Near(-2.25f, Number(Line(steps[8], "Camera"), 2));
        var orbited = Line(steps[11], "Camera");
        // Step 11 moved the mouse 60 pixels right: a 60° turn in the fifth number, at the same
        // 2.25 distance in xz; the 30-pixel move down at step 12 leaves the height at 0.
        Near(60f, Number(orbited, 4));
        Assert.Equal(2.25f, (float)System.Math.Sqrt(System.Math.Pow(Number(orbited, 0), 2) + System.Math.Pow(Number(orbited, 2), 2)), 2);
        Near(0f, Number(Line(steps[12], "Camera"), 1));
    }

    [Fact]
    public void ZoomLimitsAreMeasuredFromTheFocalPointWhereverItStands()
    {
        using (new InApp("Machine"))
        {
            Example.Program.Find("FocalPoint").transform.position = new UnityEngine.Vector3(0, 1, 50);
            var camera = Example.Program.Find("Camera").transform;
            camera.position = new UnityEngine.Vector3(0, 1, 45);
            Example.Program.Do("scroll 1");
            // The camera starts 5 units before a focal point at z 50; one scroll brings it to
            // 45.5, so the limits follow the focal point, not the origin.
            Near(45.5f, camera.position.z);
        }
    }

    [Fact]
    public void TheMapCoversTheViewportAndAPinchZoomsBetweenTheCoverAndTwo()
    {
        var steps = Steps(Run(NewPhone(), "click MenuButton; click Map; wait 1; wait 0.1; touch 400 900 -50 0 700 900 50 0; touch -1000 900 -1000 0 2000 900 1000 0; touch 500 900 2000 0 600 900 -2000 0; touch"));
        // The Map's seventh number reads 0.93 after the settle waits, 1.03 after the first spread,
        // 2 after the wide spread and 0.96 after the pinch; the bare touch at step 8 ends the
        // gesture, and ZoomState reads idle.
        Near(0.93f, Number(Line(steps[4], "Map"), 6));
        Near(1.03f, Number(Line(steps[5], "Map"), 6));
        Assert.Contains("text ZoomState \"zooming\"", steps[5]);
        Near(2f, Number(Line(steps[6], "Map"), 6));
        Near(0.96f, Number(Line(steps[7], "Map"), 6));
        Assert.Contains("text ZoomState \"idle\"", steps[8]);
    }
}
