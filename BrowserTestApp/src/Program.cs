/*
 * A console menu tool that runs the browser service in the foreground, tests PGP encryption and
 * decryption on files, stores encrypted passphrases in two config files, checks string encryption
 * with a round trip, and stops or starts the Windows service. Main reads one option per loop pass
 * and either handles it inline or calls the private helpers. Option 1 first tries to stop the
 * installed service and then runs startConsoleOperation even if stopping failed. Options 4 and 5
 * read the passphrase twice through getPasswordFromConsole before anything is written. The loop
 * repeats until option 9 or until an exception reaches the outer handler.
 */
using System;
using System.IO;
using System.Configuration;
using System.Security;
using System.Net;
using System.Reflection;
using System.ServiceProcess;
using System.Threading;
using System.Diagnostics;
using BrowserLib;
using System.Text;

class Program
{
    // Run the browser service as a console operation until a key is pressed.
    private static void startConsoleOperation()
    {
        Shared.writeLog("Starting File Manager service", EventLogEntryType.Information, true);
        Shared.startBrowserService();
        Shared.writeLog("Press any key to quit", EventLogEntryType.Information, true);
        // Polling KeyAvailable with a 500 ms sleep keeps this thread idle until a key is pressed,
        // and stopBrowserService is only called after that.
        while (!System.Console.KeyAvailable)
        {
            System.Threading.Thread.Sleep(500);
        }
        // The key is read with intercept set to true so it is not echoed and is removed from the
        // input buffer instead of being left for the next menu ReadLine.
        System.Console.ReadKey(true);
        Shared.writeLog("Stopping SFTP browser service", EventLogEntryType.Information, true);
        Shared.stopBrowserService();
    }

    // Get password input from console without capturing the entry in console.
    private static string getPasswordFromConsole(string displayMessage)
    {
        // Characters go into a SecureString one at a time, so the typed text is not built up as an
        // ordinary string while it is being entered.
        SecureString pwd = new SecureString();
        Console.Write(displayMessage);
        ConsoleKeyInfo keyInfo;
        do
        {
            // Intercepting the key stops the real character from appearing; the only thing echoed
            // is the asterisk written below.
            keyInfo = Console.ReadKey(true);
            // Append non-control keys; handle Backspace among control keys.
            if (!Char.IsControl(keyInfo.KeyChar))
            {
                pwd.AppendChar(keyInfo.KeyChar);
                Console.Write("*");
            }
            else
            {
                // Enter, Tab, Escape and other control keys are ignored here. A Backspace on an
                // empty buffer is also ignored, so it cannot erase the prompt text.
                if ((keyInfo.Key == ConsoleKey.Backspace) && pwd.Length > 0)
                {
                    pwd.RemoveAt(pwd.Length - 1);
                    // Backspace, space, backspace moves the cursor left, blanks out the last
                    // asterisk and leaves the cursor where that asterisk was.
                    Console.Write("\b \b");
                }
            }
        } while (keyInfo.Key != ConsoleKey.Enter);
        // Enter is a control character, so it never becomes part of the result. NetworkCredential
        // turns the SecureString back into an ordinary string. Pressing Enter straight away
        // returns an empty string.
        return new NetworkCredential(string.Empty, pwd).Password;
    }

