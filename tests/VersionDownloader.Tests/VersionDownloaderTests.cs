/*
 * Integration tests that drive the version downloader's MainProcessor against a local HTTP server
 * on port 8095 and a Python FTP server on port 2122. The class fixture builds three zip packages
 * under Base/ftp, points the downloader's and the updater client's settings at folders under Local
 * and at the HTTP server, and starts both servers once for the whole class. Before each test the
 * constructor resets the database and recreates empty Local folders. Offer then writes the XML the
 * server hands out. After Process runs, each test checks the files in Local, the machinesettings
 * rows returned by Settings, and the reports the server recorded.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;
using GARVIDEX.GARVIRA.Stubs.Server;
using GARVIDEX.GARVIRA.VersionDownloader;
using GARVIDEX.GARVIRA.VersionDownloader.VmsWeb;
using GARVIDEX.GARVIRA.VersionUpdater.VmsWeb.UpdaterWebSvc;
using Xunit;

public class VersionDownloaderTests : IClassFixture<VersionDownloaderTests.Servers>
{
    /// <summary>
    /// Base is rebuilt once per fixture, while Local is deleted and recreated before every test, so
    /// the FTP packages last across tests but downloaded and extracted files do not.
    /// </summary>
    private const string Base = "/tmp/garvira-vd-test";
    private const string Local = Base + "/local";
    private readonly Servers _servers;

    /// <summary>The stand-in server on 8095 (offer read from Base/offer.xml) and FTP on 2122 serving Base/ftp.</summary>
    public class Servers : IDisposable
    {
        /// <summary>
        /// This server is shared by every test in the class, so assertions pick out their own
        /// reports by VersionUpdateID, which differs in each test.
        /// </summary>
        public readonly UpdaterService Updater;
        private readonly Process _ftp;

        public Servers()
        {
            // Starting from an empty Base drops any offer.xml or packages left over from an
            // earlier run.
            if (Directory.Exists(Base))
                Directory.Delete(Base, true);
            Directory.CreateDirectory(Base + "/ftp");
            Zip("core.zip", "core/GARVIRA.Core.txt");
            Zip("custom.zip", "custom/Media/custom.txt");
            // The expected paths in the tests show that each entry's top folder is dropped on
            // extraction (core/GARVIRA.Core.txt ends up at Updates/GARVIRA.Core.txt). This entry
            // would therefore resolve to Local/outside.txt, which lies outside Updates.
            Zip("evil.zip", "evil/../outside.txt");
            // Mono's settings provider does not read a test assembly's config file: the folders and
            // the stand-in's address (VersionUpdater.VmsWeb's Settings, internal to it) are set here instead.
            var settings = GARVIDEX.GARVIRA.VersionDownloader.VmsWeb.Properties.Settings.Default;
            // These keys send downloads, moved packages and extracted files into Local, where the
            // tests look for them.
            settings["CorePathToDownload"] = Local + "/Download/Core";
            settings["CustomPathToDownload"] = Local + "/Download/Custom";
            settings["CorePathToMoveExtractedFile"] = Local + "/Core/Extracted";
            settings["CustomPathToMoveExtractedFile"] = Local + "/Custom/Extracted";
            settings["PathToExtractFiles"] = Local + "/Updates";
            // The updater's Settings class is internal, so it is found by its full type name in
            // the assembly that holds GARVIRAUpdaterSvc. Its static Default property is read with
            // a null target.
            var updaterSettings = (ApplicationSettingsBase)typeof(GARVIRAUpdaterSvc).Assembly
                .GetType("GARVIDEX.GARVIRA.VersionUpdater.VmsWeb.Properties.Settings").GetProperty("Default").GetValue(null);
            // Points the web service client's URL at the HTTP server started next.
            updaterSettings["GARVIDEX_GARVIRA_VersionUpdater_VmsWeb_UpdaterWebSvc_GARVIRAUpdaterSvc"] = "http://127.0.0.1:8095/GARVIRAUpdaterSvc.asmx";
            // Single throws unless exactly one UpdaterService comes back. The "versionoffer" entry
            // names the file that Offer rewrites, which is how each test changes what the server
            // offers.
            Updater = GARVIDEX.GARVIRA.Stubs.Server.Program.Start(8095, new Dictionary<string, string> { { "versionoffer", Base + "/offer.xml" } })
                .OfType<UpdaterService>().Single();
            // The FTP account given here must match the user name and password that Offer writes
            // into every offer.
            _ftp = Process.Start(new ProcessStartInfo("/usr/bin/python3",
                "-m pyftpdlib -i 127.0.0.1 -p 2122 -d " + Base + "/ftp -u garvira -P garvira") { UseShellExecute = false });
            // Waits up to 50 × 200 ms = 10 s for the FTP port to accept a connection. If it never
            // does, the loop simply ends, and the tests then fail when they try to download.
            for (int i = 0; i < 50; i++)
            {
                try { new TcpClient("127.0.0.1", 2122).Close(); break; }
                catch (SocketException) { Thread.Sleep(200); }
            }
        }

        /// <summary>
        /// Each archive holds one entry whose text is the archive name plus " content", for example
        /// "core.zip content". The tests read that text back after extraction.
        /// </summary>
        private static void Zip(string name, string entry)
        {
            using (var zip = ZipFile.Open(Base + "/ftp/" + name, ZipArchiveMode.Create))
            using (var writer = new StreamWriter(zip.CreateEntry(entry).Open()))
                writer.Write(name + " content");
        }

        /// <summary>
        /// Only the FTP process is stopped here.
        /// </summary>
        public void Dispose()
        {
            _ftp.Kill();
        }
    }

    /// <summary>
    /// xUnit creates a new instance for each test, so this runs before every test. The reset leaves
    /// only the serial number and both current versions at 1.0, so the three values read by
    /// Settings are absent until a run stores them.
    /// </summary>
    public VersionDownloaderTests(Servers servers)
    {
        _servers = servers;
        Database.Reset(@"INSERT INTO machinesettings VALUES ('MachineSerialNumber', 'VM-T1'),
            ('CurrentCoreVersion', '1.0'), ('CurrentCustomVersion', '1.0');");
        if (Directory.Exists(Local))
            Directory.Delete(Local, true);
        // Recreating these folders empty means the file assertions see only what the current test
        // produced.
        foreach (var dir in new[] { "Download/Core", "Download/Custom", "Core/Extracted", "Custom/Extracted", "Updates" })
            Directory.CreateDirectory(Local + "/" + dir);
    }

    /// <summary>
    /// The update ID is id and the download ID is id × 10, so Offer(2, …) pairs 2 with 20. The core
    /// checksum is the MD5 of the file as it is on the FTP side right now. The custom elements are
    /// left out when custom is null, and customChecksum replaces the computed MD5 when it is given.
    /// </summary>
    private static void Offer(int id, string core, string custom, string customChecksum = null)
    {
        File.WriteAllText(Base + "/offer.xml", "<VersionUpdate><VersionUpdateID>" + id + "</VersionUpdateID><UpdateDownloadID>" + id * 10
            + "</UpdateDownloadID><CoreVersion>1.1</CoreVersion><CustomVersion>1.2</CustomVersion>"
            + "<CoreDownloadUrl>ftp://127.0.0.1:2122/" + core + "</CoreDownloadUrl><CoreChecksum>" + Md5(core) + "</CoreChecksum>"
            + (custom == null ? "" : "<CustomDownloadUrl>ftp://127.0.0.1:2122/" + custom + "</CustomDownloadUrl><CustomChecksum>"
                + (customChecksum ?? Md5(custom)) + "</CustomChecksum>")
            + "<FtpUserName>garvira</FtpUserName><FtpPassword>garvira</FtpPassword></VersionUpdate>");
    }

    /// <summary>
    /// BitConverter gives dash-separated uppercase hex; removing the dashes leaves 32 characters.
    /// </summary>
    private static string Md5(string file)
    {
        using (var md5 = MD5.Create())
            return BitConverter.ToString(md5.ComputeHash(File.ReadAllBytes(Base + "/ftp/" + file))).Replace("-", "");
    }

    /// <summary>
    /// Sorting by key gives LastDownloadedCoreVersion, LastDownloadedCustomVersion,
    /// LastVersionUpdateID, joined by spaces, for example "1.1 1.2 1". The result is "" when none
    /// of the rows exists.
    /// </summary>
    private static string Settings()
    {
        return Database.Run("SELECT _value FROM machinesettings WHERE _key IN ('LastVersionUpdateID', 'LastDownloadedCoreVersion', 'LastDownloadedCustomVersion') ORDER BY _key")
            .Replace("\n", " ");
    }

    [Fact]
    public void OfferedPackagesAreDownloadedExtractedMovedStoredAndReported()
    {
        Offer(1, "core.zip", "custom.zip");
        var handler = new Downloader();
        handler.InitializeHandler();
        var processor = new MainProcessor(handler);

        processor.Process();

        // Both packages extract into the same Updates folder, each with its top folder dropped.
        Assert.Equal("core.zip content", File.ReadAllText(Local + "/Updates/GARVIRA.Core.txt"));
        Assert.Equal("custom.zip content", File.ReadAllText(Local + "/Updates/Media/custom.txt"));
        Assert.True(File.Exists(Local + "/Core/Extracted/core.zip"));
        Assert.True(File.Exists(Local + "/Custom/Extracted/custom.zip"));
        // The downloaded copies must be gone from Download once they have been moved to the
        // Extracted folders.
        Assert.Empty(Directory.GetFiles(Local + "/Download", "*", SearchOption.AllDirectories));
        Assert.Equal("1.1 1.2 1", Settings());
        Assert.Contains(_servers.Updater.DownloadsCompleted, c => c.VersionUpdateID == 1 && c.UpdateDownloadID == 10);
        Assert.False(handler.IsWaitingForReportingDownloadCompleted);
    }

    [Fact]
    public void PackageWithWrongChecksumIsReportedFailedWithItsMessage()
    {
        // Only the custom checksum is wrong, so the expected failure message names the custom
        // file.
        Offer(2, "core.zip", "custom.zip", "0123456789ABCDEF0123456789ABCDEF");
        var handler = new Downloader();
        handler.InitializeHandler();

        new MainProcessor(handler).Process();

        var failed = _servers.Updater.DownloadsFailed.Single(f => f.VersionUpdateID == 2 && f.UpdateDownloadID == 20);
        Assert.Equal("File [" + Local + "/Download/Custom/custom.zip] is possibly corrupt. File checksum doesn't match.", failed.Messages);
        // Nothing is stored in machinesettings when either package fails.
        Assert.Equal("", Settings());
        Assert.False(handler.IsWaitingForReportingDownloadFailed);
    }

    [Fact]
    public void EntryPointingOutsideTheExtractFolderIsNotExtracted()
    {
        Offer(3, "evil.zip", null);
        var handler = new Downloader();
        handler.InitializeHandler();

        new MainProcessor(handler).Process();

        Assert.False(File.Exists(Local + "/outside.txt"));
        Assert.Empty(Directory.GetFileSystemEntries(Local + "/Updates"));
        Assert.Contains(_servers.Updater.DownloadsFailed, f => f.VersionUpdateID == 3 && f.Messages.Contains("points outside"));
        Assert.DoesNotContain(_servers.Updater.DownloadsCompleted, c => c.VersionUpdateID == 3);
        Assert.Equal("", Settings());
    }

    [Fact]
    public void PackageThatFailedItsChecksumIsDownloadedWholeNextTime()
    {
        // A separate copy is damaged so that core.zip stays intact for the other tests. Offer
        // takes its MD5 from the good bytes, so the first pass downloads a file that does not
        // match.
        File.Copy(Base + "/ftp/core.zip", Base + "/ftp/again.zip", true);
        Offer(6, "again.zip", null);
        byte[] good = File.ReadAllBytes(Base + "/ftp/again.zip");
        byte[] broken = (byte[])good.Clone();
        // Flips every bit of one byte in the middle of the archive.
        broken[broken.Length / 2] ^= 0xFF;
        File.WriteAllBytes(Base + "/ftp/again.zip", broken);
        var handler = new Downloader();
        handler.InitializeHandler();
        var processor = new MainProcessor(handler);

        processor.Process();
        // With the good file restored, the second pass succeeds only if it fetches the whole file
        // again instead of keeping the damaged bytes.
        File.WriteAllBytes(Base + "/ftp/again.zip", good);
        processor.Process();

        Assert.Contains(_servers.Updater.DownloadsFailed, f => f.VersionUpdateID == 6);
        Assert.Contains(_servers.Updater.DownloadsCompleted, c => c.VersionUpdateID == 6);
        Assert.Equal("core.zip content", File.ReadAllText(Local + "/Updates/GARVIRA.Core.txt"));
    }

    [Fact]
    public void SerialNumberPromptEndsWhenTheConsoleInputEnds()
    {
        // Without a serial number, DownloadUpdate reads one from the console. The empty reader
        // ends that input at once, and the test passes if the call then returns within 30 s
        // instead of waiting forever.
        Database.Run("DELETE FROM machinesettings WHERE _key = 'MachineSerialNumber';");
        Console.SetIn(new StringReader(""));
        var handler = new Downloader();
        handler.InitializeHandler();

        Task run = Task.Run(() => handler.DownloadUpdate());

        // Waiting on the handle signals completion whether the task ran to completion or faulted,
        // and it throws no exception, unlike Task.Wait.
        Assert.True(((IAsyncResult)run).AsyncWaitHandle.WaitOne(TimeSpan.FromSeconds(30)));
    }

    [Fact]
    public void ReportTheServerDidNotTakeIsSentAgainBeforeLookingForUpdates()
    {
        Offer(5, "core.zip", "custom.zip");
        var handler = new Downloader();
        handler.InitializeHandler();
        var processor = new MainProcessor(handler);
        handler.ProcessStarting();
        // The server refuses a report of a download it does not offer.
        handler.ProcessFailed(4, 40, "FTP down");
        Assert.True(handler.IsWaitingForReportingDownloadFailed);

        // Update 4 is still not offered, so the resend is refused again and the flag stays set.
        processor.Process();
        Assert.True(handler.IsWaitingForReportingDownloadFailed);

        // Once update 4 is offered, the next pass's resend is accepted.
        Offer(4, "core.zip", "custom.zip");
        processor.Process();

        Assert.False(handler.IsWaitingForReportingDownloadFailed);
        Assert.Equal("FTP down", _servers.Updater.DownloadsFailed.Single(f => f.VersionUpdateID == 4).Messages);
        // Neither pass looked for updates, though one was offered.
        Assert.Empty(Directory.GetFiles(Local, "*", SearchOption.AllDirectories));
    }
}
