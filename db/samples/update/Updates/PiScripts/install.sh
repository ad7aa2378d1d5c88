# Sample device script: run from <default folder>/PiScripts, notes that it ran.
echo "device script ran $(date '+%F %T')" >> ../device-script.log
