#!/bin/bash
# Builds every project of AltaNex.sln and runs the tests under Mono with an X server.
# Prints the plain closing line "N passed, N failed"; exits non-zero on any failure.
set -o pipefail
cd "$(dirname "$0")"
dotnet build AltaNex.sln -nologo -v q || exit 1
export MONO_IOMAP=all
if [ -z "$DISPLAY" ]; then
    Xvfb :97 -screen 0 1280x1024x24 >/dev/null 2>&1 &
    XVFB_PID=$!
    export DISPLAY=:97
    sleep 1
fi
RUNNER=$(ls ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe)
# The editor keeps its folders under HOME: the tests get a fresh one.
export HOME=$(mktemp -d)
mono "$RUNNER" tests/AltaNex.Tests/bin/Debug/net48/AltaNex.Tests.dll -parallel none -noshadow 2>&1 | tee /tmp/altanex-tests.log
RC=$?
[ -n "$XVFB_PID" ] && kill $XVFB_PID 2>/dev/null
LINE=$(grep -E "Total: [0-9]+, Errors: [0-9]+, Failed: [0-9]+" /tmp/altanex-tests.log | tail -1)
TOTAL=$(echo "$LINE" | sed -E 's/.*Total: ([0-9]+).*/\1/')
ERRORS=$(echo "$LINE" | sed -E 's/.*Errors: ([0-9]+).*/\1/')
FAILED=$(echo "$LINE" | sed -E 's/.*Failed: ([0-9]+).*/\1/')
SKIPPED=$(echo "$LINE" | sed -E 's/.*Skipped: ([0-9]+).*/\1/')
if [ -z "$LINE" ]; then echo "0 passed, 1 failed"; exit 1; fi
echo "$((TOTAL - FAILED - SKIPPED)) passed, $((FAILED + ERRORS)) failed"
[ "$RC" -eq 0 ] && [ "$FAILED" -eq 0 ] && [ "$ERRORS" -eq 0 ]
