#!/usr/bin/env bash
# The start: builds, starts the backend and mail stand-ins, fills the backend with the shared
# library's example, launches the Android head on the Android stand-in (its text screen reads
# commands from the keyboard or piped input) and stops the stand-ins when the app quits.
set -euo pipefail
source "$(dirname "$0")/standins.sh"
dotnet build "$ROOT/MyMedicine.sln" -nologo -v:q >"$RUN_DIR/build.log" 2>&1 || { cat "$RUN_DIR/build.log"; exit 1; }
start_standins
dotnet "$ROOT/MyMedicineSharedExample/bin/Debug/net10.0/MyMedicineSharedExample.dll"
dotnet "$ROOT/MyMedicineApp.Droid/bin/Debug/net10.0/MyMedicineApp.Droid.dll"
