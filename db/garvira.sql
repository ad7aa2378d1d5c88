-- Schema of database `garvira` (MariaDB 10.11), loaded by db/start into an empty database:
--   mysql -uroot garvira < db/garvira.sql
-- One table per mapped entity class of GARVIDEX.GARVIRA.Data (column names, DbType,
-- NOT NULL from CanBeNull=false, PRIMARY KEY from IsPrimaryKey, AUTO_INCREMENT from
-- IsDbGenerated), the view viewsynctodo, the routines DataModelDataContext calls and the
-- fixed rows of recordtype and eventtype. No foreign keys on purpose (the downloader inserts
-- rows in its own order). The other garvira.view* classes are read by no job and have no view.

SET NAMES utf8mb4;

-- Attribute (Attribute.Designer.cs)
CREATE TABLE `attribute` (
  `attributeID` int NOT NULL AUTO_INCREMENT,
  `attributeName` varchar(100) NOT NULL,
  PRIMARY KEY (`attributeID`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- CardSettleRequest (CardTransactions.designer.cs)
CREATE TABLE `cardsettlerequest` (
  `AuthTransactionID` varchar(200) NOT NULL,
  `CardSettleReqID` int NOT NULL AUTO_INCREMENT,
  `CardTransID` int NOT NULL,
  `LastTry` datetime,
  `RequestTime` datetime NOT NULL,
  `TransactionAmount` decimal(10,2) NOT NULL,
  `Tries` int NOT NULL,
  PRIMARY KEY (`CardSettleReqID`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- CardSettleTransaction (CardTransactions.designer.cs)
CREATE TABLE `cardsettletransaction` (
  `CardSettleReqID` int NOT NULL,
  `CardSettleTime` datetime NOT NULL,
  `CardSettleTransID` int NOT NULL AUTO_INCREMENT,
  `IsApproved` bit(1) NOT NULL,
  `SettleTransactionID` varchar(200) NOT NULL,
  PRIMARY KEY (`CardSettleTransID`, `CardSettleReqID`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- CardTransaction (CardTransactions.designer.cs)
CREATE TABLE `cardtransaction` (
  `AuthTransactionID` varchar(200) NOT NULL,
  `AuthTransAmount` decimal(10,2) NOT NULL,
  `CardNumber` varchar(30) NOT NULL,
  `CardTransID` int NOT NULL AUTO_INCREMENT,
  `IsApproved` bit(1) NOT NULL,
  `TenderTypeID` int NOT NULL,
  `TransTime` datetime NOT NULL,
  PRIMARY KEY (`CardTransID`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- CategoryAttribute (CategoryAttribute.cs)
CREATE TABLE `categoryattribute` (
  `attributeID` int NOT NULL,
  `categoryAttributeID` int NOT NULL AUTO_INCREMENT,
  `categoryID` int NOT NULL,
  `value` varchar(254) NOT NULL,
  PRIMARY KEY (`categoryAttributeID`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Coil (Coil.cs)
CREATE TABLE `coil` (
  `capacity` int NOT NULL,
  `coilID` int NOT NULL AUTO_INCREMENT,
  `coilNumber` varchar(3) NOT NULL,
  `machineID` int NOT NULL,
  `productID` int NOT NULL,
  `selection` varchar(5),
  `spoiledAsOf` datetime,
  `userID` int NOT NULL,
  PRIMARY KEY (`coilID`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- CoilQTY (CoilQTY.cs)
CREATE TABLE `coilqty` (
  `coilNumber` varchar(3) NOT NULL,
  `coilQtyID` int NOT NULL AUTO_INCREMENT,
  `finalQuantity` int,
  `productName` varchar(2048) NOT NULL,
  `qty` int NOT NULL,
  `reasonCode` int,
  `userID` int,
  PRIMARY KEY (`coilQtyID`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Coupon (Coupon.cs)
CREATE TABLE `coupon` (
  `CouponCode` varchar(50) NOT NULL,
  `CouponID` int NOT NULL,
  `CouponTypeID` int NOT NULL,
  `Discount` decimal(10,2) NOT NULL,
  `EndDate` datetime,
  `IsPercentage` bit(1) NOT NULL,
  `IsServerValidationRequired` bit(1) NOT NULL,
  `StartDate` datetime NOT NULL,
  PRIMARY KEY (`CouponID`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- CouponType (CouponType.cs)
CREATE TABLE `coupontype` (
  `CouponTypeID` int NOT NULL,
  `Type` varchar(50) NOT NULL,
  PRIMARY KEY (`CouponTypeID`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- CustomMachineSetting (inherits MachineSetting)
CREATE TABLE `custommachinesettings` (
  `_key` varchar(32) NOT NULL,
  `_value` varchar(256) NOT NULL,
  PRIMARY KEY (`_key`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- DropShipType (DropShipType.cs)
CREATE TABLE `dropshiptype` (
  `description` varchar(200) NOT NULL,
  `type` varchar(50) NOT NULL,
  `typeID` int NOT NULL,
  PRIMARY KEY (`typeID`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- EffectiveProduct (EffectiveProduct.cs)
CREATE TABLE `effectiveproduct` (
  `dropShipID` int,
  `isDeleted` tinyint(1) NOT NULL,
  `IsGroup` tinyint(1) NOT NULL,
  `listPrice` decimal(6,2),
  `maxLifetimeDays` int,
  `moniker` varchar(100) NOT NULL,
  `price` decimal(6,2),
  `productCategoryID` int,
  `productDescription` varchar(4096),
  `productID` int NOT NULL AUTO_INCREMENT,
  `productName` varchar(2048),
  `sku` varchar(32),
  PRIMARY KEY (`productID`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Event (Event.cs)
CREATE TABLE `event` (
  `EventDate` datetime NOT NULL,
  `EventID` int NOT NULL AUTO_INCREMENT,
  `EventTypeID` int NOT NULL,
  `ExceptionMessage` varchar(200),
  `UserID` int,
  PRIMARY KEY (`EventID`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- EventType (EventType.cs)
CREATE TABLE `eventtype` (
  `EventTypeID` int NOT NULL,
  `Type` varchar(50) NOT NULL,
  PRIMARY KEY (`EventTypeID`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Inventory (InventoryAndMachineSetting.cs)
CREATE TABLE `inventory` (
  `coilNumber` varchar(3) NOT NULL,
  `inventoryID` int NOT NULL AUTO_INCREMENT,
  `machineID` int,
  `pendingSale` tinyint(6) NOT NULL,
  `serialNumber` varchar(32),
  PRIMARY KEY (`inventoryID`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- MachineSetting (InventoryAndMachineSetting.cs)
CREATE TABLE `machinesettings` (
  `_key` varchar(32) NOT NULL,
  `_value` varchar(256) NOT NULL,
  PRIMARY KEY (`_key`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Product (Product.cs)
CREATE TABLE `product` (
  `dropShipID` int,
  `isDeleted` tinyint(1) NOT NULL,
  `IsDropShip` bit(1) NOT NULL,
  `IsGroup` tinyint(1) NOT NULL,
  `maxLifetimeDays` int,
  `moniker` varchar(100) NOT NULL,
  `price` decimal(6,2),
  `productCategory1ID` int,
  `productCategory2ID` int,
  `productCategory3ID` int,
  `productCategory4ID` int,
  `productCategory5ID` int,
  `productCategoryID` int,
  `productDescription` varchar(4096),
  `productID` int NOT NULL AUTO_INCREMENT,
  `productName` varchar(2048),
  `sku` varchar(32),
  PRIMARY KEY (`productID`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- ProductAttribute (ProductAttribute.cs)
CREATE TABLE `productattribute` (
  `attributeID` int NOT NULL,
  `productAttributeID` int NOT NULL AUTO_INCREMENT,
  `productID` int NOT NULL,
  `value` varchar(100) NOT NULL,
  PRIMARY KEY (`productAttributeID`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- ProductCategory (ProductCategory.cs)
CREATE TABLE `productcategory` (
  `categoryDescription` varchar(1024),
  `categoryName` varchar(128) NOT NULL,
  `parentCategoryID` int,
  `productCategoryID` int NOT NULL,
  PRIMARY KEY (`productCategoryID`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- ProductCategory1 (ProductCategory1.cs)
CREATE TABLE `productcategory1` (
  `ProductCategory1Description` varchar(2048),
  `ProductCategory1ID` int NOT NULL AUTO_INCREMENT,
  `ProductCategory1Name` varchar(64) NOT NULL,
  PRIMARY KEY (`ProductCategory1ID`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- ProductCategory2 (ProductCategory2.cs)
CREATE TABLE `productcategory2` (
  `ProductCategory2Description` varchar(2048),
  `ProductCategory2ID` int NOT NULL AUTO_INCREMENT,
  `ProductCategory2Name` varchar(64) NOT NULL,
  PRIMARY KEY (`ProductCategory2ID`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- ProductCategory3 (ProductCategory3.cs)
CREATE TABLE `productcategory3` (
  `ProductCategory3Description` varchar(2048),
  `ProductCategory3ID` int NOT NULL,
  `ProductCategory3Name` varchar(64),
  PRIMARY KEY (`ProductCategory3ID`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- ProductGroup (ProductGroup.cs)
CREATE TABLE `productgroup` (
  `groupID` int NOT NULL,
  `price` decimal(6,2) NOT NULL,
  `productGroupID` int NOT NULL,
  `productID` int NOT NULL,
  PRIMARY KEY (`productGroupID`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- ProductOverride (ProductOverride.cs)
CREATE TABLE `productoverride` (
  `dropShipID` int,
  `effectiveDate` datetime NOT NULL,
  `endHour` int,
  `overrideMoniker` varchar(100) NOT NULL,
  `price` decimal(19,4),
  `priority` int,
  `productDescription` text,
  `productID` int NOT NULL,
  `productName` text,
  `productOverrideID` int NOT NULL AUTO_INCREMENT,
  `startHour` int,
  `terminationDate` datetime,
  PRIMARY KEY (`productOverrideID`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- ProductOverrideAttribute (ProductOverrideAttribute.cs)
CREATE TABLE `productoverrideattribute` (
  `attributeID` int NOT NULL,
  `productOverrideAttributeID` int NOT NULL AUTO_INCREMENT,
  `productOverrideID` int NOT NULL,
  `value` varchar(254) NOT NULL,
  PRIMARY KEY (`productOverrideAttributeID`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- RecordType (RecordType.cs)
CREATE TABLE `recordtype` (
  `RecordTypeID` int NOT NULL,
  `Type` varchar(15) NOT NULL,
  PRIMARY KEY (`RecordTypeID`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- SalesTransaction (SalesTransaction.designer.cs)
CREATE TABLE `salestransaction` (
  `CardTransID` int,
  `CashDispensed` decimal(10,2),
  `CashReceived` decimal(10,2),
  `CouponID` int,
  `CustomerID` int,
  `DiscountAmount` decimal(10,2),
  `ShopperID` int,
  `Surcharges` text,
  `TenderTypeID` int NOT NULL,
  `TransAmount` decimal(10,2) NOT NULL,
  `TransID` int NOT NULL AUTO_INCREMENT,
  `TransTime` datetime NOT NULL,
  PRIMARY KEY (`TransID`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- SalesTransactionDetail (SalesTransactionDetail.cs)
CREATE TABLE `salestransactiondetail` (
  `IsDropShip` bit(1) NOT NULL,
  `MachineColumn` int,
  `Price` decimal(10,2) NOT NULL,
  `ProductID` int NOT NULL,
  `ProductName` varchar(2048) NOT NULL,
  `Qty` int NOT NULL,
  `ShipOrderID` int,
  `TransDetailID` int NOT NULL AUTO_INCREMENT,
  `TransID` int NOT NULL,
  PRIMARY KEY (`TransDetailID`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- ShipOrder (ShipOrder.cs)
CREATE TABLE `shiporder` (
  `address1` varchar(200) NOT NULL,
  `address2` varchar(200),
  `city` varchar(200),
  `email` varchar(200),
  `isCancelled` tinyint(1) NOT NULL,
  `name` varchar(200) NOT NULL,
  `phone` varchar(30),
  `shipMethod` varchar(255),
  `shipOrderID` int NOT NULL AUTO_INCREMENT,
  `shippingAmount` decimal(19,5),
  `shipToken` varchar(255),
  `state` varchar(2) NOT NULL,
  `zip` varchar(10) NOT NULL,
  PRIMARY KEY (`shipOrderID`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Shopper (Shopper.cs)
CREATE TABLE `shopper` (
  `emailAddress` varchar(255) NOT NULL,
  `firstName` varchar(64) NOT NULL,
  `isDeleted` tinyint(1) NOT NULL,
  `lastName` varchar(64) NOT NULL,
  `middleName` varchar(64) NOT NULL,
  `secret` char(64) NOT NULL,
  `shopperID` int NOT NULL AUTO_INCREMENT,
  `shopperName` varchar(255) NOT NULL,
  PRIMARY KEY (`shopperID`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- SyncComplete (SyncComplete.cs)
CREATE TABLE `synccomplete` (
  `CompleteTime` datetime NOT NULL,
  `SyncReqID` int NOT NULL,
  PRIMARY KEY (`SyncReqID`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- SyncRequest (SyncRequest.cs)
CREATE TABLE `syncrequest` (
  `RecordID` int NOT NULL,
  `RecordTypeID` int NOT NULL,
  `RequestTime` datetime NOT NULL,
  `SyncReqID` int NOT NULL AUTO_INCREMENT,
  PRIMARY KEY (`SyncReqID`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- TenderType (TenderType.cs)
CREATE TABLE `tendertype` (
  `TenderTypeID` int NOT NULL,
  `Type` varchar(15) NOT NULL,
  PRIMARY KEY (`TenderTypeID`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Transaction (TransactionUserAndVersionInfo.cs)
CREATE TABLE `transaction` (
  `CardTransID` int,
  `CashDispensed` decimal(10,2),
  `CashReceived` decimal(10,2),
  `MachineColumn` int NOT NULL,
  `Price` decimal(10,2) NOT NULL,
  `ProductID` int NOT NULL,
  `ProductName` varchar(50) NOT NULL,
  `SalesMtr` decimal(10,2) NOT NULL,
  `TenderTypeID` int NOT NULL,
  `TransID` int NOT NULL AUTO_INCREMENT,
  `TransTime` datetime NOT NULL,
  `VendMtr` int NOT NULL,
  PRIMARY KEY (`TransID`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- User (TransactionUserAndVersionInfo.cs)
CREATE TABLE `user` (
  `isActive` tinyint(1) NOT NULL,
  `pinCode` varchar(15) NOT NULL,
  `userMachineID` int NOT NULL,
  `userName` varchar(50) NOT NULL,
  PRIMARY KEY (`userMachineID`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- VersionInfo (TransactionUserAndVersionInfo.cs)
CREATE TABLE `versioninfo` (
  `AppliedOn` datetime,
  `Description` text,
  `Version` bigint(20) NOT NULL,
  PRIMARY KEY (`Version`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- ViewSyncToDo (ViewSyncToDo.cs): the sync requests that have no synccomplete row yet.
CREATE VIEW `viewsynctodo` AS
  SELECT sr.`SyncReqID`, sr.`RecordID`, sr.`RecordTypeID`
  FROM `syncrequest` sr
  WHERE NOT EXISTS (SELECT 1 FROM `synccomplete` sc WHERE sc.`SyncReqID` = sr.`SyncReqID`);

-- Record types of the upload queue (syncrequest.RecordTypeID); Type is varchar(15), so
-- SalesTransaction (16 characters) is stored shortened.
INSERT INTO `recordtype` (`RecordTypeID`, `Type`) VALUES
  (1, 'SalesTrans'),
  (2, 'CardTransaction'),
  (3, 'CardSettle'),
  (4, 'Event'),
  (5, 'PlanogramChange'),
  (6, 'CoilQty');

-- DataModelDataContext.VMSEventType
INSERT INTO `eventtype` (`EventTypeID`, `Type`) VALUES
  (4009, 'CC_SETTLE_PERMAFAIL');

DELIMITER //

-- CALL AddEvent(type, 0, message): records an event and queues it for upload (record type 4).
-- The message is cut to the 200 characters of event.ExceptionMessage.
CREATE PROCEDURE `AddEvent`(pEventTypeID INT, pUserID INT, pMessage TEXT)
MODIFIES SQL DATA
BEGIN
  DECLARE vEventID INT;
  INSERT INTO `event` (`EventTypeID`, `UserID`, `ExceptionMessage`, `EventDate`)
    VALUES (pEventTypeID, pUserID, LEFT(pMessage, 200), NOW());
  SET vEventID = LAST_INSERT_ID();
  INSERT INTO `syncrequest` (`RecordID`, `RecordTypeID`, `RequestTime`)
    VALUES (vEventID, 4, NOW());
END //

-- SELECT ChangePlanogram(coil, capacity, product, selection, machine, user) AS CoilID:
-- updates the coil of that machine and coil number (inserting it if there is none), queues
-- it for upload (record type 5) and returns its coilID.
CREATE FUNCTION `ChangePlanogram`(pCoilNumber VARCHAR(3), pCapacity INT, pProductID INT,
                                  pSelection VARCHAR(5), pMachineID INT, pUserID INT)
RETURNS INT
MODIFIES SQL DATA
BEGIN
  DECLARE vCoilID INT;
  SET vCoilID = (SELECT MIN(`coilID`) FROM `coil`
                 WHERE `machineID` = pMachineID AND `coilNumber` = pCoilNumber);
  IF vCoilID IS NULL THEN
    INSERT INTO `coil` (`coilNumber`, `machineID`, `capacity`, `productID`, `selection`, `userID`, `spoiledAsOf`)
      VALUES (pCoilNumber, pMachineID, pCapacity, pProductID, pSelection, pUserID, NULL);
    SET vCoilID = LAST_INSERT_ID();
  ELSE
    UPDATE `coil`
      SET `capacity` = pCapacity, `productID` = pProductID, `selection` = pSelection, `userID` = pUserID
      WHERE `coilID` = vCoilID;
  END IF;
  INSERT INTO `syncrequest` (`RecordID`, `RecordTypeID`, `RequestTime`)
    VALUES (vCoilID, 5, NOW());
  RETURN vCoilID;
END //

DELIMITER ;
