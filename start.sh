#!/usr/bin/env bash
# Starts the app on the stand-in device (stubs/AndroidHost) and prints the page on screen.
# An optional argument names the device's data folder, kept between runs; without one the app
# starts as a new install.
set -euo pipefail
cd "$(dirname "$0")"
log=$(mktemp)
if ! dotnet build stubs/AndroidHost -nologo -v q > "$log" 2>&1; then
    cat "$log"
    exit 1
fi
dotnet stubs/AndroidHost/bin/Debug/net10.0/AndroidHost.dll "$@"
