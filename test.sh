#!/usr/bin/env bash
# Builds every part and runs all the tests (under Mono, in a virtual display), then prints one summary line.
set -euo pipefail
cd "$(dirname "$0")"
export MONO_IOMAP=all
dotnet build Framework.sln
log=$(mktemp)
status=0
xvfb-run -a dotnet test Framework.sln --no-build --logger "console;verbosity=normal" 2>&1 | tee "$log" || status=$?
awk '/^ +Passed: /{p+=$2} /^ +Failed: /{f+=$2} END{printf "%d passed, %d failed\n", p, f}' "$log"
rm -f "$log"
exit $status
