using System.Linq;
using GARVIDEX.GARVIRA.Data;
using GARVIDEX.GARVIRA.Data.Manager;
using Xunit;

public class DataManagerTests
{
    [Fact]
    public void MachineSettingsAreReadInsertedAndChanged()
    {
        Database.Reset("INSERT INTO machinesettings VALUES ('MachineSerialNumber', 'VM 1');");
        var proxy = new CardManagerProxy();
        proxy.ReloadDb();

        proxy.InsertMachineSettingKey("CCMerchantID", "m1");
        proxy.SetMachineSetting("MachineSerialNumber", "VM 2");
        proxy.InsertCustomMachineSettingKey("CustomVersion", "1.0");
        proxy.SetCustomMachineSetting("CustomVersion", "1.1");

        Assert.Equal("CCMerchantID\tm1\nMachineSerialNumber\tVM 2",
            Database.Run("SELECT _key, _value FROM machinesettings ORDER BY _key"));
        Assert.Equal("CustomVersion\t1.1", Database.Run("SELECT _key, _value FROM custommachinesettings"));
        proxy.ReloadDb();
        Assert.Equal("VM 2", proxy.GetMachineSettings().Single(s => s.Key == "MachineSerialNumber").Value);
        Assert.Equal("1.1", proxy.GetCustomMachineSettings().Single().Value);
    }

    [Fact]
    public void SettleRequestIsListedUntilItsSettleTransactionExists()
    {
        Database.Reset(@"INSERT INTO cardsettlerequest (AuthTransactionID, CardTransID, RequestTime, TransactionAmount, Tries)
            VALUES ('A1', 7, NOW(), 12.50, 0), ('A2', 8, NOW(), 3.00, 0);");
        var proxy = new CardManagerProxy();
        proxy.ReloadDb();

        var requests = proxy.GetSettleRequests();
        Assert.Equal(new[] { "A1", "A2" }, requests.Select(r => r.AuthTransactionID));

        proxy.AddCardSettleTransaction(requests[0].CardSettleReqID, true, "S1");

        Assert.Equal(new[] { "A2" }, proxy.GetSettleRequests().Select(r => r.AuthTransactionID));
        // The new row got its key from the database, and that key was queued for upload.
        string settleTransId = Database.Run("SELECT CardSettleTransID FROM cardsettletransaction WHERE SettleTransactionID = 'S1'");
        var pending = new SyncManagerProxy().GetRequestedSettleTransactions().Single();
        Assert.Equal(settleTransId, pending.CardSettleTransId.ToString());
        Assert.Equal(12.50m, pending.TransactionAmount);
        Assert.Equal(7, pending.CardTransId);
        Assert.True(pending.IsApproved);
    }

    [Fact]
    public void PendingSyncRequestIsListedUntilMarkedComplete()
    {
        Database.Reset("INSERT INTO eventtype VALUES (1, 'Door');");
        var cards = new CardManagerProxy();
        cards.ReloadDb();
        cards.AddEvent((DataModelDataContext.VMSEventType)1, "door opened");
        var sync = new SyncManagerProxy();

        var ev = sync.GetRequestedEvents().Single();
        Assert.Equal("door opened", ev.ExceptionMessage);

        sync.MarkSyncComplete(ev.EventID, TransactionType.Event);

        Assert.Empty(sync.GetRequestedEvents());
        Assert.Equal("0", Database.Run("SELECT COUNT(*) FROM viewsynctodo"));
    }

    [Fact]
    public void PlanogramChangeIsListedAsItsSyncRequest()
    {
        Database.Reset("SELECT ChangePlanogram('A1', 8, 3, '11', 1, 0);");
        var sync = new SyncManagerProxy();
        sync.ReloadDb();

        var request = sync.GetRequestedPlanogramChanges().Single();
        Assert.Equal(Database.Run("SELECT coilID FROM coil"), request.RecordID.ToString());

        sync.MarkSyncRequestComplete(request);

        Assert.Empty(sync.GetRequestedPlanogramChanges());
    }

    [Fact]
    public void ProductIsInsertedThenUpdatedByItsId()
    {
        Database.Reset("INSERT INTO dropshiptype VALUES ('By post', 'Post', 2);");
        var data = new DataManagerProxy();
        data.ReloadDb();

        Assert.True(data.UpdateProduct(new Product { ProductID = 5, ProductName = "Gum", Moniker = "gum", Price = 1.25m, DropShipID = 2 }));
        data.ReloadDb();
        Assert.True(data.UpdateProduct(new Product { ProductID = 5, ProductName = "Mint gum", Moniker = "gum", Price = 1.50m, DropShipID = 2 }));

        Assert.Equal("5\tMint gum\t1.50\t2", Database.Run("SELECT productID, productName, price, dropShipID FROM product"));
    }
}
