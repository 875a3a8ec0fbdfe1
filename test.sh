#!/usr/bin/env bash
# Builds every part and runs all tests under Mono (a virtual display for the windows).
set -euo pipefail
cd "$(dirname "$0")"
dotnet build Program.slnx -v q -nologo
export MONO_IOMAP=all
bash stubs/printer/setup.sh
xvfb-run -a mono ~/.nuget/packages/xunit.runner.console/2.4.1/tools/net472/xunit.console.exe \
  tests/TorveTor.Tests/bin/Debug/TorveTor.Tests.dll -noshadow
