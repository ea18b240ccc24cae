#!/usr/bin/env bash
# Stand-in for the update server, which only serves files: builds the app.exe stand-in into the sample
# update folder stubs/update/ and serves that folder with Python's own http.server on 127.0.0.1:8080.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build App -o App/bin/out
cp App/bin/out/app.exe update/app.exe
exec python3 -m http.server 8080 --bind 127.0.0.1 --directory update
