/*
 * Integration tests that run the version updater's MainProcessor with a Notifier against MariaDB
 * and a local HTTP server on port 8094. The static constructor points the updater settings at
 * folders under Dir and at that server, puts stubs/bin first on PATH, and starts the server once
 * for the class. Start builds each test's world: it resets the database from the sample SQL, calls
 * ReloadDb, copies the sample update tree into Dir, can replace the update's SQL script, writes
 * the offer, and returns an initialized handler with its processor. The tests then call Process
 * and check the server's reports, versioninfo, the current versions and the installed files.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using GARVIDEX.GARVIRA.Data.Manager;
using GARVIDEX.GARVIRA.Stubs.Server;
using GARVIDEX.GARVIRA.VersionUpdater;
using GARVIDEX.GARVIRA.VersionUpdater.VmsWeb;
using Xunit;

/// <summary>
/// MainProcessor with the program's Notifier, as ServiceController joins them, against MariaDB,
/// the stand-in server on port 8094 and a copy of db/samples/update in /tmp/VersionUpdater.Tests.
/// </summary>
public class VersionUpdaterTests
{
    private const string Dir = "/tmp/VersionUpdater.Tests";
    /// <summary>
    /// Shared by all tests, so assertions pick out their own reports by GARVIRAMachineUpdateID.
    /// </summary>
    private static readonly UpdaterService Server;

    static VersionUpdaterTests()
    {
        // Mono's settings provider does not read a test assembly's config file: the folders and
        // the stand-in's address are set here instead.
        var settings = GARVIDEX.GARVIRA.VersionUpdater.VmsWeb.Properties.Settings.Default;
        settings["UpdatesFolderPath"] = Dir + "/Updates";
        settings["DefaultFolderPath"] = Dir + "/GARVIRA/";
        settings["UpdatesCoreFolderPath"] = Dir + "/Core";
        settings["UpdatesCustomFolderPath"] = Dir + "/Custom";
        settings["GARVIDEX_GARVIRA_VersionUpdater_VmsWeb_UpdaterWebSvc_GARVIRAUpdaterSvc"] = "http://127.0.0.1:8094/GARVIRAUpdaterSvc.asmx";
        // RunScript starts cmd.exe from PATH: the stand-in in stubs/bin.
        Environment.SetEnvironmentVariable("PATH", Path.Combine(Database.Root, "stubs", "bin") + ":" + Environment.GetEnvironmentVariable("PATH"));
        // The "versionoffer" entry names the file that Offer rewrites.
        Server = GARVIDEX.GARVIRA.Stubs.Server.Program.Start(8094, new Dictionary<string, string> { { "versionoffer", Dir + "/offer.xml" } })
            .OfType<UpdaterService>().Single();
    }

    /// <summary>Database rows and folders of the sample with update <paramref name="updateId"/>, the server offering <paramref name="offeredId"/>.</summary>
    private static (Notifier, MainProcessor) Start(int updateId, int offeredId, string script = null)
    {
        // The Replace swaps the literal ('LastVersionUpdateID', '7') for the requested ID. If the
        // sample does not contain that exact text, the rows load unchanged.
        Database.Reset(File.ReadAllText(Path.Combine(Database.Root, "db", "samples", "versionupdater.sql"))
            .Replace("('LastVersionUpdateID', '7')", "('LastVersionUpdateID', '" + updateId + "')"));
        // Runs after the database reset and before the handler is created.
        new DataManagerProxy().ReloadDb();
        if (Directory.Exists(Dir)) Directory.Delete(Dir, true);
        string sample = Path.Combine(Database.Root, "db", "samples", "update");
        foreach (string file in Directory.GetFiles(sample, "*", SearchOption.AllDirectories))
        {
            // The target keeps the file's path relative to the sample; for example,
            // sample/Updates/Media/welcome.txt becomes Dir/Updates/Media/welcome.txt.
            string target = Dir + file.Substring(sample.Length);
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            File.Copy(file, target);
        }
        // A given script replaces the update's SQL, which lets a test force an SQL error or large
        // output.
        if (script != null) File.WriteAllText(Dir + "/Updates/Scripts/update.sql", script);
        // When offeredId differs from updateId, as in Start(8, 0), the server refuses the report
        // for the applied update.
        Offer(offeredId);
        var handler = new Notifier();
        handler.InitializeHandler();
        return (handler, new MainProcessor(handler));
    }

    private static void Offer(int updateId)
    {
        // The offer carries only the update ID.
        File.WriteAllText(Dir + "/offer.xml", "<VersionUpdate><VersionUpdateID>" + updateId + "</VersionUpdateID></VersionUpdate>");
    }

    private static string CurrentVersions()
    {
        // Sorting by key puts the core version first, for example "1.1.0 1.0.3".
        return Database.Run("SELECT `_value` FROM machinesettings WHERE `_key` IN ('CurrentCoreVersion', 'CurrentCustomVersion') ORDER BY `_key`").Replace("\n", " ");
    }

    [Fact]
    public void ExtractedUpdateIsAppliedAndReportedCompleted()
    {
        var (handler, processor) = Start(7, 7);

        processor.Process();

        Assert.False(processor.IsProcessFailed);
        Assert.False(handler.IsWaitingForReportingUpdateCompleted);
        Assert.Contains(Server.UpdatesCompleted, c => c.GARVIRAMachineUpdateID == 7);
        Assert.Equal("110", Database.Run("SELECT Version FROM versioninfo"));
        Assert.Equal("1.1.0 1.0.3", CurrentVersions());
        Assert.Equal("Welcome screen text, version 1.1.0\n", File.ReadAllText(Dir + "/GARVIRA/Media/welcome.txt"));
        Assert.True(File.Exists(Dir + "/GARVIRA/device-script.log"));
        // The PiScripts folder from the update must not end up in the installed folder.
        Assert.False(Directory.Exists(Dir + "/GARVIRA/PiScripts"));
        Assert.Empty(Directory.GetFileSystemEntries(Dir + "/Updates"));
        Assert.Empty(Directory.GetFiles(Dir + "/Core/Extracted").Concat(Directory.GetFiles(Dir + "/Custom/Extracted")));
    }

    [Fact]
    public void FailingScriptIsReportedAndTheUpdateLeftInPlace()
    {
        // The script names a table that does not exist, so it fails. The report must carry the
        // table name, the versions stay at 1.0.0, and the update files stay in Updates.
        var (handler, processor) = Start(9, 9, "UPDATE nosuchtable SET x = 1;");

        processor.Process();

        Assert.True(processor.IsProcessFailed);
        Assert.False(handler.IsWaitingForReportingUpdateFailed);
        Assert.Contains(Server.UpdatesFailed, f => f.GARVIRAMachineUpdateID == 9 && f.Messages.Contains("nosuchtable"));
        Assert.Equal("1.0.0 1.0.0", CurrentVersions());
        Assert.True(File.Exists(Dir + "/Updates/Media/welcome.txt"));
    }

    [Fact]
    public void CompletedReportTheServerDidNotTakeIsSentAgain()
    {
        // Update 8 is applied, but the server offers 0, so the completion report is refused and
        // the handler keeps waiting to send it.
        var (handler, processor) = Start(8, 0);

        processor.Process();

        Assert.True(handler.IsWaitingForReportingUpdateCompleted);
        Assert.Equal("1.1.0 1.0.3", CurrentVersions());

        // Offering 8 lets the next Process resend the waiting report.
        Offer(8);
        processor.Process();

        Assert.False(handler.IsWaitingForReportingUpdateCompleted);
        Assert.Contains(Server.UpdatesCompleted, c => c.GARVIRAMachineUpdateID == 8);
    }

    [Fact]
    public void ScriptsThatPrintMuchRunToTheEndWithOrWithoutExitEvents()
    {
        var settings = GARVIDEX.GARVIRA.VersionUpdater.VmsWeb.Properties.Settings.Default;
        try
        {
            // The same large-output update runs once with EnableRaisingEvents set to true and once
            // with it set to false.
            foreach (bool events in new[] { true, false })
            {
                settings["EnableRaisingEvents"] = events;
                // The SQL prints a 200000-character value.
                var (handler, processor) = Start(7, 7, "SELECT REPEAT('x', 200000);");
                // More output than a pipe holds; the name gives the script 20 s.
                File.WriteAllText(Dir + "/Updates/PiScripts/much_output_20000.sh", "seq 1 200000\necho ran >> ../much-output.log\n");

                // The 60 s limit turns a run that blocks on full output pipes into a failed
                // assertion.
                Assert.True(Task.Run(() => processor.Process()).Wait(TimeSpan.FromSeconds(60)));

                Assert.False(processor.IsProcessFailed);
                // The script's last line writes this log, so its presence shows that the script
                // ran to the end.
                Assert.True(File.Exists(Dir + "/GARVIRA/much-output.log"));
            }
        }
        finally
        {
            // Sets the flag back to true for the tests that run afterwards.
            settings["EnableRaisingEvents"] = true;
        }
    }
}
