/*
 * Calls the data proxies directly against MariaDB and checks the results with SQL. The tests cover
 * machine and custom settings, settle requests and their transactions, the upload queue and its
 * completion, product insert and update, and list replacement that fails on a duplicate key. Each
 * database test starts from Database.Reset with its own seed rows. The last test uses no database
 * and checks change notification on entity associations.
 */
using System.Collections.Generic;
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
        // ReloadDb runs after the reset, before the proxy reads or writes anything.
        proxy.ReloadDb();

        proxy.InsertMachineSettingKey("CCMerchantID", "m1");
        proxy.SetMachineSetting("MachineSerialNumber", "VM 2");
        proxy.InsertCustomMachineSettingKey("CustomVersion", "1.0");
        proxy.SetCustomMachineSetting("CustomVersion", "1.1");

        // Plain and custom settings land in separate tables: machinesettings and
        // custommachinesettings.
        Assert.Equal("CCMerchantID\tm1\nMachineSerialNumber\tVM 2",
            Database.Run("SELECT _key, _value FROM machinesettings ORDER BY _key"));
        Assert.Equal("CustomVersion\t1.1", Database.Run("SELECT _key, _value FROM custommachinesettings"));
        // Reading back after a reload shows that the values come from the database and were not
        // only held in the proxy.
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

        // Here requests[0] is A1. Once a settle transaction exists for it, it drops out of the
        // request list.
        proxy.AddCardSettleTransaction(requests[0].CardSettleReqID, true, "S1");

        Assert.Equal(new[] { "A2" }, proxy.GetSettleRequests().Select(r => r.AuthTransactionID));
        // The new row got its key from the database, and that key was queued for upload.
        string settleTransId = Database.Run("SELECT CardSettleTransID FROM cardsettletransaction WHERE SettleTransactionID = 'S1'");
        var pending = new SyncManagerProxy().GetRequestedSettleTransactions().Single();
        Assert.Equal(settleTransId, pending.CardSettleTransId.ToString());
        // The queued settle transaction takes its amount (12.50) and its CardTransID (7) from the
        // A1 request it settles.
        Assert.Equal(12.50m, pending.TransactionAmount);
        Assert.Equal(7, pending.CardTransId);
        Assert.True(pending.IsApproved);
    }

    [Fact]
    public void PendingSyncRequestIsListedUntilMarkedComplete()
    {
        // Event type 1 is seeded first, because AddEvent is given type 1 cast to the enum.
        Database.Reset("INSERT INTO eventtype VALUES (1, 'Door');");
        var cards = new CardManagerProxy();
        cards.ReloadDb();
        cards.AddEvent((DataModelDataContext.VMSEventType)1, "door opened");
        var sync = new SyncManagerProxy();

        var ev = sync.GetRequestedEvents().Single();
        Assert.Equal("door opened", ev.ExceptionMessage);

        // Marking the event complete empties the whole upload queue, as the viewsynctodo count of
        // 0 shows.
        sync.MarkSyncComplete(ev.EventID, TransactionType.Event);

        Assert.Empty(sync.GetRequestedEvents());
        Assert.Equal("0", Database.Run("SELECT COUNT(*) FROM viewsynctodo"));
    }

    [Fact]
    public void PlanogramChangeIsListedAsItsSyncRequest()
    {
        // The database function is called through SELECT and creates the coil. Its coilID becomes
        // the RecordID of the planogram sync request.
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
        // Drop-ship type 2 is seeded so the product's DropShipID refers to an existing row.
        Database.Reset("INSERT INTO dropshiptype VALUES ('By post', 'Post', 2);");
        var data = new DataManagerProxy();
        data.ReloadDb();

        // The first call inserts product 5. After a reload the second call, with the same
        // ProductID, changes that row in place, leaving exactly one product row.
        Assert.True(data.UpdateProduct(new Product { ProductID = 5, ProductName = "Gum", Moniker = "gum", Price = 1.25m, DropShipID = 2 }));
        data.ReloadDb();
        Assert.True(data.UpdateProduct(new Product { ProductID = 5, ProductName = "Mint gum", Moniker = "gum", Price = 1.50m, DropShipID = 2 }));

        Assert.Equal("5\tMint gum\t1.50\t2", Database.Run("SELECT productID, productName, price, dropShipID FROM product"));
    }

    [Fact]
    public void AttributesAndGroupMembersStayWhenTheirReplacementFails()
    {
        // The seed is attribute row 10 ('red') for product 5 and group member 30 for product 5 in
        // group 3. Each replacement below targets these lists.
        Database.Reset(@"INSERT INTO productattribute VALUES (1, 10, 5, 'red');
            INSERT INTO productgroup VALUES (3, 1.00, 30, 5);");
        var data = new DataManagerProxy();
        data.ReloadDb();

        // Two new rows with one key: the insert fails.
        Assert.False(data.UpdateProductAttributes(new List<ProductAttribute>
        {
            new ProductAttribute { ProductAttributeID = 11, AttributeID = 1, ProductID = 5, Value = "blue" },
            new ProductAttribute { ProductAttributeID = 11, AttributeID = 2, ProductID = 5, Value = "big" }
        }, 5));
        // Here too two members share ProductGroupID 31, so the replacement of group 3 fails.
        Assert.False(data.UpdateGroupProducts(new List<ProductGroup>
        {
            new ProductGroup { ProductGroupID = 31, GroupID = 3, ProductID = 6, Price = 2.00m },
            new ProductGroup { ProductGroupID = 31, GroupID = 3, ProductID = 7, Price = 2.00m }
        }, 3));

        // After each failed replacement the old row is still there, so the failure left the list
        // as it was.
        Assert.Equal("10\tred", Database.Run("SELECT productAttributeID, value FROM productattribute"));
        Assert.Equal("30\t5", Database.Run("SELECT productGroupID, productID FROM productgroup"));

        // A valid one-member list for group 3 succeeds and holds member 30 with product 6 instead
        // of product 5.
        Assert.True(data.UpdateGroupProducts(new List<ProductGroup> { new ProductGroup { ProductGroupID = 30, GroupID = 3, ProductID = 6, Price = 2.00m } }, 3));
        Assert.Equal("30\t6", Database.Run("SELECT productGroupID, productID FROM productgroup"));
    }

    [Fact]
    public void ForeignKeyAssociationsAnnounceTheirChange()
    {
        var changed = new List<string>();
        var categoryAttribute = new CategoryAttribute();
        var coupon = new Coupon();
        categoryAttribute.PropertyChanging += (s, e) => changed.Add("changing");
        categoryAttribute.PropertyChanged += (s, e) => changed.Add(e.PropertyName);
        coupon.PropertyChanging += (s, e) => changed.Add("changing");
        coupon.PropertyChanged += (s, e) => changed.Add(e.PropertyName);

        // Each association assignment raises PropertyChanging, then PropertyChanged with the
        // association's name. It also copies the assigned object's key into the foreign key
        // property, as the asserts on AttributeID and CouponTypeID show.
        categoryAttribute.Attribute = new Attribute { AttributeID = 4 };
        categoryAttribute.ProductCategory = new ProductCategory { ProductCategoryID = 2 };
        coupon.CouponType = new CouponType { CouponTypeID = 3 };

        Assert.Equal(new[] { "changing", "Attribute", "changing", "ProductCategory", "changing", "CouponType" }, changed);
        Assert.Equal(4, categoryAttribute.AttributeID);
        Assert.Equal(3, coupon.CouponTypeID);
    }
}
