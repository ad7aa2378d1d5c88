#!/usr/bin/env bash
# Sample update for the version downloader, made in DIR (default /tmp/garvira-vd):
#   DIR/ftp/core-1.1.0.zip, DIR/ftp/custom-1.0.3.zip  packages, each file under a top folder
#   DIR/offer.xml   the stand-in server's offer (versionoffer=DIR/offer.xml): update 7, download 70,
#                   both packages on ftp://127.0.0.1:2121/ (user garvira, password garvira) with
#                   their MD5 checksums; URGENT=true makes it an urgent update.
set -e
dir=${1:-/tmp/garvira-vd}
rm -rf "$dir" && mkdir -p "$dir/ftp"
/usr/bin/python3 - "$dir/ftp" <<'PY'
import sys, zipfile
with zipfile.ZipFile(sys.argv[1] + "/core-1.1.0.zip", "w") as z:
    z.writestr("core-1.1.0/GARVIRA.Core.txt", "GARVIRA core 1.1.0\n" * 2000)
    z.writestr("core-1.1.0/Media/welcome.txt", "Welcome (core 1.1.0)\n")
with zipfile.ZipFile(sys.argv[1] + "/custom-1.0.3.zip", "w") as z:
    z.writestr("custom-1.0.3/Media/custom.txt", "Custom screens 1.0.3\n")
PY
sum() { md5sum "$dir/ftp/$1" | cut -d' ' -f1 | tr a-f A-F; }
cat > "$dir/offer.xml" <<XML
<VersionUpdate>
  <VersionUpdateID>7</VersionUpdateID>
  <UpdateDownloadID>70</UpdateDownloadID>
  <CoreVersion>1.1.0</CoreVersion>
  <CustomVersion>1.0.3</CustomVersion>
  <CoreDownloadUrl>ftp://127.0.0.1:2121/core-1.1.0.zip</CoreDownloadUrl>
  <CustomDownloadUrl>ftp://127.0.0.1:2121/custom-1.0.3.zip</CustomDownloadUrl>
  <CoreChecksum>$(sum core-1.1.0.zip)</CoreChecksum>
  <CustomChecksum>$(sum custom-1.0.3.zip)</CustomChecksum>
  <FtpUserName>garvira</FtpUserName>
  <FtpPassword>garvira</FtpPassword>
  <IsUrgentUpdate>${URGENT:-false}</IsUrgentUpdate>
</VersionUpdate>
XML
