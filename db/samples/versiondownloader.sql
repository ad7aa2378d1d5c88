-- Machine settings the version downloader reads: serial number and the versions it runs
-- (core 1.0.0, custom 1.0.0); db/samples/versiondownloader.sh offers core 1.1.0 / custom 1.0.3.
INSERT INTO machinesettings (`_key`, `_value`) VALUES
  ('MachineSerialNumber', 'VM-0001'),
  ('CurrentCoreVersion', '1.0.0'),
  ('CurrentCustomVersion', '1.0.0');
