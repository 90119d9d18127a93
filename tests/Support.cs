/*
 * Helpers shared by the test classes. Programs finds the repository, makes temp folders and
 * per-test bin/ copies with rewritten configs, runs commands and polls conditions. MonoService and
 * ConsoleSession start a program and end it in Dispose, so tests hold them in using blocks.
 * ConsoleSession gathers terminal output on a background thread, and its WaitFor calls must name
 * texts in the order they are printed. Web sends plain GET requests to the browser service, and
 * PgpKey drives gpg in a home folder of its own.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using Xunit;

// The programs share ports, config files and the event log folder: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The built programs in bin/, copied to a folder of each test's own.</summary>
public static class Programs
{
    public static readonly string Root = FindRoot();
    public const string RootPassword = "rootpw";

    static string FindRoot()
    {
        string dir = AppDomain.CurrentDomain.BaseDirectory;
        while (!File.Exists(Path.Combine(dir, "FileBrowser.sln"))) dir = Path.GetDirectoryName(dir.TrimEnd('/'));
        return dir;
    }

    public static string NewFolder()
    {
        // The N format gives 32 hex digits without hyphens, so every call makes a new folder;
        // nothing here deletes them.
        string dir = Path.Combine(Path.GetTempPath(), "filebrowser-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return dir;
    }

    /// <summary>A copy of bin/ with its own files folder and settings for the browser's two config files.</summary>
    public static string CopyBin(IDictionary<string, string> settings = null)
    {
        string dir = NewFolder();
        foreach (string file in Directory.GetFiles(Path.Combine(Root, "bin")))
            File.Copy(file, Path.Combine(dir, Path.GetFileName(file)));
        Directory.CreateDirectory(Path.Combine(dir, "files"));
        var all = new Dictionary<string, string>
        {
            ["httpPort"] = "18080", ["httpsPort"] = "18443", ["appCompanyName"] = "Test Company",
            ["rootPasswordSHA256"] = BrowserLib.Shared.ComputeSha256Hash(RootPassword),
            ["browserLocalFolderPath"] = Path.Combine(dir, "files"), ["isDebugEnabled"] = "True",
        };
        // Caller settings are applied after the defaults, so a caller key replaces a default of
        // the same name; null means defaults only.
        foreach (var s in settings ?? new Dictionary<string, string>()) all[s.Key] = s.Value;
        SetConfig(Path.Combine(dir, "BrowserWinSvc.exe.config"), all);
        SetConfig(Path.Combine(dir, "BrowserTestApp.exe.config"), all);
        return dir;
    }

    public static void SetConfig(string configFile, IDictionary<string, string> settings)
    {
        XDocument doc = XDocument.Load(configFile);
        foreach (var s in settings)
            doc.Descendants("add").Single(e => (string)e.Attribute("key") == s.Key).SetAttributeValue("value", s.Value);
        doc.Save(configFile);
    }

    public static string GetConfig(string configFile, string key)
    {
        // A missing value attribute casts to null and comes back as "", the same as an empty
        // value.
        return (string)XDocument.Load(configFile).Descendants("add").Single(e => (string)e.Attribute("key") == key).Attribute("value") ?? "";
    }

    /// <summary>Runs a command to its end and returns what it printed.</summary>
    public static string Run(string file, string args, string workDir = null, bool check = true)
    {
        var info = new ProcessStartInfo(file, args) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true, WorkingDirectory = workDir ?? Root };
        using (Process p = Process.Start(info))
        {
            // The result is all of stdout followed by all of stderr, not interleaved in printed
            // order.
            string output = p.StandardOutput.ReadToEnd() + p.StandardError.ReadToEnd();
            p.WaitForExit();
            // With check false a nonzero exit code is accepted, as for kill and pkill, whose
            // targets may already be gone.
            Assert.True(!check || p.ExitCode == 0, file + " " + args + " failed: " + output);
            return output;
        }
    }

    public static bool WaitUntil(Func<bool> condition, int seconds = 30)
    {
        // Checks every 100 ms, so the default 30 gives 300 tries; on timeout it returns false
        // instead of failing, and callers assert on the result.
        for (int i = 0; i < seconds * 10; i++)
        {
            if (condition()) return true;
            Thread.Sleep(100);
        }
        return false;
    }

    public static bool PortOpen(int port)
    {
        try
        {
            using (var client = new TcpClient()) { client.Connect(IPAddress.Loopback, port); return true; }
        }
        catch (SocketException) { return false; }
    }
}

/// <summary>A Windows service exe of a bin/ copy, run by mono-service, stopped by a kill.</summary>
public sealed class MonoService : IDisposable
{
    readonly string _lockFile;

    public MonoService(string dir, string exe)
    {
        // mono-service writes the service's process id to this lock file, which Dispose reads to
        // kill it.
        _lockFile = Path.Combine(dir, exe + ".lock");
        Programs.Run("mono-service", "-l:" + _lockFile + " -d:" + dir + " " + exe, dir);
    }

    public void Dispose()
    {
        if (!File.Exists(_lockFile)) return;
        // kill sends its default signal; the wait of up to 20 seconds for the lock file to
        // disappear is not asserted.
        Programs.Run("kill", File.ReadAllText(_lockFile).Trim(), check: false);
        Programs.WaitUntil(() => !File.Exists(_lockFile), 20);
    }
}

/// <summary>A console program on a terminal of its own (script gives it one), typed into like a person.</summary>
public sealed class ConsoleSession : IDisposable
{
    readonly Process _process;
    readonly StringBuilder _output = new StringBuilder();
    /// <summary>
    /// Output position just past the last text WaitFor found; later searches begin there.
    /// </summary>
    int _mark;

    public ConsoleSession(string dir, string exe)
    {
        // script gives mono a pseudo-terminal: -q drops its own messages, -f flushes at once, -e
        // passes on the child's exit code, -c runs the command, and /dev/null discards the
        // typescript.
        var info = new ProcessStartInfo("script", "-qfec \"mono " + exe + "\" /dev/null")
        { UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true, WorkingDirectory = dir };
        info.EnvironmentVariables["TERM"] = "xterm";
        _process = Process.Start(info);
        // Reads output as it comes so WaitFor can poll it; the loop ends when script closes its
        // output.
        new Thread(() =>
        {
            char[] buffer = new char[4096];
            int n;
            while ((n = _process.StandardOutput.Read(buffer, 0, buffer.Length)) > 0)
                lock (_output) _output.Append(buffer, 0, n);
        }) { IsBackground = true }.Start();
    }

    public string Output { get { lock (_output) return _output.ToString(); } }

    /// <summary>Waits for the text to appear after what was waited for before.</summary>
    public void WaitFor(string text, int seconds = 60)
    {
        int found = -1;
        // Searching from _mark makes successive waits match in printed order: after a wait for B,
        // an earlier A is no longer seen, and a text printed once can be waited for only once.
        Programs.WaitUntil(() => (found = Output.IndexOf(text, _mark, StringComparison.Ordinal)) >= 0, seconds);
        Assert.True(found >= 0, "No '" + text + "' in:\n" + Output.Substring(_mark));
        _mark = found + text.Length;
    }

    public void Send(string text)
    {
        // Nothing is appended, so callers add \n or \r or send a bare key; Flush hands it over at
        // once.
        _process.StandardInput.Write(text);
        _process.StandardInput.Flush();
    }

    public void Dispose()
    {
        // pkill -P sends SIGKILL to the children of script, which include the mono process; script
        // is then given up to five seconds to exit.
        if (!_process.HasExited) Programs.Run("pkill", "-KILL -P " + _process.Id, check: false);
        _process.WaitForExit(5000);
    }
}

/// <summary>GET requests to the web service, without cookies or redirects.</summary>
public static class Web
{
    static readonly HttpClient Client;

    static Web()
    {
        // Without cookie handling or redirects, Cookie sees each response's own Set-Cookie
        // headers, and a redirect comes back as the 3xx response itself.
        Client = new HttpClient(new HttpClientHandler { UseCookies = false, AllowAutoRedirect = false, ServerCertificateCustomValidationCallback = (request, cert, chain, errors) => true });
    }

    public static HttpResponseMessage Get(string pathAndQuery, string scheme = "http", int port = 18080)
    {
        return Client.GetAsync(scheme + "://127.0.0.1:" + port + pathAndQuery).Result;
    }

    public static string Body(this HttpResponseMessage response)
    {
        return response.Content.ReadAsStringAsync().Result;
    }

    public static string Cookie(this HttpResponseMessage response)
    {
        IEnumerable<string> values;
        return response.Headers.TryGetValues("Set-Cookie", out values) ? string.Join(";", values) : "";
    }

    /// <summary>The token of a login, "" when it fails.</summary>
    public static string Login(string user, string password)
    {
        // The token is the run of uppercase hex digits after token= in the auth response's
        // cookies.
        var match = System.Text.RegularExpressions.Regex.Match(Get("/auth?us=" + user + "&pa=" + password).Cookie(), "token=([0-9A-F]+)");
        return match.Success ? match.Groups[1].Value : "";
    }
}

/// <summary>An OpenPGP key made by gpg, exported as gpg exports it.</summary>
public sealed class PgpKey
{
    public const string Passphrase = "pgppw";
    public readonly string PublicKeyFile, PrivateKeyFile;
    readonly string _gpg;

    public PgpKey(string dir)
    {
        string home = Path.Combine(dir, "gnupg");
        Directory.CreateDirectory(home);
        // The separate home keeps these keys out of any other keyring, and batch mode with
        // loopback pinentry and the passphrase stops gpg from prompting. trust-model always lets
        // gpg encrypt to the new key without a trust step, and the trailing space lets commands be
        // appended.
        _gpg = "--homedir " + home + " --batch --yes --pinentry-mode loopback --passphrase " + Passphrase + " --trust-model always ";
        Programs.Run("gpg", _gpg + "--quick-gen-key \"Test <test@example.com>\" future-default default never");
        PublicKeyFile = Path.Combine(dir, "public.asc");
        PrivateKeyFile = Path.Combine(dir, "private.asc");
        Programs.Run("gpg", _gpg + "--armor -o " + PublicKeyFile + " --export test@example.com");
        Programs.Run("gpg", _gpg + "--armor -o " + PrivateKeyFile + " --export-secret-keys test@example.com");
    }

    public void Encrypt(string input, string output) { Programs.Run("gpg", _gpg + "-r test@example.com -o " + output + " -e " + input); }

    public void Decrypt(string input, string output) { Programs.Run("gpg", _gpg + "-o " + output + " -d " + input); }
}
