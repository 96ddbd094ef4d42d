#!/usr/bin/env bash
# Installs what is missing (Debian's Mono, Xvfb, libgdiplus, gcc), builds everything, runs all tests under
# Mono and Xvfb, and ends with a line "N passed, N failed".
set -u
cd "$(dirname "$0")"
need=()
command -v mono >/dev/null || need+=(mono-complete)
command -v xvfb-run >/dev/null || need+=(xvfb)
command -v xauth >/dev/null || need+=(xauth)
command -v gcc >/dev/null || need+=(gcc)
[ -e /usr/lib/libgdiplus.so ] || [ -e /usr/lib/libgdiplus.so.0 ] || ls /usr/lib/*/libgdiplus.so* >/dev/null 2>&1 || need+=(libgdiplus)
if [ ${#need[@]} -gt 0 ]; then
  apt-get update -qq && DEBIAN_FRONTEND=noninteractive apt-get install -y -qq "${need[@]}" >/dev/null || exit 1
fi

dotnet build Nordator.sln -nologo -v q || exit 1

export MONO_IOMAP=all
runner="$(dotnet nuget locals global-packages -l | sed "s/^[^:]*: //")xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
passed=0; failed=0
for dll in tests/*/bin/Debug/net48/*.Tests.dll; do
  out=$(xvfb-run -a mono "$runner" "$dll" -parallel none 2>&1)
  echo "$out"
  line=$(echo "$out" | grep -E 'Total: [0-9]+' | tail -1)
  if [ -z "$line" ]; then failed=$((failed + 1)); continue; fi
  t=$(echo "$line" | sed -E 's/.*Total: ([0-9]+).*/\1/')
  e=$(echo "$line" | sed -E 's/.*Errors: ([0-9]+).*/\1/')
  f=$(echo "$line" | sed -E 's/.*Failed: ([0-9]+).*/\1/')
  s=$(echo "$line" | sed -E 's/.*Skipped: ([0-9]+).*/\1/')
  passed=$((passed + t - f - s)); failed=$((failed + f + e))
done
echo "$passed passed, $failed failed"
[ "$failed" -eq 0 ]
