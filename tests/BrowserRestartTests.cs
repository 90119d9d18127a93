/*
 * Starts BrowserWinSvc from a fresh copy of its bin folder for each test, when a test needs
 * settings of its own or must stop and start the service. Each test gets a folder from
 * Programs.CopyBin, optionally with config values, and runs the service inside a using block, so
 * the service is stopped when the block ends and the next start or assertion sees only what
 * outlived it. Requests go through Web.Get and Web.Login on port 18080, or on 18443 for HTTPS. The
 * PGP and HTTPS tests make their keys and certificate at run time with PgpKey and openssl.
 */
using System.Collections.Generic;
using System.IO;
using Xunit;

/// <summary>Jobs that need the service started with settings of their own, or started again.</summary>
public class BrowserRestartJobs
{
    [Fact]
    public void S1_service_serves_until_stopped()
    {
        using (BrowserService.Start(Programs.CopyBin()))
        {
            Assert.Contains("url = login", Web.Get("/").Body());
        }
        // The port must be closed once the using block has disposed the service, so disposal stops
        // the listener and does not just abandon it.
        Assert.False(Programs.PortOpen(18080));
    }

    [Fact]
    public void W7_stored_users_and_passwords_outlive_a_restart_with_root_disabled()
    {
        string dir = Programs.CopyBin();
        using (BrowserService.Start(dir))
        {
            // The rights string is appended to the query as form checkboxes, so carol starts with
            // the browse right only.
            BrowserService.AddUser("carol", "old", "&browse=on");
            string root = Web.Login("root", Programs.RootPassword);
            // With edit=false the form adds a new user, and a name that already exists is refused.
            Assert.Contains("already taken", Web.Get("/save?token=" + root + "&edit=false&us=carol&pa=x").Body());
            // With edit=true the same name updates carol's rights to browse and manage, and the
            // reply redirects to the user list.
            Assert.Contains("URL=/users", Web.Get("/save?token=" + root + "&edit=true&us=carol&browse=on&manage=on").Body());
            string carol = Web.Login("carol", "old");
            // pwd=1 is the change-password form, sent by carol with her own token, and it sets her
            // password to "new".
            Assert.Contains("URL=/users", Web.Get("/save?token=" + carol + "&pwd=1&us=carol&pa=new").Body());
        }
        // The service is stopped here, so the config can be rewritten before the second start in
        // the same folder.
        Programs.SetConfig(Path.Combine(dir, "BrowserWinSvc.exe.config"), new Dictionary<string, string> { ["enableRoot"] = "False" });
        using (BrowserService.Start(dir))
        {
            // Web.Login gives an empty string when a login fails: root is refused once enableRoot
            // is False, and carol's old password no longer works.
            Assert.Equal("", Web.Login("root", Programs.RootPassword));
            Assert.Equal("", Web.Login("carol", "old"));
            Assert.Contains("URL=/users?token=", Web.Get("/auth?us=carol&pa=new").Body());
        }
    }

    [Fact]
    public void W4_PGP_mode_sends_the_decrypted_file()
    {
        // The key and the plain file stay in a folder of their own, so only the encrypted copy
        // lies inside the service's files folder.
        string dir = Programs.NewFolder();
        var key = new PgpKey(dir);
        // The passphrase is stored encrypted with BrowserLib.Shared.EncryptString, the form that
        // C2 in ConfigAppJobs reads back with DecryptString.
        string bin = Programs.CopyBin(new Dictionary<string, string>
        {
            ["decryptionMode"] = "1", ["pgpPrivateKeyPath"] = key.PrivateKeyFile,
            ["pgpPassPhrase"] = BrowserLib.Shared.EncryptString(PgpKey.Passphrase),
        });
        File.WriteAllText(Path.Combine(dir, "plain.txt"), "decrypted text");
        key.Encrypt(Path.Combine(dir, "plain.txt"), Path.Combine(bin, "files", "call.pgp"));
        using (BrowserService.Start(bin))
        {
            // "/content/./" names the top of the files folder; the body must be the decrypted
            // text, not the stored .pgp bytes.
            Assert.Equal("decrypted text", Web.Get("/content/./call.pgp?token=" + Web.Login("root", Programs.RootPassword)).Body());
        }
    }

    [Fact]
    public void W4_MoveIt_mode_queues_then_sends_the_done_file_or_says_it_failed()
    {
        string dir = Programs.NewFolder();
        // decryptionMode 2 hands files to these three folders, which must exist before the service
        // starts.
        foreach (string folder in new[] { "queue", "done", "failed" }) Directory.CreateDirectory(Path.Combine(dir, folder));
        string bin = Programs.CopyBin(new Dictionary<string, string>
        {
            ["decryptionMode"] = "2", ["moveItDecryptionQueueFolderPath"] = Path.Combine(dir, "queue"),
            ["moveItDecryptionCompletedFolderPath"] = Path.Combine(dir, "done"), ["moveItDecryptionFailedFolderPath"] = Path.Combine(dir, "failed"),
        });
        File.WriteAllText(Path.Combine(bin, "files", "a.wav"), "encrypted");
        File.WriteAllText(Path.Combine(bin, "files", "b.wav"), "encrypted");
        using (BrowserService.Start(bin))
        {
            string token = Web.Login("root", Programs.RootPassword);
            // The first request does not send a.wav; it copies the file, still encrypted, into the
            // queue folder and answers with a waiting page.
            string page = Web.Get("/content/./a.wav?token=" + token).Body();
            Assert.Contains("is currently being decrypted", page);
            Assert.Equal("encrypted", File.ReadAllText(Path.Combine(dir, "queue", "a.wav")));
            // Writing into done stands for the decryptor finishing, so following the page's
            // Refresh link must now give the done file's content.
            File.WriteAllText(Path.Combine(dir, "done", "a.wav"), "plain");
            Assert.Equal("plain", Web.Get(System.Text.RegularExpressions.Regex.Match(page, "href='([^']+)'>Refresh").Groups[1].Value).Body());
            // An empty file of the same name in failed is enough for the service to report that
            // b.wav cannot be decrypted.
            File.WriteAllText(Path.Combine(dir, "failed", "b.wav"), "");
            Assert.Contains("cannot be decrypted", Web.Get("/content/./b.wav?token=" + token).Body());
        }
    }

    [Fact]
    public void W10_HTTPS_with_the_configured_PFX()
    {
        string dir = Programs.NewFolder();
        string pfx = Path.Combine(dir, "cert.pfx");
        // A self-signed certificate valid for two days, for localhost, written as key.pem and
        // cert.pem into the test folder.
        Programs.Run("openssl", "req -x509 -newkey rsa:2048 -nodes -keyout key.pem -out cert.pem -days 2 -subj /CN=localhost", dir);
        // Mono reads PKCS#12 files in the older (legacy) encryption only.
        Programs.Run("openssl", "pkcs12 -export -legacy -inkey key.pem -in cert.pem -out cert.pfx -passout pass:pfxpw", dir);
        string bin = Programs.CopyBin(new Dictionary<string, string>
        {
            ["certificateFileFullPath"] = pfx, ["certificatePrivateKeyPassword"] = BrowserLib.Shared.EncryptString("pfxpw"),
        });
        using (BrowserService.Start(bin))
        {
            // BrowserService.Start waits for port 18080 only, so the HTTPS port is awaited
            // separately before the request.
            Assert.True(Programs.WaitUntil(() => Programs.PortOpen(18443)));
            Assert.Contains("Test Company", Web.Get("/login", "https", 18443).Body());
        }
    }
}
