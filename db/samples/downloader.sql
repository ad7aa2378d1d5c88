-- Local settings for the DataDownloader.VmsWeb run: this machine's serial number (the one the
-- stand-in's db/samples/sync-requests.xml holds requests for) and the local image folder.
INSERT INTO machinesettings (_key, _value) VALUES ('MachineSerialNumber', 'VM1001'), ('ImagePath', 'run/images');
