/*
 * ConfigApp starts BrowserConfigApp.exe under mono on an X display and drives its window with
 * xdotool. Its constructor dismisses the two message boxes the app shows on start, finds the main
 * window by title and reads the window's screen position; Click and Type then act at fixed offsets
 * from that position, taken from Places by the index constants. Each ConfigAppJobs test works on
 * its own copy of the program folder, changes settings through the window, and after Dispose has
 * closed the app reads the saved config files with Values to check what was written.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;

/// <summary>BrowserConfigApp's window on the display (xvfb-run), clicked and typed into with xdotool.</summary>
public sealed class ConfigApp : IDisposable
{
    /// <summary>
    /// xdotool matches --name as a regular expression, so the anchors keep this title from also
    /// matching the main window, whose title goes on with the version.
    /// </summary>
    const string MessageTitle = "^File Browser Service Configuration$";
    // Places in the window, from its top left corner.
    public const int UpdateConfig = 0, StopService = 1, StartService = 2, SaveLog = 3, BrowsePFX = 4,
        RootPassword = 5, RetypePassword = 6, PGPPassphrase = 7, RetypePGPPassphrase = 8;
    /// <summary>
    /// Each row is an {x, y} offset in pixels, indexed by the constants above: Click(RootPassword)
    /// moves the mouse to _x + 312, _y + 91. A change to the window's layout makes the clicks land
    /// on other controls.
    /// </summary>
    static readonly int[][] Places =
    {
        new[] { 69, 504 }, new[] { 190, 504 }, new[] { 312, 504 }, new[] { 437, 504 }, new[] { 431, 264 },
        new[] { 312, 91 }, new[] { 312, 121 }, new[] { 824, 59 }, new[] { 824, 91 },
    };

    readonly Process _app;
    readonly int _x, _y;

    public ConfigApp(string dir)
    {
        _app = Process.Start(new ProcessStartInfo("mono", Path.Combine(dir, "BrowserConfigApp.exe")) { UseShellExecute = false, WorkingDirectory = dir });
        DismissMessage(); // the service's status: there is no service control manager
        DismissMessage(); // config loaded
        string window = "";
        // The search can print several window ids, one per line, and only the first is used.
        Assert.True(Programs.WaitUntil(() => (window = Xdo("search --onlyvisible --name \"File Browser Service Configuration v1.0.0$\"")).Length > 0));
        // --shell prints lines such as X=..., Y=..., WIDTH=...; only the X and Y lines are parsed.
        string[] geometry = Xdo("getwindowgeometry --shell " + window.Split('\n')[0]).Split('\n');
        _x = int.Parse(geometry.First(l => l.StartsWith("X=")).Substring(2));
        _y = int.Parse(geometry.First(l => l.StartsWith("Y=")).Substring(2));
    }

    public static string Xdo(string args)
    {
        var info = new ProcessStartInfo("xdotool", args) { UseShellExecute = false, RedirectStandardOutput = true };
        using (Process p = Process.Start(info))
        {
            // All output is read before WaitForExit so a full output pipe cannot block xdotool;
            // the result is empty when a search finds nothing.
            string output = p.StandardOutput.ReadToEnd().Trim();
            p.WaitForExit();
            return output;
        }
    }

    public bool HasWindow(string name) { return Xdo("search --onlyvisible --name \"" + name + "\"").Length > 0; }

    /// <summary>Waits for a window of that name, then presses Enter in it (its default button) until it is gone.</summary>
    public void DismissMessage(string title = MessageTitle)
    {
        string id = "";
        Assert.True(Programs.WaitUntil(() => (id = Xdo("search --onlyvisible --name \"" + title + "\"")).Length > 0), "No window " + title);
        // The id of the first window is kept, so a new message box with the same title does not
        // count as the old one still being open.
        id = id.Split('\n')[0];
        // At most three presses of Return, each followed by up to five seconds of waiting for that
        // id to go; after three tries the method returns without failing.
        for (int i = 0; i < 3 && Xdo("search --onlyvisible --name \"" + title + "\"").Split('\n').Contains(id); i++)
        {
            Xdo("sleep 0.5 key Return");
            Programs.WaitUntil(() => !Xdo("search --onlyvisible --name \"" + title + "\"").Split('\n').Contains(id), 5);
        }
    }

    /// <summary>Dismisses message boxes until none has shown for two seconds.</summary>
    public void DismissAllMessages()
    {
        // At least one message box must appear; each one that appears within two seconds after
        // that is also dismissed.
        DismissMessage();
        while (Programs.WaitUntil(() => HasWindow(MessageTitle), 2)) Xdo("sleep 0.5 key Return");
    }

    public void Click(int place)
    {
        Xdo("mousemove " + (_x + Places[place][0]) + " " + (_y + Places[place][1]) + " sleep 0.3 click 1 sleep 0.3");
    }

    public void Type(int place, string text)
    {
        Click(place);
        // ctrl+a selects what the field holds, so the typed text replaces it instead of being
        // added to it.
        Xdo("key ctrl+a");
        Xdo("type \"" + text + "\"");
    }

    public void Dispose()
    {
        // The app is killed rather than closed, so the tests read the config files only after the
        // using block.
        if (!_app.HasExited) _app.Kill();
    }
}

public class ConfigAppJobs
{
    /// <summary>
    /// xUnit makes a new instance for each test, so each test gets a fresh copy of the program.
    /// </summary>
    readonly string _bin = Programs.CopyBin();
    string SvcConfig { get { return Path.Combine(_bin, "BrowserWinSvc.exe.config"); } }
    string TestAppConfig { get { return Path.Combine(_bin, "BrowserTestApp.exe.config"); } }

    static Dictionary<string, string> Values(string configFile)
    {
        // Takes the key and value of every add element; an element with no value gives "", and a
        // key listed twice makes ToDictionary throw.
        return XDocument.Load(configFile).Descendants("add").ToDictionary(e => (string)e.Attribute("key"), e => (string)e.Attribute("value") ?? "");
    }

    [Fact]
    public void C1_opens_with_the_version_the_config_path_and_every_value_of_the_service_config()
    {
        Programs.SetConfig(SvcConfig, new Dictionary<string, string>
        {
            ["appCompanyName"] = "Loaded Company", ["httpPort"] = "18123", ["sessionExpirySeconds"] = "900", ["enableRoot"] = "False",
            ["decryptionMode"] = "2", ["deleteAPIDomain"] = "delete.example", ["deleteApiCallRetries"] = "7", ["eventLogSourceName"] = "LoadedSource",
        });
        using (var app = new ConfigApp(_bin))
        {
            // A window titled with the service path, the bin folder joined to BrowserWinSvc.exe
            // with backslashes, must be shown.
            Assert.True(app.HasWindow("^" + _bin + "\\\\\\\\BrowserWinSvc.exe$"));
            app.Click(ConfigApp.UpdateConfig); // saves what was loaded into both files
            app.DismissMessage();
        }
        var saved = Values(TestAppConfig);
        Assert.Equal("FileBrowserService", saved["eventLogSourceName"]); // read for Save Log, never written
        // Once that value is set to the service's, the two files must hold the same keys with the
        // same values.
        saved["eventLogSourceName"] = "LoadedSource";
        Assert.Equal(Values(SvcConfig), saved);
        Assert.Equal("Loaded Company", Values(TestAppConfig)["appCompanyName"]);
    }

    [Fact]
    public void C2_update_checks_the_passwords_then_saves_secrets_hashed_and_encrypted()
    {
        using (var app = new ConfigApp(_bin))
        {
            app.Type(ConfigApp.RootPassword, "newroot");
            // The two password fields differ, so Update must refuse; the stored hash is still that
            // of the original root password.
            app.Type(ConfigApp.RetypePassword, "other");
            app.Click(ConfigApp.UpdateConfig);
            app.DismissMessage();
            Assert.Equal(Values(SvcConfig)["rootPasswordSHA256"], BrowserLib.Shared.ComputeSha256Hash(Programs.RootPassword));

            // The root password field still holds "newroot", so only the retyped field needs
            // changing for the two to match.
            app.Type(ConfigApp.RetypePassword, "newroot");
            app.Type(ConfigApp.PGPPassphrase, "pgp secret");
            app.Type(ConfigApp.RetypePGPPassphrase, "pgp secret");
            app.Click(ConfigApp.UpdateConfig);
            app.DismissMessage();
        }
        foreach (var values in new[] { Values(SvcConfig), Values(TestAppConfig) })
        {
            Assert.Equal(BrowserLib.Shared.ComputeSha256Hash("newroot"), values["rootPasswordSHA256"]);
            Assert.Equal("pgp secret", BrowserLib.Shared.DecryptString(values["pgpPassPhrase"]));
            // The PFX password field was never filled, so it is saved as an empty string.
            Assert.Equal("", values["certificatePrivateKeyPassword"]);
        }
    }

    [Fact]
    public void C3_browse_fills_the_field_from_the_file_dialog()
    {
        string pfx = Path.Combine(_bin, "chosen.pfx");
        // An empty file is enough, as only its path is checked.
        File.WriteAllText(pfx, "");
        using (var app = new ConfigApp(_bin))
        {
            app.Click(ConfigApp.BrowsePFX);
            // The file dialog shows a window named "File name:", which marks that the dialog is
            // ready for typing.
            Assert.True(Programs.WaitUntil(() => app.HasWindow("^File name:$")));
            ConfigApp.Xdo("type \"" + pfx + "\"");
            // Return in the Open dialog accepts the typed path, which fills the PFX field.
            app.DismissMessage("^Open$");
            app.Click(ConfigApp.UpdateConfig);
            app.DismissMessage();
        }
        Assert.Equal(pfx, Values(SvcConfig)["certificateFileFullPath"]);
    }

    [Fact]
    public void C4_start_and_stop_service_report_that_there_is_no_service_manager()
    {
        using (var app = new ConfigApp(_bin))
        {
            // With no service control manager each button fails and shows the exception's message,
            // then a status message.
            foreach (int button in new[] { ConfigApp.StopService, ConfigApp.StartService })
            {
                app.Click(button);
                app.DismissAllMessages(); // the exception's message, then the status refresh
            }
            // The main window must still be shown, so the failures did not close the app.
            Assert.True(app.HasWindow("File Browser Service Configuration v1.0.0$"));
        }
    }

    [Fact]
    public void C6_save_log_writes_the_service_entries_to_a_text_file()
    {
        // A new source name for each run keeps log entries of other runs out of the saved file.
        string source = "ConfigAppTest" + Guid.NewGuid().ToString("N").Substring(0, 8);
        Programs.SetConfig(SvcConfig, new Dictionary<string, string> { ["eventLogSourceName"] = source });
        // The entry is written from the test process under the same source the service config
        // names, which is where Save Log reads from.
        BrowserLib.Shared.eventLogSourceName = source;
        BrowserLib.Shared.writeLog("An entry for the saved log", EventLogEntryType.Information, true);
        string logFile = Path.Combine(_bin, "saved.txt");
        using (var app = new ConfigApp(_bin))
        {
            app.Click(ConfigApp.SaveLog);
            Assert.True(Programs.WaitUntil(() => app.HasWindow("^Save As$")));
            ConfigApp.Xdo("type \"" + logFile + "\"");
            app.DismissMessage("^Save As$");
            app.DismissMessage(); // log saved
        }
        // Each saved line has " - " before the entry's message.
        Assert.Contains(" - An entry for the saved log", File.ReadAllText(logFile));
    }
}
