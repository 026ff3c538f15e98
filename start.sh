#!/usr/bin/env bash
# Starts the company servers' stand-in (stubs/AppStoreServer) and waits for it, points this run's
# network at it (its proxy for http and https, its CA as the trusted certificates), then starts the
# app on the stand-in device (stubs/AndroidHost) and prints the page on screen. The server stops
# when the host exits.
# An optional argument names the device's data folder, kept between runs; without one the app
# starts as a new install.
set -euo pipefail
cd "$(dirname "$0")"
log=$(mktemp)
for project in stubs/AppStoreServer stubs/AndroidHost; do
    if ! dotnet build "$project" -nologo -v q > "$log" 2>&1; then
        cat "$log"
        exit 1
    fi
done
env="$log.env"
dotnet stubs/AppStoreServer/bin/Debug/net10.0/AppStoreServer.dll "$env" &
server=$!
trap 'kill $server 2>/dev/null || true; wait $server 2>/dev/null || true; rm -f "$log" "$env" "${APPSTORE_CA:-}"' EXIT
until [ -f "$env" ]; do
    if ! kill -0 $server 2>/dev/null; then
        echo "The server stand-in did not start." >&2
        exit 1
    fi
    sleep 0.1
done
. "$env"
export HTTP_PROXY=$APPSTORE_PROXY HTTPS_PROXY=$APPSTORE_PROXY http_proxy=$APPSTORE_PROXY https_proxy=$APPSTORE_PROXY
export NO_PROXY= no_proxy= SSL_CERT_FILE=$APPSTORE_CA APPSTORE_BROKER_PORT
dotnet stubs/AndroidHost/bin/Debug/net10.0/AndroidHost.dll "$@"
