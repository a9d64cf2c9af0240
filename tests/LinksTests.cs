/*
 * Tests of the links screen, which shows machine data polled from the Gate server, and of the
 * static data rows. Each run logs in and opens the screen on a fresh phone, against the class's
 * shared Gate unless another server is given. One test changes the server's machines file while a
 * Session keeps the program running, and one runs the scene in process against a port where
 * nothing listens.
 */
using System.IO;
using System.Linq;
using Xunit;
using static App;

/// <summary>Live production data from the server and the static data rows.</summary>
public class LinksTests : IClassFixture<Gate>
{
    readonly Gate gate;
    public LinksTests(Gate gate) { this.gate = gate; }

    /// <summary>
    /// The screen after wait 1.5 is read as the one shown once data has been polled.
    /// </summary>
    string ToLinks => Login("carla@example.com", "secret1") + "click MenuButton; click Links; wait 1.5; ";

    string Run(string commands, string server = null) => App.Run(NewPhone(), commands, "--server", server ?? gate.Url);

    [Fact]
    public void MachinesInTheDataAreEnabledAndOpenTheirSections()
    {
        // A machine the data lists is shown enabled and red, while Bender is disabled and grey.
        var output = Run(ToLinks + "click Gate; click Laser");
        var polled = After(output, "wait 1.5");
        Assert.Contains("button Gate \"Gate\" (red)", polled);
        Assert.Contains("button Bender \"Bender\" (disabled) (grey)", polled);
        var gateCard = After(output, "click Gate");
        Assert.Contains("text MachineTitle \"Gate\"", gateCard);
        // The \n after the closing quote makes each title match whole, not as the start of a
        // longer one.
        Assert.Contains("text Title \"Speed\"\n", gateCard);
        Assert.Contains("text Units \"m/min\"", gateCard);
        Assert.Contains("text Value \"12.5\"", gateCard);
        Assert.Contains("text Value \"340\"", gateCard);
        Assert.Contains("text Title \"\"\n", gateCard);
        var laserCard = After(output, "click Laser");
        Assert.Contains("image MachineIcon laser-icon", laserCard);
        Assert.DoesNotContain("MachineTitle", laserCard);
        Assert.Contains("text Title \"Value\"", laserCard);
    }

    [Fact]
    public void AChangeShowsAfterTheNextPollAndDataThatIsNotJsonKeepsTheLast()
    {
        // The machines file belongs to the Gate shared by every test of this class, so finally
        // writes the original back whatever happens.
        var original = File.ReadAllText(gate.Machines);
        try
        {
            var session = new Session(NewPhone(), "--server", gate.Url);
            session.Send(ToLinks + "click Gate");
            // Waiting for the echoed command makes sure the first card is printed before the data
            // changes.
            session.WaitFor("> click Gate");
            File.WriteAllText(gate.Machines, original.Replace("12.5", "99"));
            // wait 1.2 lets a poll pick up the new value, which the second card then shows.
            session.Send("wait 1.2; click Gate");
            session.WaitFor("\"99\"");
            // Text that is not JSON: the screen must log a parse error and keep the values from
            // the last good poll.
            File.WriteAllText(gate.Machines, "oops");
            session.Send("wait 1.2");
            var output = session.Finish();
            // After takes the last occurrence, so these read the second card and the screen after
            // the last wait 1.2.
            Assert.Contains("text Value \"99\"", After(output, "click Gate"));
            var kept = After(output, "wait 1.2");
            Assert.Contains("log: JSON parse error", kept);
            Assert.Contains("text Value \"99\"", kept);
            Assert.Contains("button Gate \"Gate\" (red)", kept);
        }
        finally { File.WriteAllText(gate.Machines, original); }
    }

    [Fact]
    public void WhenTheServerIsDownTheFailureIsLoggedAndNothingChanges()
    {
        using (var app = new InApp("Links", "https://localhost:1"))
        {
            // Runs the engine for 1.5 in process, as the wait 1.5 of the scripted runs does, so a
            // poll is attempted.
            UnityEngine.Engine.Run(1.5f);
            Assert.Contains(app.Logs, l => l.StartsWith("Warning: Cannot connect to destination host"));
            Assert.Contains("button Gate \"Gate\" (disabled)", Example.Program.Screen());
        }
    }

    [Fact]
    public void TheMockTestShowsTheGivenFile()
    {
        // Bender, disabled in the polled data, must turn red after the mock test and show its own
        // value.
        var output = Run(ToLinks + "menu Links \"Stop Updates\"; menu Links \"Mock Test\"; click Bender");
        Assert.Contains("button Bender \"Bender\" (red)", After(output, "menu Links \"Mock Test\""));
        Assert.Contains("text Value \"180\"", After(output, "click Bender"));
    }

    [Fact]
    public void StaticRowsListEachEntryAndCloseRemovesThem()
    {
        // StaticData/Close names the Close button under StaticData.
        var output = Run(ToLinks + "click StaticRows; menu StaticData Test; click StaticData/Close");
        var rows = After(output, "click StaticRows");
        Assert.Contains("image Row(Clone) icon-1\n  text Text \"Speed: 12 m/min\"", rows);
        Assert.Contains("text Text \"Uptime: 97 %\"", rows);
        var test = After(output, "menu StaticData Test");
        Assert.Contains("log: {\"items\":[", test);
        // The \n makes the logged count exactly 2, not a number that begins with 2.
        Assert.Contains("log: 2\n", test);
        Assert.DoesNotContain("Row(Clone)", After(output, "click StaticData/Close"));
    }
}
