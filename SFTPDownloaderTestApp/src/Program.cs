/*
 * Starts the downloader service through Shared, then polls every half second until a key is
 * pressed, stops the service, and waits for ENTER before exiting.
 */
using System;
using System.Text;
using SFTPDownloaderLib;
using System.Diagnostics;
using System.Threading;

internal class Program
{
    /// <summary>
    /// Teh Mainz.
    /// </summary>
    /// <param name="args">Console parameters.</param>
    private static void Main(string[] args)
    {
        // Some consoles throw NotSupportedException when the buffer height is set, so that
        // exception is ignored and startup continues.
        try { Console.BufferHeight = 30000; } catch (NotSupportedException) { }
        Console.OutputEncoding = Encoding.UTF8;
        Shared.writeLog("Starting downloader service", EventLogEntryType.Information, true);
        Shared.startDownloaderService();

        Shared.writeLog("Press any key to quit", EventLogEntryType.Information, true);
        // KeyAvailable only checks for input and does not read the pressed key.
        while (!Console.KeyAvailable)
        {
            Thread.Sleep(500);
        }

        Shared.writeLog("Stopping downloader service", EventLogEntryType.Information, true);
        Shared.stopDownloaderService();
        Shared.writeLog("Done. Press ENTER to quit.", EventLogEntryType.Information, true);
        Console.ReadLine();
    }
}