    // Main console operation
    static void Main(string[] args)
    {
        Version asmVer = Assembly.GetEntryAssembly().GetName().Version;
        Console.WriteLine("File Manager v" + asmVer.ToString());
        // Some console hosts cannot resize the buffer. Only NotSupportedException is swallowed, so
        // startup carries on with the default height on such hosts.
        try { Console.BufferHeight = 30000; } catch (NotSupportedException) { }
        Console.OutputEncoding = Encoding.UTF8;

        Boolean exitApp = false;
        // Options 1, 4/5 (the password prompts) and 6 run code outside any handler of their own.
        // An exception there ends the menu loop and goes straight to the final prompt.
        try
        {
            while (!exitApp)
            {
                Console.WriteLine();
                Console.WriteLine("MAIN MENU");
                Console.WriteLine();
                Console.WriteLine("1 - Start console operation (please quit File Manager Windows service first)");
                Console.WriteLine("2 - Test PGP encryption");
                Console.WriteLine("3 - Test PGP decryption");
                Console.WriteLine("4 - Set PGP passphrase (requires admin right)");
                Console.WriteLine("5 - Set PFX passphrase (requires admin right)");
                Console.WriteLine("6 - Encryption/decryption test");
                Console.WriteLine("7 - Stop FileBrowser service");
                Console.WriteLine("8 - Start FileBrowser service");
                Console.WriteLine("9 - Quit");
                Console.WriteLine();
                Console.Write("Enter an option (1-9): ");
                // The comparisons below are exact and the input is not trimmed, so entries such as
                // " 1" fall through to "Invalid option".
                String str = Console.ReadLine();
                if (str == "1")
                {
                    stopFileBrowserService();
                    startConsoleOperation();
                }
                else if (str == "2")
                {
                    try
                    {
                        Console.Write("Enter full path to file for PGP encryption: ");
                        String inputFile = Console.ReadLine().Trim();
                        if (!File.Exists(inputFile))
                        {
                            Console.WriteLine("Terminating due to invalid input file: " + inputFile);
                            // Inside the loop, continue drops the rest of this option and shows
                            // the menu again.
                            continue;
                        }

                        Console.Write("Enter full path to output file: ");
                        String outputFile = Console.ReadLine().Trim();
                        // The output path is only checked for being non-empty. A bad directory or
                        // a write failure comes back from PGPEncrypt as an exception and is
                        // printed by the catch below.
                        if (outputFile.Length == 0)
                        {
                            Console.WriteLine("Terminating due to invalid output file: " + inputFile);
                            continue;
                        }

                        Console.Write("Enter full path to PGP public key file: ");
                        String pubKeyFile = Console.ReadLine().Trim();
                        if (!File.Exists(pubKeyFile))
                        {
                            Console.WriteLine("Terminating due to invalid public key file: " + pubKeyFile);
                            continue;
                        }

                        // Call PGP encrypt on main application's PGP encrypt/decrypt class.
                        Shared.PGPEncrypt(inputFile, outputFile, pubKeyFile);
                        Console.WriteLine("PGP encryption completed.");
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine("PGP encryption error: " + ex.ToString());
                    }
                }
                else if (str == "3")
                {
                    try
                    {
                        Console.Write("Enter full path to file for PGP decryption: ");
                        String inputFile = Console.ReadLine().Trim();
                        if (!File.Exists(inputFile))
                        {
                            Console.WriteLine("Terminating due to invalid input file: " + inputFile);
                            continue;
                        }

                        Console.Write("Enter full path to output file: ");
                        String outputFile = Console.ReadLine().Trim();
                        if (outputFile.Length == 0)
                        {
                            Console.WriteLine("Terminating due to invalid output file: " + inputFile);
                            continue;
                        }

                        Console.Write("Enter full path to PGP private key file: ");
                        String privateKeyFile = Console.ReadLine().Trim();
                        if (!File.Exists(privateKeyFile))
                        {
                            Console.WriteLine("Terminating due to invalid private key file: " + privateKeyFile);
                            continue;
                        }

                        Console.Write("Enter PGP passphrase, if any: ");
                        // Unlike options 4 and 5, this passphrase is echoed and trimmed, so
                        // leading or trailing spaces are lost. With no input, an empty string is
                        // passed.
                        String pgpPassPhrase = Console.ReadLine().Trim();

                        // Call PGP decrypt on main application's PGP encrypt/decrypt class.
                        Shared.PGPDecrypt(inputFile, privateKeyFile, pgpPassPhrase, outputFile);
                        Console.WriteLine("PGP decryption completed.");
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine("PGP decryption error: " + ex.ToString());
                    }
                }
                else if ((str == "4") || (str == "5"))
                {
                    // Both config files are looked up in the folder of the running executable.
                    String dirName = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
                    String passphraseType = "PGP passphrase";
                    // Option 4 keeps these defaults. Option 5 replaces both the label and the
                    // config key, so the rest of the branch serves both options.
                    String configKey = Shared.pgpPassPhraseKey;
                    if (str == "5")
                    {
                        passphraseType = "PFX passphrase";
                        configKey = Shared.certificatePrivateKeyPasswordKey;
                    }

                    // Get passphrase from user.
                    String pwd1 = getPasswordFromConsole("Enter " + passphraseType + ": ");
                    Console.WriteLine();
                    String pwd2 = getPasswordFromConsole("Re-enter " + passphraseType + ": ");
                    Console.WriteLine();
                    // If the two entries differ, the branch stops before anything is encrypted or
                    // written.
                    if (pwd1 != pwd2)
                    {
                        Console.WriteLine("Terminating because passphrases do not match");
                        continue;
                    }

                    // Encrypt and update value in Windows service config file and console app config file.
                    try
                    {
                        Console.WriteLine("Updating config key: " + configKey);
                        // The passphrase is encrypted once, and the same encrypted value is
                        // written to both config files.
                        String finalPassphrase = Shared.EncryptString(pwd1);
                        String consoleConfigFileName = dirName + @"\" + Shared.testAppConfigFileName;
                        if (File.Exists(consoleConfigFileName))
                        {
                            Console.WriteLine("Updating console app config file: " + consoleConfigFileName);
                            Configuration config = ConfigurationManager.OpenExeConfiguration(consoleConfigFileName);
                            // The key must already exist in appSettings. Otherwise the indexer
                            // returns null and the assignment throws, and the catch below reports
                            // it.
                            config.AppSettings.Settings[configKey].Value = finalPassphrase;
                            // Save writes to the file on disk. A failure here skips the service
                            // config update because both updates share one try.
                            config.Save();
                        }
                        else
                        {
                            Console.WriteLine("File not found: " + consoleConfigFileName);
                        }

                        // A missing service config is only reported, so the console config may end
                        // up updated on its own.
                        String svcConfigFileName = dirName + @"\" + Shared.winSvcConfigFileName;
                        if (File.Exists(svcConfigFileName))
                        {
                            Console.WriteLine("Updating Windows service config file: " + svcConfigFileName);
                            Configuration config = ConfigurationManager.OpenExeConfiguration(svcConfigFileName);
                            config.AppSettings.Settings[configKey].Value = finalPassphrase;
                            config.Save();
                        }
                        else
                        {
                            Console.WriteLine("File not found: " + svcConfigFileName);
                        }
                        Console.WriteLine("Passphrases updated. Please restart the console app and the Windows services for changes to take effect.");
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine("Cannot update passphrase: " + ex.ToString() + ". Make sure app is run as admin.");
                    }
                }
                else if (str == "6")
                {
                    // Encryption/decryption test
                    String plainText = Shared.ComputeSha256Hash(DateTime.Now.Ticks.ToString());
                    // The input is the SHA-256 hash of the current tick count, so each run of this
                    // test encrypts a different string.
                    Console.WriteLine("Input string: " + plainText);

                    String encryptedString = Shared.EncryptString(plainText);
                    Console.WriteLine("Encrypted string: " + encryptedString);

                    String decryptedString = Shared.DecryptString(encryptedString);
                    Console.WriteLine("Decrypted string: " + decryptedString);

                    // An empty string from either helper counts as failure. When both results are
                    // empty, only the encryption failure is reported because it is checked first.
                    if (encryptedString.Length == 0)
                    {
                        Console.WriteLine("Encryption API failed");
                    }
                    else if (decryptedString.Length == 0)
                    {
                        Console.WriteLine("Decryption API failed");
                    }
                    else
                    {
                        // This is an ordinal, case-sensitive comparison, so the round trip has to
                        // give back the exact characters.
                        if (decryptedString == plainText)
                        {
                            Console.WriteLine("Decrypted string matches input. Test passed.");
                        }
                        else
                        {
                            Console.WriteLine("Decrypted string does not match input. Test failed.");
                        }
                    }
                }
                else if (str == "7")
                {
                    stopFileBrowserService();
                }
                else if (str == "8")
                {
                    using (ServiceController sc = new ServiceController(Shared.winSvcName))
                    {
                        try
                        {
                            Console.WriteLine("Starting FileBrowser Windows service ...");
                            // Start throws if the service is already running or cannot be started,
                            // and WaitForStatus throws after 30 seconds without Running. Both
                            // cases are printed by the catch below.
                            sc.Start();
                            // This waits up to 30 s for the service to report Running.
                            sc.WaitForStatus(ServiceControllerStatus.Running, TimeSpan.FromSeconds(30));
                            Console.WriteLine("Finished starting FileBrowser Windows service");
                        }
                        catch (Exception ex)
                        {
                            Console.WriteLine("Cannot restart service: " + ex.ToString());
                        }
                    }
                }
                else if (str == "9")
                {
                    // Leaving the loop leads to the final prompt, not straight out of the program.
                    exitApp = true;
                    Console.WriteLine("Exiting ...");
                }
                else
                {
                    Console.WriteLine("Invalid option, please try again");
                }
            }
        }
        catch (Exception ex)
        {
            Console.WriteLine("Error: " + ex.ToString());
        }

        Console.WriteLine("Done. Press ENTER to quit.");
        // Waiting for ENTER keeps the window open so the last output can be read, including after
        // an unhandled error.
        Console.ReadLine();
    }

    /// <summary>
    /// Stops the installed service and waits for it to report Stopped. Stop throws if the service
    /// is not running or is not installed. That exception is caught and printed, so the caller
    /// carries on either way; option 1 then starts the foreground service regardless.
    /// </summary>
    private static void stopFileBrowserService()
    {
        using (ServiceController sc = new ServiceController(Shared.winSvcName))
        {
            try
            {
                Console.WriteLine("Stopping FileBrowse Windows service ...");
                sc.Stop();
                // This wait has no timeout, so it blocks until the service reaches Stopped. If it
                // never does, the call never returns.
                sc.WaitForStatus(ServiceControllerStatus.Stopped);
                Console.WriteLine("Finished stopping FileBrowser Windows service");
            }
            catch (Exception ex)
            {
                Console.WriteLine("Cannot restart service: " + ex.ToString());
            }
        }
    }
}
