#!/usr/bin/env bash
# Builds the device stand-ins (card reader, RFID tray reader, cash drawer, pty serial lines) into
# stubs/devices/bin; the program's and the tests' builds copy them next to their assemblies.
set -euo pipefail
cd "$(dirname "$0")"
mkdir -p bin
for lib in mwrf_mtr350 ReadRfid Drawcash serialpty; do
  [ bin/lib$lib.so -nt $lib.c ] || gcc -shared -fPIC -O2 -Wall -o bin/lib$lib.so $lib.c -ldl
done
# The Windows kernel32 INI functions (stubs/kernel32), which the program's config file goes through.
[ bin/libkernel32.so -nt ../kernel32/kernel32.c ] || gcc -shared -fPIC -O2 -Wall -o bin/libkernel32.so ../kernel32/kernel32.c
