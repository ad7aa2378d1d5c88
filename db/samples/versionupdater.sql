-- Machine settings the version updater reads: the downloader left update 7 (core 1.1.0,
-- custom 1.0.3) extracted in the updates folder; the machine still runs 1.0.0.
INSERT INTO machinesettings (`_key`, `_value`) VALUES
  ('MachineSerialNumber', 'VM-0001'),
  ('LastVersionUpdateID', '7'),
  ('LastDownloadedCoreVersion', '1.1.0'),
  ('LastDownloadedCustomVersion', '1.0.3'),
  ('CurrentCoreVersion', '1.0.0'),
  ('CurrentCustomVersion', '1.0.0');
