-- Sample rows for the card settler programs (README): the machine's card settings and pending
-- settle requests. The stand-in gateways accept merchant garvira/vm1 with key secret1.
INSERT INTO machinesettings (_key, _value) VALUES
  ('MachineSerialNumber', 'VM 1'),
  ('CCMerchantID', 'garvira/vm1'),
  ('CCMerchantKey', 'secret1'),
  ('CCProcessorMode', 'test'),
  ('CCProcessorTimeout', '30'),
  ('VoidSettlement', 'false');

INSERT INTO cardsettlerequest (AuthTransactionID, CardTransID, RequestTime, TransactionAmount, Tries, LastTry) VALUES
  ('AUTH1001', 1, NOW(), 12.50, 0, NULL),                                   -- settles
  ('AUTH1002', 2, NOW(), 3.00, 0, NULL),                                    -- settles
  ('AUTH1001', 3, NOW(), 12.50, 0, NULL),                                   -- the same transaction again
  ('AUTH1004', 4, NOW(), 0.00, 0, NULL),                                    -- a bad amount
  ('', 5, NOW(), 5.00, 0, NULL),                                            -- no transaction id
  ('AUTH1006', 6, NOW() - INTERVAL 1 HOUR, 2.00, 1, NOW()),                 -- tried a moment ago: waits
  ('AUTH1007', 7, NOW() - INTERVAL 1 DAY, 0.00, 3, NOW() - INTERVAL 1 HOUR); -- a bad amount at the retry limit
