#!/usr/bin/env bash
# Starts the game's servers' stand-in, then the example host pointed at it with WWW_SERVER.
set -euo pipefail
cd "$(dirname "$0")"
PORT="${PORT:-8090}"
dotnet build tests -v q -nologo > /dev/null
dotnet stubs/Backend/bin/Debug/net10.0/Backend.dll --port "$PORT" --distribution "HeyZapManager|1" --parameters "ads|1" > backend.log 2>&1 &
trap 'kill $!' EXIT
sleep 1
WWW_SERVER="http://127.0.0.1:$PORT" dotnet example/bin/Debug/net10.0/Example.dll
