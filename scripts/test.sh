#!/usr/bin/env bash
# Builds every project, starts the backend and mail stand-ins, runs the tests and stops the stand-ins.
set -euo pipefail
source "$(dirname "$0")/standins.sh"
dotnet build "$ROOT/MyMedicine.sln" -nologo -v:q
start_standins
dotnet test "$ROOT/tests/MyMedicine.Tests/MyMedicine.Tests.csproj" --no-build -nologo "$@"
