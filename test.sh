#!/usr/bin/env bash
# Builds the program, its stand-ins and the tests, then runs the tests under Mono and Xvfb.
# Extra arguments go to the xunit console runner (for example -class ViewCreatorPro.Tests.MainFormTests).
set -eu
cd "$(dirname "$0")"
dotnet build tests/ViewCreatorPro.Tests.csproj
runner="${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe"
xvfb-run -a -s "-screen 0 1280x1024x24" mono "$runner" tests/bin/Debug/net48/ViewCreatorPro.Tests.dll -noshadow -parallel none "$@"
