#!/usr/bin/env bash
# Builds every part and runs all the tests (under Mono, in a virtual display).
set -euo pipefail
cd "$(dirname "$0")"
export MONO_IOMAP=all
dotnet build Framework.sln
xvfb-run -a dotnet test Framework.sln --no-build --logger "console;verbosity=normal"
