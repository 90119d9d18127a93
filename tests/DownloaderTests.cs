/*
 * Runs the SFTP downloader's console app and its service from a fresh bin/ copy against a folder
 * of their own in the SFTP user's home. The tests fill that folder straight on disk, since the
 * server runs on this machine. Configure has to run before a program starts: it seeds one.txt
 * there and points the exe's config at that folder, a local download folder and a one-second
 * interval.
 */
using System.Collections.Generic;
using System.IO;
using Xunit;

/// <summary>
/// The SFTP downloader against the local SFTP server that .ci/run starts: sshd on 127.0.0.1:2222
/// with the user sftpuser (password sftppass).
/// </summary>
public class DownloaderJobs
{
    readonly string _bin = Programs.CopyBin();
    /// <summary>
    /// The remote folder takes the GUID name of a new temp folder, so each test instance gets a
    /// fresh one in the SFTP user's home.
    /// </summary>
    readonly string _remote = Path.Combine("/home/sftpuser", Path.GetFileName(Programs.NewFolder()));
    readonly string _local = Path.Combine(Programs.NewFolder(), "downloads");

    void Configure(string exe, string password = "sftppass")
    {
        Directory.CreateDirectory(_remote);
        File.WriteAllText(Path.Combine(_remote, "one.txt"), "first");
        Programs.SetConfig(Path.Combine(_bin, exe + ".config"), new Dictionary<string, string>
        {
            ["sftpPassword"] = password, ["sftpRemoteFolder"] = _remote, ["localFolder"] = _local, ["downloadIntervalSeconds"] = "1",
        });
    }

    [Fact]
    public void D1_test_app_downloads_new_files_until_a_key_is_pressed()
    {
        Configure("SFTPDownloaderTestApp.exe");
        string large = new string('2', 2000000);
        using (var app = new ConsoleSession(_bin, "SFTPDownloaderTestApp.exe"))
        {
            app.WaitFor("Downloaded " + _remote + "/one.txt");
            File.WriteAllText(_remote + ".two", large); // moved in whole, so that no pass sees it half written
            File.Move(_remote + ".two", Path.Combine(_remote, "two.txt"));
            app.WaitFor("Downloaded " + _remote + "/two.txt");
            // Any key ends the download loop; the session then waits for the closing prompt, and
            // the file is compared only after Dispose has ended the program.
            app.Send("x");
            app.WaitFor("Done. Press ENTER to quit.");
        }
        Assert.Equal(large, File.ReadAllText(Path.Combine(_local, "two.txt")));
    }

    [Fact]
    public void D1_wrong_password_is_logged_and_the_app_goes_on()
    {
        Configure("SFTPDownloaderTestApp.exe", "wrong");
        using (var app = new ConsoleSession(_bin, "SFTPDownloaderTestApp.exe"))
        {
            app.WaitFor("failed: Permission denied (password).");
            app.Send("x");
            app.WaitFor("Done. Press ENTER to quit.");
        }
    }

    [Fact]
    public void D2_service_downloads_until_stopped()
    {
        Configure("SFTPDownloaderService.exe");
        using (new MonoService(_bin, "SFTPDownloaderService.exe"))
        {
            Assert.True(Programs.WaitUntil(() => File.Exists(Path.Combine(_local, "one.txt"))));
        }
        // Written after Dispose has killed the service and seen its lock file go; the two-second
        // sleep spans two download intervals, so a loop still running would have fetched it.
        File.WriteAllText(Path.Combine(_remote, "three.txt"), "after the stop");
        System.Threading.Thread.Sleep(2000);
        Assert.False(File.Exists(Path.Combine(_local, "three.txt")));
    }
}
