-- Sample rows for the DataUploader.VmsWeb run (README): the machine's settings and one pending
-- record of every kind the uploader sends: a card transaction, a sale paid with it (two details,
-- the second shipped, its image in db/samples/uploader/Transactions), the card's settlement, an
-- event, a planogram change of coil 11 and a coil quantity change.
INSERT INTO machinesettings (_key, _value) VALUES
  ('MachineSerialNumber', 'VM 1'),
  ('ImagePath', 'db/samples/uploader'),
  ('VmsCompatLevel', '6');

INSERT INTO cardtransaction (CardTransID, AuthTransactionID, AuthTransAmount, CardNumber, IsApproved, TenderTypeID, TransTime) VALUES
  (1, 'AUTH1001', 7.00, 'XXXXXXXXXXXX1111', 1, 2, '2026-01-05 10:00:00');
INSERT INTO shopper (shopperID, shopperName, firstName, middleName, lastName, emailAddress, secret, isDeleted) VALUES
  (1, 'patlee', 'Pat', '', 'Lee', 'pat@example.com', '', 0);
INSERT INTO salestransaction (TransID, CardTransID, ShopperID, TenderTypeID, TransAmount, DiscountAmount, Surcharges, TransTime) VALUES
  (1, 1, 1, 2, 7.00, 0.00, 'bag:0.10', '2026-01-05 10:00:05');
INSERT INTO shiporder (shipOrderID, name, address1, address2, city, state, zip, email, phone, isCancelled, shippingAmount, shipMethod, shipToken) VALUES
  (1, 'Pat Lee', '1 Main St', NULL, 'Springfield', 'IL', '62701', 'pat@example.com', '555-0100', 0, 2.50, 'Ground', 'T-1');
INSERT INTO salestransactiondetail (TransDetailID, TransID, ProductID, ProductName, Price, Qty, MachineColumn, IsDropShip, ShipOrderID) VALUES
  (1, 1, 5, 'Gum', 1.50, 1, 11, 0, NULL),
  (2, 1, 9, 'Mug', 3.00, 1, NULL, 1, 1);
INSERT INTO cardsettlerequest (CardSettleReqID, AuthTransactionID, CardTransID, RequestTime, TransactionAmount, Tries) VALUES
  (1, 'AUTH1001', 1, '2026-01-05 10:01:00', 7.00, 1);
INSERT INTO cardsettletransaction (CardSettleTransID, CardSettleReqID, CardSettleTime, IsApproved, SettleTransactionID) VALUES
  (1, 1, '2026-01-05 11:00:00', 1, 'SETTLE2001');
INSERT INTO event (EventID, EventDate, EventTypeID, ExceptionMessage, UserID) VALUES
  (1, '2026-01-05 09:00:00', 1, 'Door opened', 3);
INSERT INTO coil (coilID, coilNumber, machineID, capacity, productID, selection, userID) VALUES
  (1, '11', 1, 10, 5, 'A1', 3);
INSERT INTO coilqty (coilQtyID, coilNumber, productName, qty, finalQuantity, reasonCode, userID) VALUES
  (1, '11', 'Gum', 8, 8, 2, 3);

INSERT INTO syncrequest (RecordID, RecordTypeID, RequestTime) VALUES
  (1, 2, '2026-01-05 10:00:00'),  -- card transaction
  (1, 1, '2026-01-05 10:00:05'),  -- sales transaction
  (1, 3, '2026-01-05 11:00:00'),  -- card settle transaction
  (1, 4, '2026-01-05 09:00:00'),  -- event
  (1, 5, '2026-01-05 08:00:00'),  -- planogram change
  (1, 6, '2026-01-05 08:30:00');  -- coil quantity
