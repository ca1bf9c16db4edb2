#!/usr/bin/env bash
# Installs what is missing (Debian: mono-complete, libgdiplus, xvfb), builds everything, starts the
# stand-in server (stubs/server.py) and runs all tests under Mono with Xvfb.
set -euo pipefail
cd "$(dirname "$0")"
need=()
for p in mono-complete libgdiplus xvfb xauth; do dpkg -s "$p" >/dev/null 2>&1 || need+=("$p"); done
for p in gcc libx11-dev libxext-dev; do dpkg -s "$p" >/dev/null 2>&1 || need+=("$p"); done # stubs/winapi
if [ ${#need[@]} -gt 0 ]; then
  apt-get update
  DEBIAN_FRONTEND=noninteractive apt-get install -y "${need[@]}"
fi
dotnet build ALVEVAN.slnx
bash stubs/winapi/build.sh # the Windows API stand-in libuser32.so, found by Mono on LD_LIBRARY_PATH
export LD_LIBRARY_PATH="$PWD/stubs/winapi${LD_LIBRARY_PATH:+:$LD_LIBRARY_PATH}"
export STUB_PORT=${STUB_PORT:-8765}
python3 stubs/server.py "$STUB_PORT" stubs/data &
server=$!
trap 'kill $server' EXIT
sleep 1
export http_proxy=http://127.0.0.1:$STUB_PORT/
xvfb-run -a dotnet test ALVEVAN.slnx --no-build
