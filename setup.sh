#!/usr/bin/env bash
# Installs what is missing (Debian's mono-complete, mariadb-server, python3-pyftpdlib; NuGet
# packages), starts MariaDB on 127.0.0.1:3306 with a fresh `garvira` database, builds every
# program and, with "test", runs the tests.
set -euo pipefail
cd "$(dirname "$0")"
need=()
command -v mono >/dev/null || need+=(mono-complete)
command -v mysqld >/dev/null || need+=(mariadb-server mariadb-client)
/usr/bin/python3 -c 'import pyftpdlib' 2>/dev/null || need+=(python3-pyftpdlib)
if [ ${#need[@]} -gt 0 ]; then
  apt-get update -qq
  DEBIAN_FRONTEND=noninteractive apt-get install -y -qq "${need[@]}" >/dev/null
fi
bash db/start
dotnet build GARVIRA.slnx -v q -nologo
if [ "${1:-}" = test ]; then
  dotnet test GARVIRA.slnx --no-build -v q -nologo -m:1
fi
