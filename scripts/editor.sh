#!/usr/bin/env bash
# Starts the editor with optional files to open: bash scripts/editor.sh [file ...]
# Builds it when needed, puts the stand-ins of stubs/ in place (xdg-open first on PATH, the Excel stand-in beside
# the exe, the PDF printer) and runs it under mono, inside Xvfb when there is no display.
cd "$(dirname "$0")/.."
root=$(pwd)
args=(); for f in "$@"; do args+=("$(realpath -m -- "$f")"); done
dotnet build TabularTextEditor/TabularTextEditor.csproj -nologo -v q -clp:ErrorsOnly >&2 || exit 1
bash scripts/printer.sh >/dev/null 2>&1
. scripts/xdgopen.sh || exit 1
run=(mono "$root/out/bin/TabularTextEditor.exe" "${args[@]}")
if [ -n "${DISPLAY:-}" ]; then exec "${run[@]}"; else exec xvfb-run -a -s "-screen 0 1280x1024x24" "${run[@]}"; fi
