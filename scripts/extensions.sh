#!/usr/bin/env bash
# Starts the extensions manager: bash scripts/extensions.sh
# Builds it when needed and runs it under mono, inside Xvfb when there is no display.
cd "$(dirname "$0")/.."
root=$(pwd)
dotnet build TabularTextEditorExtensions/TabularTextEditorExtensions.csproj -nologo -v q -clp:ErrorsOnly >&2 || exit 1
. scripts/xdgopen.sh || exit 1
run=(mono "$root/out/bin/TabularTextEditorExtensions.exe" "$@")
if [ -n "${DISPLAY:-}" ]; then exec "${run[@]}"; else exec xvfb-run -a -s "-screen 0 1280x1024x24" "${run[@]}"; fi
