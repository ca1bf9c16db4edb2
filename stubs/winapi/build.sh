#!/usr/bin/env bash
# Builds the Windows API stand-in (user32.c) into libuser32.so next to it, when missing or older.
set -euo pipefail
cd "$(dirname "$0")"
if [ ! -f libuser32.so ] || [ user32.c -nt libuser32.so ]; then
  gcc -shared -fPIC -O2 -o libuser32.so user32.c -lXext -lX11 -lm -l:libgdiplus.so.0
fi
