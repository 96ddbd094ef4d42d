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
ls /usr/lib/*/libXtst.so.6 >/dev/null 2>&1 || need+=(libxtst6)  # X test extension: real key/mouse events (U44)
[ -e /usr/lib/libgdiplus.so ] || [ -e /usr/lib/libgdiplus.so.0 ] || ls /usr/lib/*/libgdiplus.so* >/dev/null 2>&1 || need+=(libgdiplus)
if [ ${#need[@]} -gt 0 ]; then
  apt-get update -qq && DEBIAN_FRONTEND=noninteractive apt-get install -y -qq "${need[@]}" >/dev/null || exit 1
fi

dotnet build Nordator.sln -nologo -v q || exit 1

# --- SMTP server for the e-mail tests (U33): Debian's python3-aiosmtpd on 127.0.0.1, on a free port, keeping
# each message it receives in a Maildir that the tests read (NORDATOR_SMTP_PORT, NORDATOR_SMTP_MAILDIR).
/usr/bin/python3 -c 'import aiosmtpd' 2>/dev/null \
  || { apt-get update -qq && DEBIAN_FRONTEND=noninteractive apt-get install -y -qq python3-aiosmtpd >/dev/null; } || exit 1
smtp_dir=$(mktemp -d)
export NORDATOR_SMTP_MAILDIR="$smtp_dir/maildir"
export NORDATOR_SMTP_PORT=$(/usr/bin/python3 -c 'import socket; s = socket.socket(); s.bind(("127.0.0.1", 0)); print(s.getsockname()[1])')
/usr/bin/python3 -m aiosmtpd -n -l "127.0.0.1:$NORDATOR_SMTP_PORT" -c aiosmtpd.handlers.Mailbox "$NORDATOR_SMTP_MAILDIR" >"$smtp_dir/log" 2>&1 &
smtp_pid=$!
for i in $(seq 50); do
  /usr/bin/python3 -c "import socket; socket.create_connection(('127.0.0.1', $NORDATOR_SMTP_PORT), 1)" 2>/dev/null && break
  sleep 0.2
done
# --- end SMTP server start ---

export MONO_IOMAP=all
# CUPS with a PDF queue for the grid printing test (tests/print-queue.sh)
. tests/print-queue.sh && print_queue_start || echo "print queue not started"
runner="$(dotnet nuget locals global-packages -l | sed "s/^[^:]*: //")xunit.runner.console/2.9.3/tools/net48"
passed=0; failed=0
for dll in tests/*/bin/Debug/net48/*.Tests.dll; do
  # No app domain: unloading one at the end aborts Mono's timer thread, and the run can hang there. A copy
  # of the runner in the test output folder keeps that folder the base directory.
  cp "$runner"/xunit.console.exe "$runner"/xunit.console.exe.config "$runner"/xunit.runner.*.dll "$(dirname "$dll")"/
  out=$(xvfb-run -a mono "$(dirname "$dll")/xunit.console.exe" "$dll" -noappdomain -parallel none 2>&1)
  echo "$out"
  line=$(echo "$out" | grep -E 'Total: [0-9]+' | tail -1)
  if [ -z "$line" ]; then failed=$((failed + 1)); continue; fi
  t=$(echo "$line" | sed -E 's/.*Total: ([0-9]+).*/\1/')
  e=$(echo "$line" | sed -E 's/.*Errors: ([0-9]+).*/\1/')
  f=$(echo "$line" | sed -E 's/.*Failed: ([0-9]+).*/\1/')
  s=$(echo "$line" | sed -E 's/.*Skipped: ([0-9]+).*/\1/')
  passed=$((passed + t - f - s)); failed=$((failed + f + e))
done
print_queue_stop
kill "$smtp_pid" 2>/dev/null; wait "$smtp_pid" 2>/dev/null; rm -rf "$smtp_dir"  # --- SMTP server stop ---
echo "$passed passed, $failed failed"
[ "$failed" -eq 0 ]
