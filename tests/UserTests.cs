/*
 * Checks login, registration, password reminder and logout against an HTTP server whose address
 * comes from the Gate fixture shared by the class. Every test calls the local Run, which adds
 * --server with the fixture's Url. Login builds the commands that fill the login form and ending
 * in click LoginButton. Steps splits output by command, and Steps(...)[0] holds the screen before
 * any command, so steps[n] belongs to the nth command. The registration test also posts straight
 * to the login endpoint to read back the stored account.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Text;
using Xunit;
using static App;

/// <summary>Login, registration, password reminder and logout against the server stand-in.</summary>
public class UserTests : IClassFixture<Gate>
{
    /// <summary>
    /// IClassFixture shares one Gate across all tests in this class, so accounts created by one
    /// test stay on the same server for the others.
    /// </summary>
    readonly Gate gate;
    public UserTests(Gate gate) { this.gate = gate; }

    /// <summary>
    /// Each call starts from a new phone and puts --server and the fixture's Url after the caller's
    /// options.
    /// </summary>
    string Run(string commands, params string[] options) => App.Run(NewPhone(), commands, options.Concat(new[] { "--server", gate.Url }).ToArray());

    [Fact]
    public void LoginUnlocksTheModulesAndLogoutLocksThemAgain()
    {
        // RemoveData is toggled before logout. The empty log line afterwards shows that the stored
        // email was cleared.
        var output = Run(Login("carla@example.com", "secret1") + "click MenuButton; click User; toggle RemoveData; click LogoutButton");
        Assert.Contains("log: carla@example.com", After(output, "click LoginButton"));
        var menu = After(output, "click MenuButton");
        // The trailing \n rules out the " (disabled)" suffix, so Links is enabled.
        Assert.Contains("button Links \"Links\"\n", menu);
        Assert.Contains("button User \"Logout\"", menu);
        var after = After(output, "click LogoutButton");
        Assert.Contains("button Links \"Links\" (disabled)", after);
        Assert.Contains("button User \"Login\"", after);
        Assert.Contains("log: \n", after);
    }

    [Fact]
    public void TheLoginAndTheLogoutOutliveAModule()
    {
        var output = Run(Login("carla@example.com", "secret1") + "click MenuButton; click Links; wait 2; click Back; wait 1; click MenuButton; "
            + "click User; toggle RemoveData; click LogoutButton; click MenuButton; click Contacts; wait 1; click Back; wait 1; click MenuButton");
        var steps = Steps(output);
        // back[0] and back[2] open the menu on the way to Links and Contacts. back[1] follows the
        // return from Links while logged in, and back[3] follows the return from Contacts after
        // logout.
        var back = steps.Where(s => s.StartsWith("click MenuButton")).ToArray();
        Assert.Contains("button Links \"Links\"\n", back[1]);
        Assert.Contains("button User \"Logout\"", back[1]);
        Assert.Contains("button Links \"Links\" (disabled)", back[3]);
        Assert.Contains("button User \"Login\"", back[3]);
    }

    [Fact]
    public void ARefusedLoginShowsTheRefusalAndAnInvalidFormSendsNothing()
    {
        var wrong = Run(Login("carla@example.com", "wrong") + "click MenuButton");
        // A wrong password shows the server's 401 status line as the popup body, and the modules
        // stay locked.
        Assert.Contains("text Body \"HTTP/1.1 401 Unauthorized\"", After(wrong, "click LoginButton"));
        Assert.Contains("button Links \"Links\" (disabled)", After(wrong, "click MenuButton"));
        // A bare name as email, and a two-character password, are each marked RED with no HTTP
        // status line, so no request was made.
        var email = After(Run(Login("carla", "secret1")), "click LoginButton");
        Assert.Contains("input Email \"carla\" RED", email);
        Assert.DoesNotContain("HTTP", email);
        var password = After(Run(Login("carla@example.com", "ab")), "click LoginButton");
        Assert.Contains("input Password \"ab\" RED", password);
        Assert.DoesNotContain("HTTP", password);
    }

    [Fact]
    public void AProjectEventReachesEnabledListenersOnly()
    {
        // Under --release the login still runs, but no log line carries the email.
        Assert.DoesNotContain("log: carla@example.com", Run(Login("carla@example.com", "secret1"), "--release"));
    }

    [Fact]
    public void ACompleteRegistrationReachesTheServerAndTheNewUserCanLogIn()
    {
        // An eight-character hex suffix makes a new address on every run, because the shared
        // server keeps accounts for the whole class.
        var email = "nina" + Guid.NewGuid().ToString("N").Substring(0, 8) + "@example.com";
        var output = Run("click User; click ToSignin; type Email " + email + "; type Password abc; type PasswordRepeat abc; toggle Privacy; type Name Nina; type Surname Novak; type Company Novak Ltd; select Country \"United States\"; click Submit");
        Assert.Contains("button User \"Logout\"", After(output, "click Submit"));
        Assert.Contains("button User \"Logout\"", After(Run(Login(email, "abc")), "click LoginButton"));
        using (var client = new HttpClient())
        {
            // A direct login returns the stored account as JSON. The country chosen by display
            // name is kept as the code US, and Status is p.
            var answer = client.PostAsync(gate.Url + "/api/User/Login", new StringContent("{\"Email\":\"" + email + "\",\"Password\":\"abc\"}", Encoding.UTF8, "application/json")).Result.Content.ReadAsStringAsync().Result;
            Assert.Contains("\"Country\":\"US\"", answer);
            Assert.Contains("\"Status\":\"p\"", answer);
        }
    }

    [Fact]
    public void RegistrationChecksItsFieldsInOrderAndShowsTheServersRefusal()
    {
        var steps = Steps(Run("click User; click ToSignin; type Email x@example.com; type Password ab; type PasswordRepeat ab; toggle Privacy; click Submit; "
            + "type Password abc; type PasswordRepeat abd; type PasswordRepeat abc; click Submit; type Name N; click Submit; type Surname S; click Submit; "
            + "type Company C; type Email carla@example.com; click Submit; select Activity Student"));
        // Submit stays disabled after only the email is typed (step 3) and is enabled once Privacy
        // is toggled (step 6).
        Assert.Contains("button Submit \"Register\" (disabled)", steps[3]);
        Assert.Contains("button Submit \"Register\"\n", steps[6]);
        // Each Submit reports only the first failing field: the password, then name, surname and
        // company, in that order.
        Assert.Contains("text Body \"Password is too short\"", steps[7]);
        Assert.Contains("input Password \"ab\" RED", steps[7]);
        // The repeat abd does not match abc, so Submit is disabled again.
        Assert.Contains("button Submit \"Register\" (disabled)", steps[9]);
        Assert.Contains("text Body \"name is too short\"", steps[11]);
        Assert.Contains("input Name \"\" RED", steps[11]);
        Assert.Contains("text Body \"surname is too short\"", steps[13]);
        Assert.Contains("text Body \"company name is too short\"", steps[15]);
        Assert.Contains("text Body \"HTTP/1.1 409 Conflict\"", steps[18]);
        // Choosing Student relabels the company field as School and removes the Role input.
        Assert.Contains("text CompanyLabel \"School\"", steps[19]);
        Assert.DoesNotContain("input Role", steps[19]);
    }

    [Fact]
    public void APasswordReminderIsSentForTheTypedEmailOnceBothMatch()
    {
        var steps = Steps(Run("click User; click ToRecovery; type Email carla@example.com; type EmailRepeat carla@example.co; type EmailRepeat carla@example.com; click Send; "
            + "type Email nobody@example.com; type EmailRepeat nobody@example.com; click Send"));
        Assert.Contains("button Send \"Send reminder\" (disabled)", steps[4]);
        Assert.Contains("button Send \"Send reminder\"\n", steps[5]);
        Assert.Contains("log: Password reminder sent to carla@example.com", steps[6]);
        // An address with no account gets the server's 404 shown in the popup.
        Assert.Contains("text Body \"HTTP/1.1 404 Not Found\"", steps[9]);
    }
}
