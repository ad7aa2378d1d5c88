#!/bin/sh
# Sample application started by the updater on exit: notes that it was started.
echo "ManagementConsole started $(date '+%F %T')" >> "$(dirname "$0")/ManagementConsole.log"
