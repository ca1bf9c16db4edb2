#!/usr/bin/env bash
# Starts a WinForms program of this repository under Mono with the Windows API stand-in:
# builds libuser32.so if needed and puts this folder on LD_LIBRARY_PATH, where the dllmap in the
# program's .exe.config (ALVEVAN.LiveUpdate/App.config) finds it.
# Usage: stubs/winapi/run.sh <program.exe> [arguments...]
set -euo pipefail
here="$(cd "$(dirname "$0")" && pwd)"
bash "$here/build.sh"
export LD_LIBRARY_PATH="$here${LD_LIBRARY_PATH:+:$LD_LIBRARY_PATH}"
# Mono's named mutexes are process-local. The updater (Launcher.Program) allows one instance
# through a named Mutex, system-wide on Windows; here a lock file stands in for it: a second start
# while the first runs exits 0 without showing anything.
if [ "$(basename "$1")" = ALVEVAN.LiveUpdate.exe ]; then
  exec flock -n -o -E 0 "${TMPDIR:-/tmp}/ALVEVAN.LiveUpdate.lock" mono "$@"
fi
exec mono "$@"
