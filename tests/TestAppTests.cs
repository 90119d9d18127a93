/*
 * Drives BrowserTestApp's numbered menu on a pseudo-terminal in a fresh bin/ copy. Each test waits
 * for the menu prompt before sending a choice and its answers. It then checks the printed messages
 * and, where a choice acts outside the app, the web page, the port, gpg's reading of a file or the
 * rewritten configs.
 */
using System.IO;
using Xunit;

/// <summary>BrowserTestApp's menu, typed into on a terminal.</summary>
public class TestAppJobs
{
    readonly string _bin = Programs.CopyBin();

    ConsoleSession Start()
    {
        var app = new ConsoleSession(_bin, "BrowserTestApp.exe");
        // Consuming the first prompt means a later wait for it matches only the menu shown again
        // after a choice.
        app.WaitFor("Enter an option (1-9): ");
        return app;
    }

    [Fact]
    public void T1_runs_the_web_service_until_a_key_is_pressed()
    {
        using (var app = Start())
        {
            app.Send("1\n");
            // The restart failure is printed on the way to the key prompt; the login page then
            // shows the company name that CopyBin configured.
            app.WaitFor("Cannot restart service: System.NotImplementedException");
            app.WaitFor("Press any key to quit");
            Assert.Contains("Test Company", Web.Get("/login").Body());
            app.Send("x");
            app.WaitFor("Enter an option (1-9): ");
            // The server must have let go of port 18080 once the menu is back.
            Assert.False(Programs.PortOpen(18080));
            app.Send("6\n"); // the key that stopped the server is not part of this entry
            app.WaitFor("Test passed.");
        }
    }

    [Fact]
    public void T2_PGP_encrypts_for_a_gpg_key_and_reports_a_missing_input()
    {
        var key = new PgpKey(_bin);
        File.WriteAllText(Path.Combine(_bin, "plain.txt"), "to encrypt");
        using (var app = Start())
        {
            // A missing input file ends the choice at once, with no further questions, and returns
            // to the menu.
            app.Send("2\n" + Path.Combine(_bin, "none.txt") + "\n");
            app.WaitFor("Terminating due to invalid input file");
            app.WaitFor("Enter an option (1-9): ");
            app.Send("2\n" + Path.Combine(_bin, "plain.txt") + "\n" + Path.Combine(_bin, "out.pgp") + "\n" + key.PublicKeyFile + "\n");
            app.WaitFor("PGP encryption completed.");
        }
        // Decrypting with gpg and the key's passphrase shows that the app encrypted to that public
        // key.
        key.Decrypt(Path.Combine(_bin, "out.pgp"), Path.Combine(_bin, "back.txt"));
        Assert.Equal("to encrypt", File.ReadAllText(Path.Combine(_bin, "back.txt")));
    }

    [Fact]
    public void T3_PGP_decrypts_a_gpg_file_with_the_passphrase()
    {
        var key = new PgpKey(_bin);
        File.WriteAllText(Path.Combine(_bin, "plain.txt"), "from gpg");
        key.Encrypt(Path.Combine(_bin, "plain.txt"), Path.Combine(_bin, "in.pgp"));
        using (var app = Start())
        {
            // Answers in order: encrypted file, output file, armored private key and its
            // passphrase.
            app.Send("3\n" + Path.Combine(_bin, "in.pgp") + "\n" + Path.Combine(_bin, "out.txt") + "\n" + key.PrivateKeyFile + "\n" + PgpKey.Passphrase + "\n");
            app.WaitFor("PGP decryption completed.");
        }
        Assert.Equal("from gpg", File.ReadAllText(Path.Combine(_bin, "out.txt")));
    }

    [Fact]
    public void T4_passphrases_typed_twice_are_encrypted_into_both_configs()
    {
        using (var app = Start())
        {
            app.Send("4\n");
            app.WaitFor("Enter PGP passphrase: ");
            app.Send("one\r");
            app.WaitFor("Re-enter PGP passphrase: ");
            app.Send("two\r");
            // Mismatched PGP passphrases write nothing, so pgpPassPhrase is still empty in both
            // configs below.
            app.WaitFor("Terminating because passphrases do not match");
            app.WaitFor("Enter an option (1-9): ");
            app.Send("5\n");
            app.WaitFor("Enter PFX passphrase: ");
            app.Send("pfx\r");
            app.WaitFor("Re-enter PFX passphrase: ");
            app.Send("pfx\r");
            app.WaitFor("Passphrases updated.");
        }
        foreach (string exe in new[] { "BrowserWinSvc.exe.config", "BrowserTestApp.exe.config" })
        {
            Assert.Equal("", Programs.GetConfig(Path.Combine(_bin, exe), "pgpPassPhrase"));
            // The PFX passphrase is stored encrypted in both config files, and BrowserLib's
            // DecryptString turns it back into what was typed.
            Assert.Equal("pfx", BrowserLib.Shared.DecryptString(Programs.GetConfig(Path.Combine(_bin, exe), "certificatePrivateKeyPassword")));
        }
    }

    [Fact]
    public void T5_encryption_self_test_passes()
    {
        using (var app = Start())
        {
            app.Send("6\n");
            app.WaitFor("Decrypted string matches input. Test passed.");
        }
    }

    [Fact]
    public void T6_service_stop_and_start_report_that_there_is_no_service_manager()
    {
        using (var app = Start())
        {
            app.Send("7\n");
            // Stopping and starting the service both end in the same exception message; start
            // prints its own line first.
            app.WaitFor("Cannot restart service: System.NotImplementedException");
            app.Send("8\n");
            app.WaitFor("Starting FileBrowser Windows service ...");
            app.WaitFor("Cannot restart service: System.NotImplementedException");
        }
    }

    [Fact]
    public void T7_quits_on_9_and_rejects_other_entries()
    {
        using (var app = Start())
        {
            app.Send("x\n");
            // An unknown entry prints the error and keeps the menu; 9 leaves it.
            app.WaitFor("Invalid option, please try again");
            app.Send("9\n");
            app.WaitFor("Exiting ...");
        }
    }
}
