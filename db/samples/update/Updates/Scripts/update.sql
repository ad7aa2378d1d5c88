-- Sample update script: records the version this update brings.
INSERT INTO versioninfo (AppliedOn, Description, Version) VALUES (NOW(), 'Core 1.1.0 / Custom 1.0.3', 110);
