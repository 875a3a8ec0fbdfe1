#!/usr/bin/env bash
# Builds every part and runs all tests under Mono (a virtual display for the windows: a till with a customer monitor).
set -euo pipefail
cd "$(dirname "$0")"
dotnet build Program.slnx -v q -nologo
export MONO_IOMAP=all
bash stubs/printer/setup.sh
export LD_PRELOAD="$PWD/stubs/devices/bin/libserialpty.so"  # Mono opens the stand-in devices' ptys as serial ports
xvfb-run -a -s "+xinerama -screen 0 1280x1024x24 -screen 1 1024x768x24" mono ~/.nuget/packages/xunit.runner.console/2.4.1/tools/net472/xunit.console.exe \
  tests/TorveTor.Tests/bin/Debug/TorveTor.Tests.dll -noshadow
