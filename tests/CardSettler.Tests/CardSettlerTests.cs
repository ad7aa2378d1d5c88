/*
 * Each test runs one settlement pass end to end. It resets the database with merchant settings and
 * the given settle requests, runs MainProcessor with one gateway's settler, and then reads back
 * one tab-separated row per request: tries, approval, settle id and auth id. Gateway outcomes are
 * checked through the ledger files the gateway clients append to, and through the event and
 * viewsynctodo tables. Tests share the database and the ledger files, so Settle clears both before
 * each pass.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using GARVIDEX.GARVIRA.CardSettler;
using GARVIDEX.GARVIRA.Data.Manager;
using Xunit;
using Meritus = GARVIDEX.GARVIRA.CardSettler.Meritus;
using Payflow = GARVIDEX.GARVIRA.CardSettler.Payflow;
using TransFirst = GARVIDEX.GARVIRA.CardSettler.TransFirst;

/// <summary>
/// Each test runs one settlement pass as the programs do (MainProcessor with the program's
/// Settler) against MariaDB and the stand-in gateways (limit 3 tries, 15 minutes between them).
/// </summary>
public class CardSettlerTests
{
    /// <summary>
    /// The server starts once, before the first test, on port 8091. Its merchant entry
    /// "garvira/vm1:secret1" matches the CCMerchantID and CCMerchantKey that Settle inserts, so
    /// passes that use these settings are accepted.
    /// </summary>
    static CardSettlerTests()
    {
        GARVIDEX.GARVIRA.Stubs.Server.Program.Start(8091, new Dictionary<string, string> { { "MeritusMerchants", "garvira/vm1:secret1" } });
        // Under Mono's test host the settings are not read from this project's App.config.
        Meritus.Properties.Settings.Default["GatewayUrl"] = "http://127.0.0.1:8091/wh/WebHost.aspx";
    }

    /// <summary>
    /// Returns the ledger's whole text, or "" when no file exists, so a pass that never reached the
    /// gateway compares equal to an empty string.
    /// </summary>
    private static string Ledger(string name)
    {
        // The file sits in the base directory, the same folder the gateway client resolves its
        // ledger path against.
        string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, name + ".ledger");
        return File.Exists(path) ? File.ReadAllText(path) : "";
    }

    /// <summary>Settles the requests in one pass; returns tries, approved, settle id and request per row.</summary>
    private static string Settle(SettlementHandler settler, string requests, string voidSettlement = "false")
    {
        // Deleting both ledgers gives each test empty gateway state; otherwise a transaction
        // settled in an earlier test would be refused as a second settle. File.Delete does not
        // throw when the file is absent.
        File.Delete(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PayPal.Payments.ledger"));
        File.Delete(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "WSTransFirst.ledger"));
        // CCProcessorMode 'test' puts the client in testing mode (the ledger line reads
        // ModeTesting). The requests string is spliced in as a raw VALUES list with these columns:
        // auth id, card trans id, request time, amount, tries, last try.
        Database.Reset(@"INSERT INTO machinesettings VALUES ('MachineSerialNumber', 'VM 1'), ('CCMerchantID', 'garvira/vm1'),
            ('CCMerchantKey', 'secret1'), ('CCProcessorMode', 'test'), ('VoidSettlement', '" + voidSettlement + @"');
            INSERT INTO cardsettlerequest (AuthTransactionID, CardTransID, RequestTime, TransactionAmount, Tries, LastTry) VALUES "
            + requests + ";");
        new CardManagerProxy().ReloadDb();
        new MainProcessor(settler).Process();
        // The LEFT JOIN keeps requests that have no settle transaction, showing NULLs for them,
        // and ordering by request id keeps rows in insert order. Adding 0 turns IsApproved into 0
        // or 1.
        return Database.Run(@"SELECT r.Tries, t.IsApproved + 0, t.SettleTransactionID, r.AuthTransactionID FROM cardsettlerequest r
            LEFT JOIN cardsettletransaction t USING (CardSettleReqID) ORDER BY r.CardSettleReqID");
    }

    [Fact]
    public void MeritusSettlesATransactionOnceAndDeclinesABadAmount()
    {
        string rows = Settle(new Meritus.Settler(),
            "('M1', 1, NOW(), 12.50, 0, NULL), ('M1', 2, NOW(), 12.50, 0, NULL), ('M2', 3, NOW(), 0.00, 0, NULL)");

        // The first M1 settles as S00000001. The duplicate M1 is declined and records its auth id
        // as the settle id. The zero-amount M2 is declined. Every row keeps 0 tries, because a
        // decline is recorded rather than retried.
        Assert.Equal("0\t1\tS00000001\tM1\n0\t0\tM1\tM1\n0\t0\tM2\tM2", rows);
        // All three recorded settle transactions, approved or not, are queued for upload as record
        // type 3.
        Assert.Equal("3", Database.Run("SELECT COUNT(*) FROM viewsynctodo WHERE RecordTypeID = 3"));
    }

    [Fact]
    public void MeritusSendsTheAmountWithAPointWhateverTheCulture()
    {
        CultureInfo culture = CultureInfo.CurrentCulture;
        // Under de-DE the decimal separator is a comma. The finally block restores the culture so
        // that later tests do not run under it.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            Assert.StartsWith("0\t1\tS", Settle(new Meritus.Settler(), "('M3', 1, NOW(), 12.50, 0, NULL)"));
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
    }

    [Fact]
    public void PayflowCapturesOnceAndKeepsThePnrefOfASecondCapture()
    {
        string rows = Settle(new Payflow.Settler(), "('P1', 1, NOW(), 12.50, 0, NULL), ('P1', 2, NOW(), 12.50, 0, NULL)");

        // The pnref is the fifth tab field of the ledger's only capture line. Both rows carry it,
        // so the second capture is approved with the first one's pnref.
        string pnref = Ledger("PayPal.Payments").Split('\t')[4];
        Assert.Equal("0\t1\t" + pnref + "\tP1\n0\t1\t" + pnref + "\tP1", rows);
        Assert.Equal("2", Database.Run("SELECT COUNT(*) FROM viewsynctodo WHERE RecordTypeID = 3"));
    }

    [Fact]
    public void TransFirstSettlesATransactionOnce()
    {
        string rows = Settle(new TransFirst.Settler(), "('T1', 1, NOW(), 12.50, 0, NULL), ('T1', 2, NOW(), 12.50, 0, NULL)");

        Assert.Equal("0\t1\tT1\tT1\n0\t0\tT1\tT1", rows);
        // 12.50 is sent as 1250 cents. The single ledger line shows that the second T1 never
        // reached the ledger, and its row records approval 0.
        Assert.Equal("ModeTesting\tgarvira/vm1\tSETTLE\tT1\t1250\n", Ledger("WSTransFirst"));
    }

    [Fact]
    public void AnErrorIsRetriedWithoutLimitButOnlyAfterTheWait()
    {
        // The empty transaction id makes the gateway client throw: an Error.
        string rows = Settle(new TransFirst.Settler(),
            "('', 1, NOW(), 5.00, 7, NOW() - INTERVAL 16 MINUTE), ('T2', 2, NOW(), 2.00, 1, NOW() - INTERVAL 14 MINUTE)");

        // Row 1: its last try was 16 minutes ago, past the 15-minute wait, so it is tried; the
        // client throws, and tries goes from 7 to 8 with no transaction, past the limit of 3. Row
        // 2: its last try was 14 minutes ago, so it is skipped and stays at 1.
        Assert.Equal("8\tNULL\tNULL\t\n1\tNULL\tNULL\tT2", rows);
        Assert.Equal("", Ledger("WSTransFirst"));
        // An error raises no event, even beyond the try limit.
        Assert.Equal("0", Database.Run("SELECT COUNT(*) FROM event"));
    }

    [Fact]
    public void TheProcessorFailureThatReachesTheLimitRaisesTheEvent()
    {
        string rows = Settle(new Payflow.Settler(),
            "('P3', 1, NOW(), 0.00, 1, NULL), ('P4', 2, NOW(), 0.00, 2, NULL)");

        // A zero amount is a processor failure. P3 goes from 1 to 2 tries with nothing recorded.
        // P4 reaches the limit of 3, so a declined transaction with an empty settle id is recorded
        // and event 4009 is raised.
        Assert.Equal("2\tNULL\tNULL\tP3\n3\t0\t\tP4", rows);
        Assert.Equal("4009\tPerm Fail", Database.Run("SELECT EventTypeID, ExceptionMessage FROM event"));
        // Both the failed settle transaction (type 3) and the event (type 4) are queued for
        // upload.
        Assert.Equal("3\n4", Database.Run("SELECT RecordTypeID FROM viewsynctodo ORDER BY RecordTypeID"));
    }

    [Fact]
    public void VoidSettlementVoidsTheCaptureRightAfterIt()
    {
        string rows = Settle(new Payflow.Settler(), "('P5', 1, NOW(), 4.00, 0, NULL)", "true");

        string[] ledger = Ledger("PayPal.Payments").Split('\n');
        Assert.Equal("0\t1\t" + ledger[0].Split('\t')[4] + "\tP5", rows);
        // Fields 2 and 3 of the second ledger line must be VOID and the pnref of the capture on
        // the first line.
        Assert.Equal("VOID\t" + ledger[0].Split('\t')[4], string.Join("\t", ledger[1].Split('\t'), 2, 2));
    }
}
