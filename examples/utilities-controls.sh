#!/usr/bin/env bash
# Shows the Utilities example form; an optional number of seconds closes it (for a run under xvfb-run).
set -e
cd "$(dirname "$0")/.."
dotnet build -nologo -v q examples/UtilitiesExample/UtilitiesExample.csproj
mono examples/UtilitiesExample/bin/Debug/net48/UtilitiesExample.exe "$@"
