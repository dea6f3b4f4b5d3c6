#!/usr/bin/env bash
# Builds everything and runs the tests under mono in Xvfb; ends with "N passed, N failed".
set -uo pipefail
cd "$(dirname "$0")/.."
root=$(pwd)
. scripts/xdgopen.sh || { echo "0 passed, 1 failed"; exit 1; }
# The test project references every project, so this builds them all.
dotnet build tests/Tests.csproj -nologo -v q -clp:ErrorsOnly || { echo "0 passed, 1 failed"; exit 1; }
runner=$(ls ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe)
rm -f out/test-results.xml
# A home of its own, so that no state of a person's own runs (such as the file dialogs' last folder) reaches the tests.
home=$(mktemp -d)
HOME="$home" timeout 1800 xvfb-run -a -s "-screen 0 1280x1024x24" mono "$runner" out/Tests/Tests.dll -noshadow -xml out/test-results.xml
rc=$?
rm -rf "$home"
python3 - <<'PY'
import xml.etree.ElementTree as ET, sys
try:
    a = ET.parse('out/test-results.xml').getroot().findall('assembly')
except Exception:
    print('0 passed, 1 failed'); sys.exit(0)
t = sum(int(x.get('total', 0)) for x in a); f = sum(int(x.get('failed', 0)) + int(x.get('errors', 0)) for x in a)
s = sum(int(x.get('skipped', 0)) for x in a)
print(f'{t - f - s} passed, {f} failed' + (f', {s} skipped' if s else ''))
PY
exit $rc
