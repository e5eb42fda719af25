#!/usr/bin/env bash
# Builds the library and its tests, runs the tests under Mono with the xunit console runner,
# and ends with a line "N passed, N failed". Exits non-zero when a test fails or the run breaks.
set -eo pipefail
cd "$(dirname "$0")/../.."
export MONO_IOMAP=all
dotnet build tests/Fendetec.Tests/Fendetec.Tests.csproj -nologo -v:q -clp:NoSummary
packages=$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')
results=$(mktemp)
status=0
mono "$packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" \
    tests/Fendetec.Tests/bin/Debug/net48/Fendetec.Tests.dll -noshadow -xml "$results" || status=$?
python3 - "$results" <<'PY'
import sys, xml.etree.ElementTree as ET
a = ET.parse(sys.argv[1]).getroot().find("assembly")
print("%s passed, %s failed" % (a.get("passed"), int(a.get("failed")) + int(a.get("errors", "0"))))
PY
rm -f "$results"
exit $status
