#!/usr/bin/env bash
# Stand-in for the till's driver printer: gives Mono a default printer. PrintSetting reads the default
# printer's page settings even for NET printers (whose bytes go over TCP to port 9100), and under Mono
# those come from CUPS. Needs the Debian packages cups-daemon and cups-client; the queue prints to /dev/null.
set -euo pipefail
if ! lpstat -d 2>/dev/null | grep -q PosTest; then
  lpstat -r 2>/dev/null | grep -q "is running" || cupsd
  for _ in $(seq 50); do lpstat -r 2>/dev/null | grep -q "is running" && break; sleep 0.1; done
  lpadmin -p PosTest -E -v file:///dev/null -P "$(dirname "$0")/postest.ppd" 2>/dev/null
  lpadmin -d PosTest
fi
