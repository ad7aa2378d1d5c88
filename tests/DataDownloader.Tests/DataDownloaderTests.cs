/*
 * Each test runs one downloader cycle against a local server on port 8092. The server serves sync
 * requests from two XML files and sample images. Each test resets the database for one machine
 * serial number, runs the cycle, and then checks the applied rows and the downloaded image bytes.
 * Finally it asks the server which request ids are still pending: confirmed requests drop out, and
 * refused or failed ones stay.
 */
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using GARVIDEX.GARVIRA.Data.Manager;
using GARVIDEX.GARVIRA.DataDownloader;
using GARVIDEX.GARVIRA.DataDownloader.VmsWeb;
using GARVIDEX.GARVIRA.DataDownloader.VmsWeb.SyncWebSvc;
using Xunit;

public class DataDownloaderTests
{
    private static readonly string Samples = Path.Combine(Database.Root, "db", "samples");
    private static readonly string Images = Path.Combine(Path.GetTempPath(), "garvira-downloader-images");

    /// <summary>
    /// The client's settings are set before the server starts, so the first request already goes to
    /// port 8092. The "sync" entry passes both request files as one comma-joined string.
    /// </summary>
    static DataDownloaderTests()
    {
        // Mono's settings provider does not read a test assembly's config file: the stand-in's
        // address is set here instead.
        var settings = GARVIDEX.GARVIRA.DataDownloader.VmsWeb.Properties.Settings.Default;
        settings["ImageBaseUrl"] = "http://127.0.0.1:8092/Images/";
        settings["GARVIDEX_GARVIRA_DataDownloader_VmsWeb_SyncWebSvc_DownloaderSvc"] = "http://127.0.0.1:8092/DownloaderSvc.asmx";
        GARVIDEX.GARVIRA.Stubs.Server.Program.Start(8092, new Dictionary<string, string>
        {
            { "sync", Path.Combine(Samples, "sync-requests.xml") + "," +
                      Path.Combine(Database.Root, "tests", "DataDownloader.Tests", "sync-branches.xml") },
            { "images", Path.Combine(Samples, "images") }
        });
    }

    /// <summary>One cycle of the program for the machine: handler initialized, then MainProcessor.Process.</summary>
    private static void Download(string serialNumber)
    {
        // The serial number chooses which requests the server returns to this machine. ImagePath
        // points downloads at a temp folder.
        Database.Reset("INSERT INTO machinesettings (_key, _value) VALUES ('MachineSerialNumber', '" + serialNumber +
                       "'), ('ImagePath', '" + Images + "');");
        new DataManagerProxy().ReloadDb();
        // The image folder is deleted and recreated with its Categories\Temp and Products\Temp
        // subfolders, so each test starts with no image files.
        if (Directory.Exists(Images))
            Directory.Delete(Images, true);
        Directory.CreateDirectory(Path.Combine(Images, "Categories", "Temp"));
        Directory.CreateDirectory(Path.Combine(Images, "Products", "Temp"));

        var handler = new Downloader();
        // InitializeHandler runs before Process, as in the program's own cycle.
        handler.InitializeHandler();
        new MainProcessor(handler).Process();
    }

    private static IEnumerable<int> Pending(string serialNumber)
    {
        // ToList runs the query while the client is still open; a deferred query would only run
        // after the using block had disposed it. Rows from every returned table are flattened into
        // their SyncReqID values.
        using (var svc = new DownloaderSvc())
            return svc.GetSynchronizationRequestsByMachineSerialNumber(serialNumber).Tables.Cast<DataTable>()
                .SelectMany(t => t.Rows.Cast<DataRow>()).Select(r => (int)r["SyncReqID"]).ToList();
    }

    [Fact]
    public void PendingRequestsAreAppliedAndConfirmedAndTheMalformedOneStays()
    {
        Download("VM1001");

        // Each subquery must return exactly one row. The tab-joined result shows that every kind
        // of record was applied in this one cycle.
        Assert.Equal("Calories\tSnacks\tlow\tPretzels\t120\t1 112 20\tSAVE10\ttech", Database.Run(
            @"SELECT (SELECT attributeName FROM attribute), (SELECT categoryName FROM productcategory),
                     (SELECT value FROM categoryattribute), (SELECT productName FROM product),
                     (SELECT value FROM productattribute), (SELECT CONCAT_WS(' ', machineID, coilNumber, productID) FROM coil),
                     (SELECT CouponCode FROM coupon), (SELECT userName FROM user)"));
        Assert.Equal(File.ReadAllBytes(Path.Combine(Samples, "images", "categories", "10.png")),
                     File.ReadAllBytes(Path.Combine(Images, "Categories", "10.png")));
        Assert.Equal(File.ReadAllBytes(Path.Combine(Samples, "images", "products", "20.png")),
                     File.ReadAllBytes(Path.Combine(Images, "Products", "20.png")));
        // Every other request was confirmed; only the malformed request 105 is still listed.
        Assert.Equal(new[] { 105 }, Pending("VM1001"));
    }

    [Fact]
    public void ImageNameOutsideItsFolderIsRefusedAndLeftPending()
    {
        Download("VM2001");

        // GetFiles lists files only, so the empty subfolders created beforehand do not count.
        Assert.Empty(Directory.GetFiles(Images, "*", SearchOption.AllDirectories));
        Assert.Equal(new[] { 201 }, Pending("VM2001"));
    }

    [Fact]
    public void RequestThatFailsToApplyIsLeftPending()
    {
        Download("VM2002");

        // The user table holds only this one row, and request 202 stays pending because its apply
        // failed.
        Assert.Equal("3\ttech", Database.Run("SELECT userMachineID, userName FROM user"));
        Assert.Equal(new[] { 202 }, Pending("VM2002"));
    }

    [Fact]
    public void TableOfUnknownTypeIsLeftPending()
    {
        Download("VM2003");

        // Only attribute 7 is in the table; the table of unknown type leaves its request, 204,
        // pending.
        Assert.Equal("7\tSize", Database.Run("SELECT attributeID, attributeName FROM attribute"));
        Assert.Equal(new[] { 204 }, Pending("VM2003"));
    }
}
