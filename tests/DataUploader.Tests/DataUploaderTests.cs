/*
 * Runs the uploader pass against a central server on port 8093, which starts once for the whole
 * class. Each test seeds the sample SQL under its own machine serial number, so records the server
 * already holds from other tests stay apart. Pass captures the console output. The tests then
 * check the printed counts, the records the server holds per type and machine, and what is left in
 * viewsynctodo.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GARVIDEX.GARVIRA.Data.Manager;
using GARVIDEX.GARVIRA.DataUploader;
using GARVIDEX.GARVIRA.DataUploader.VmsWeb;
using GARVIDEX.GARVIRA.Stubs.Server;
using Xunit;

public class DataUploaderTests
{
    // The stand-in central server on port 8093, started once; each test uploads as its own machine.
    private static readonly UploaderService Server = GARVIDEX.GARVIRA.Stubs.Server.Program
        .Start(8093, new Dictionary<string, string>()).OfType<UploaderService>().Single();

    private static readonly string Samples = Path.Combine(Database.Root, "db", "samples");

    static DataUploaderTests()
    {
        // Mono reads no application settings in the tests' AppDomain: the client is pointed here.
        GARVIDEX.GARVIRA.DataUploader.VmsWeb.Properties.Settings.Default["GARVIDEX_GARVIRA_DataUploader_VmsWeb_UploaderWebSvc_UploaderSvc"]
            = "http://127.0.0.1:8093/UploaderSvc.asmx";
    }

    /// <summary>The README's sample rows, as the machine with the given serial number.</summary>
    private static string Sample(string machineSerialNo)
    {
        // Every 'VM 1' literal in the sample SQL is replaced with the given serial number.
        // ImagePath is pointed at the sample folder that the transaction image 1_front.png is read
        // from.
        return File.ReadAllText(Path.Combine(Samples, "uploader.sql")).Replace("'VM 1'", "'" + machineSerialNo + "'")
            + "UPDATE machinesettings SET _value = '" + Path.Combine(Samples, "uploader") + "' WHERE _key = 'ImagePath';";
    }

    /// <summary>One pass as ServiceController runs it; returns what the handler printed.</summary>
    private static string Pass()
    {
        // The handler reads the freshly reset database: reload first, then InitializeHandler, then
        // one MainProcessor pass.
        new SyncManagerProxy().ReloadDb();
        var handler = new Uploader();
        handler.InitializeHandler();
        TextWriter stdout = Console.Out;
        var printed = new StringWriter();
        // Console output is redirected to capture the handler's counts. The finally block restores
        // it even if Process throws, so later output is not lost.
        Console.SetOut(printed);
        try
        {
            new MainProcessor(handler).Process();
        }
        finally
        {
            Console.SetOut(stdout);
        }
        return printed.ToString();
    }

    [Fact]
    public void EveryPendingRecordIsUploadedOnce()
    {
        Database.Reset(Sample("VM 1"));

        // Six pending records are uploaded in the first pass.
        Assert.Contains("Total [6] record(s) uploaded", Pass());

        var card = (UploaderService.CardTransactionData)Server.Held("CardTransaction", "VM 1")[1];
        Assert.Equal("AUTH1001", card.AuthTransactionID);
        var sale = (UploaderService.SalesTransactionData)Server.Held("SalesTransaction", "VM 1")[1];
        // Comparing object arrays checks all five sale fields in one assertion.
        Assert.Equal(new object[] { 7.00m, 1, "patlee", "bag:0.10", new DateTime(2026, 1, 5, 10, 0, 5) },
            new object[] { sale.TransAmount, sale.MachineCardTransID, sale.ShopperName, sale.Surcharges, sale.TransTime });
        // The second detail line has no machine column, so it prints as an empty string after the
        // price.
        Assert.Equal(new[] { "Gum 1.50 11", "Mug 3.00 " }, sale.TransDetail.Select(d => d.ProductName + " " + d.Price + " " + d.MachineColumn));
        Assert.Equal("1 Pat Lee Springfield 2.50000", sale.ShipOrder.MachineShipOrderNo + " " + sale.ShipOrder.Name + " " + sale.ShipOrder.City + " " + sale.ShipOrder.ShipAmount);
        Assert.Equal("1_front.png", sale.TransFiles.Single().FileName);
        Assert.Equal(File.ReadAllBytes(Path.Combine(Samples, "uploader", "Transactions", "1_front.png")), sale.TransFiles.Single().FileBytes);
        var settle = (UploaderService.CardSettleTransData)Server.Held("CardSettleTransaction", "VM 1")[1];
        Assert.Equal("SETTLE2001 7.00 1", settle.SettleTransactionID + " " + settle.TransactionAmount + " " + settle.MachineCardTransID);
        Assert.Equal("Door opened", ((UploaderService.EventData)Server.Held("Event", "VM 1").Values.Single()).ExceptionMessage);
        var coil = (UploaderService.PlanogramData)Server.Held("PlanogramChange", "VM 1")[1];
        Assert.Equal("11 A1 10 5", coil.MachineColumn + " " + coil.MachineSelection + " " + coil.MaxQty + " " + coil.ProductID);
        var qty = (UploaderService.StockUpdateData)Server.Held("CoilQty", "VM 1")[1];
        Assert.Equal("11 8 8 2", qty.MachineColumn + " " + qty.Qty + " " + qty.FinalQuantity + " " + qty.ReasonCode);
        Assert.Equal("0", Database.Run("SELECT COUNT(*) FROM viewsynctodo"));

        // Nothing is left queued, so a second pass uploads nothing.
        Assert.Contains("Total [0] record(s) uploaded", Pass());
    }

    [Fact]
    public void RecordTheServerHoldsIsMarkedCompleteWithoutBeingCounted()
    {
        Database.Reset(Sample("VM 2"));
        Pass();
        // This re-queues card transaction 1 (record type 2), which the server already received in
        // the first pass.
        Database.Run("INSERT INTO syncrequest (RecordID, RecordTypeID, RequestTime) VALUES (1, 2, NOW());");

        string printed = Pass();

        // The server already holds the record, so it counts as 0 of 1 uploaded, yet the queue is
        // emptied.
        Assert.Contains("[0] out of [1] CardTransaction record(s) uploaded", printed);
        Assert.Equal("0", Database.Run("SELECT COUNT(*) FROM viewsynctodo"));
    }

    [Fact]
    public void RefusedRecordStaysPending()
    {
        // The sale's card transaction is not pending, so the server never received it.
        Database.Reset(Sample("VM 3") + "DELETE FROM syncrequest WHERE RecordTypeID IN (2, 3);");

        // The sale is refused because the server has no card transaction for it.
        string printed = Pass();

        Assert.Contains("[0] out of [1] SalesTransaction record(s) uploaded", printed);
        Assert.Empty(Server.Held("SalesTransaction", "VM 3"));
        // Only the refused sale (type 1) stays queued; the other records were uploaded.
        Assert.Equal("1", Database.Run("SELECT RecordTypeID FROM viewsynctodo"));
    }

    [Fact]
    public void LocalNumbersFollowTheServersHighest()
    {
        // The server receives card transaction 5 and sale 5; then the machine's database is
        // restored to an older state whose highest numbers are 1.
        Database.Reset(Sample("VM 4") + @"
            INSERT INTO cardtransaction (CardTransID, AuthTransactionID, AuthTransAmount, CardNumber, IsApproved, TenderTypeID, TransTime)
                VALUES (5, 'AUTH1005', 1.00, 'XXXXXXXXXXXX1111', 1, 2, NOW());
            INSERT INTO salestransaction (TransID, CardTransID, ShopperID, TenderTypeID, TransAmount, TransTime) VALUES (5, 5, 1, 2, 1.00, NOW());
            INSERT INTO syncrequest (RecordID, RecordTypeID, RequestTime) VALUES (5, 2, NOW()), (5, 1, NOW());");
        // The first pass sends card transaction 5 and sale 5. The reset then brings the machine
        // back to the sample, whose highest numbers are 1, with nothing queued.
        Pass();
        Database.Reset(Sample("VM 4") + "DELETE FROM syncrequest;");

        Pass();

        // Rows inserted without ids get 6 after the second pass, one past the server's highest;
        // without that pass they would get 2.
        Assert.Equal("6\t6", Database.Run(@"
            INSERT INTO cardtransaction (AuthTransactionID, AuthTransAmount, CardNumber, IsApproved, TenderTypeID, TransTime)
                VALUES ('AUTH1006', 1.00, 'XXXXXXXXXXXX1111', 1, 2, NOW());
            INSERT INTO salestransaction (TenderTypeID, TransAmount, TransTime) VALUES (2, 1.00, NOW());
            SELECT MAX(CardTransID), (SELECT MAX(TransID) FROM salestransaction) FROM cardtransaction;"));
    }
}
