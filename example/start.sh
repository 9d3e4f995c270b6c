#!/usr/bin/env bash
# Starts the example host on a data folder (a copy of example/data by default), with the
# web-service replacement on port 8765 as its HTTP proxy; the replacement stops with the host.
# It uses the display in DISPLAY when there is one, else Xvfb.
set -euo pipefail
cd "$(dirname "$0")/.."
dotnet build MusicInfoHandler.sln -nologo -v q
data="${1:-/tmp/musicinfohandler}"
[ -d "$data" ] || cp -r example/data "$data"
mono stubs/WebServices/bin/Debug/net48/WebServices.exe stubs/WebServices/catalogue.json 8765 > "$data/webservices.log" 2>&1 &
server=$!
trap 'kill $server' EXIT
sleep 1
# On a display the setup form can be used; without one the host runs under Xvfb.
if [ -n "${DISPLAY:-}" ]; then run=(); else run=(xvfb-run -a); fi
http_proxy=http://127.0.0.1:8765 "${run[@]}" mono example/bin/Debug/net48/ExampleHost.exe "$data"
