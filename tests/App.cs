using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the example program as the user would, with a phone folder of its own, and reads the screens it prints.
/// </summary>
static class App
{
    public static readonly string Root = FindRoot(AppDomain.CurrentDomain.BaseDirectory);

    /// <summary>
    /// Climbs from the test binary folder to the first folder holding Branoro.slnx; the trailing
    /// '/' is trimmed because GetDirectoryName of a path ending in a separator returns that same
    /// folder, which would recurse forever.
    /// </summary>
    static string FindRoot(string dir) => File.Exists(Path.Combine(dir, "Branoro.slnx")) ? dir : FindRoot(Path.GetDirectoryName(dir.TrimEnd('/')));

    public static string NewPhone()
    {
        // The GUID in N form is 32 hex digits, so each call gives a new, empty folder under the
        // system temp path; nothing here removes it afterwards.
        var dir = Path.Combine(Path.GetTempPath(), "phone-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return dir;
    }

    public static string Run(string phone, string commands, params string[] options)
    {
        var exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Example.exe");
        // Each option is quoted on its own, so Run(phone, cmds, "--server", url) starts mono
        // "<dir>/Example.exe" --data "<phone>" "--server" "<url>".
        var args = "\"" + exe + "\" --data \"" + phone + "\" " + string.Join(" ", options.Select(o => "\"" + o + "\""));
        var start = new ProcessStartInfo("mono", args) { RedirectStandardInput = true, RedirectStandardOutput = true, UseShellExecute = false };
        using (var p = Process.Start(start))
        {
            // Each "; " becomes a line break, so "click A; click B" is two commands; closing the
            // input ends the script, and the output is read to its end before waiting, since
            // waiting first could block once the pipe buffer fills.
            p.StandardInput.Write(commands.Replace("; ", "\n"));
            p.StandardInput.Close();
            var output = p.StandardOutput.ReadToEnd();
            // The program gets two minutes to exit after its output has closed, or the test fails.
            Assert.True(p.WaitForExit(120000));
            return output;
        }
    }

    /// <summary>The screen printed after the given command (the last one when it was given more than once).</summary>
    public static string After(string output, string command)
    {
        // Finds the last prompt line of the command, then the next "\n> " after it, skipping its
        // own "> ". For "start\n> a\nS1\n> b\nS2" and command "a", at is 6 and end is 12, giving
        // "> a\nS1"; the result starts with the prompt line and runs to the end of the output when
        // no later prompt follows.
        int at = output.LastIndexOf("> " + command + "\n", StringComparison.Ordinal);
        Assert.True(at >= 0, "no command " + command);
        int end = output.IndexOf("\n> ", at + 2, StringComparison.Ordinal);
        return end < 0 ? output.Substring(at) : output.Substring(at, end - at);
    }

    /// <summary>The start screen, then the screen after each command in order.</summary>
    public static string[] Steps(string output) => ("\n" + output).Split(new[] { "\n> " }, StringSplitOptions.None).ToArray();

    /// <summary>A running program whose commands can wait for what it prints.</summary>
    public sealed class Session
    {
        readonly Process process;
        /// <summary>
        /// Filled by the output handler on another thread while WaitFor and Finish read it, so
        /// every use takes a lock on it.
        /// </summary>
        readonly System.Text.StringBuilder output = new System.Text.StringBuilder();

        public Session(string phone, params string[] options)
        {
            var exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Example.exe");
            var args = "\"" + exe + "\" --data \"" + phone + "\" " + string.Join(" ", options.Select(o => "\"" + o + "\""));
            process = Process.Start(new ProcessStartInfo("mono", args) { RedirectStandardInput = true, RedirectStandardOutput = true, UseShellExecute = false });
            // Each line is appended with a '\n'; the last event of the stream carries null, which
            // appends nothing, so the text ends with one extra blank line.
            process.OutputDataReceived += (s, e) => { lock (output) output.Append(e.Data).Append('\n'); };
            process.BeginOutputReadLine();
        }

        /// <summary>
        /// Unlike Run, a line break follows the last command so the program reads it now, and Flush
        /// pushes it down the pipe without closing it.
        /// </summary>
        public void Send(string commands) { process.StandardInput.Write(commands.Replace("; ", "\n") + "\n"); process.StandardInput.Flush(); }

        public void WaitFor(string text)
        {
            // Polls every 100 ms for about 60 s in all; the match is against everything printed so
            // far, output from before the last Send included, so only text that the new commands
            // produce shows progress.
            for (int i = 0; i < 600; i++)
            {
                lock (output) if (output.ToString().Contains(text)) return;
                System.Threading.Thread.Sleep(100);
            }
            throw new TimeoutException(text);
        }

        public string Finish()
        {
            process.StandardInput.Close();
            Assert.True(process.WaitForExit(120000));
            // The untimed wait is the one that also waits until the asynchronous handler has seen
            // the end of the output, so the lock below reads all of it.
            process.WaitForExit();
            lock (output) return output.ToString();
        }
    }

    /// <summary>
    /// The preferences the program saved in that phone folder, as raw JSON text.
    /// </summary>
    public static string Prefs(string phone) => File.ReadAllText(Path.Combine(phone, "PlayerPrefs.json"));

    /// <summary>
    /// The trailing "; " lets further commands be appended directly, as the test classes do.
    /// </summary>
    public static string Login(string email, string password) =>
        "click User; type Email " + email + "; type Password " + password + "; click LoginButton; ";
}

/// <summary>
/// The app in this process, for paths that no user can reach: a fresh engine and phone, its logs
/// collected, and optionally a scene of the example loaded against the given server.
/// </summary>
sealed class InApp : IDisposable
{
    /// <summary>
    /// Each entry is the log type, a colon and the message, such as "Warning: ...", without the
    /// stack trace.
    /// </summary>
    public readonly System.Collections.Generic.List<string> Logs = new System.Collections.Generic.List<string>();

    public InApp(string scene = null, string server = null)
    {
        // Engine state is static, so it is reset here and again in Dispose; the new phone folder
        // keeps files of earlier runs out of reach.
        UnityEngine.Engine.Reset();
        UnityEngine.Application.persistentDataPath = App.NewPhone();
        UnityEngine.Application.logMessageReceived += Log;
        // Without a scene only the engine, the phone folder and log capture are set up.
        if (scene == null) return;
        // The server is set before the scenes are registered and loaded, so the scene sees it from
        // its start.
        Example.Program.Options.Server = server;
        Example.Scenes.Register();
        UnityEngine.SceneManagement.SceneManager.LoadScene(scene);
    }

    void Log(string text, string stack, UnityEngine.LogType type) => Logs.Add(type + ": " + text);

    public void Dispose()
    {
        // logMessageReceived is static, so without this the handler would go on filling this
        // instance's list after disposal.
        UnityEngine.Application.logMessageReceived -= Log;
        UnityEngine.CameraFeed.Clear();
        UnityEngine.Engine.Reset();
    }
}

/// <summary>
/// The server stand-in on a free localhost port, with its own copies of the users and machines files.
/// </summary>
public sealed class Gate : IDisposable
{
    public readonly string Url;
    /// <summary>
    /// Path of this server's own copy of machines.json; tests may rewrite it while the server runs,
    /// and the copy under the stubs folder stays untouched.
    /// </summary>
    public readonly string Machines;
    readonly Process process;

    public Gate()
    {
        var dir = App.NewPhone();
        var server = Path.Combine(App.Root, "stubs", "GateServer");
        Machines = Path.Combine(dir, "machines.json");
        File.Copy(Path.Combine(server, "machines.json"), Machines);
        var listener = new TcpListener(System.Net.IPAddress.Loopback, 0);
        listener.Start();
        // Port 0 lets the system pick a free loopback port; the listener is stopped at once so the
        // server can bind that port itself.
        int port = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        Url = "https://localhost:" + port;
        var cert = Path.Combine(App.Root, "out");
        // The server runs from its Debug build with the certificate and key from the out folder
        // under the root, serving HTTPS at Url and reading machines from the copy.
        process = Process.Start(new ProcessStartInfo("dotnet", string.Join(" ", "\"" + Path.Combine(server, "bin", "Debug", "net10.0", "GateServer.dll") + "\"",
            "--urls", Url, "--cert", Path.Combine(cert, "cert.pem"), "--key", Path.Combine(cert, "key.pem"), "--machines", Machines)) { UseShellExecute = false, RedirectStandardOutput = true });
        // The redirected output is read by a handler that drops it, so it neither reaches the test
        // console nor fills the pipe.
        process.OutputDataReceived += (s, e) => { };
        process.BeginOutputReadLine();
        // Up to 100 tries 200 ms apart, about 20 s, until one request succeeds; each request that
        // fails while the server starts throws and is retried.
        for (int i = 0; i < 100; i++)
        {
            try { Get("/rest/Totem/GetData"); return; }
            catch (Exception) { System.Threading.Thread.Sleep(200); }
        }
        throw new InvalidOperationException("the server did not start");
    }

    public string Get(string path)
    {
        using (var client = new HttpClient())
            return client.GetStringAsync(Url + path).GetAwaiter().GetResult();
    }

    public void Dispose()
    {
        // Kills the server process; its temporary folder is left in place.
        Process.GetProcessById(process.Id).Kill();
        process.WaitForExit();
    }
}
