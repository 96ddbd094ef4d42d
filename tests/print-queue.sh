# Print queue for the DataGridViewPrint test (U71), sourced by test.sh: Debian's CUPS with the cups-pdf
# backend (installed where missing, with poppler-utils for pdftotext), as a private cupsd in a temporary
# folder that listens on 127.0.0.1 (a free port) and a socket only, with one default queue "NordatorPDF" whose PDFs
# land in $NORDATOR_PDF_DIR. print_queue_start before the tests, print_queue_stop after.
print_queue_start() {
  if ! command -v cupsd >/dev/null || [ ! -e /usr/lib/cups/backend/cups-pdf ] || ! command -v pdftotext >/dev/null; then
    apt-get update -qq && DEBIAN_FRONTEND=noninteractive apt-get install -y -qq -o DPkg::Lock::Timeout=600 \
      cups printer-driver-cups-pdf poppler-utils >/dev/null || return 1
  fi
  pq_port=$(/usr/bin/python3 -c 'import socket; s = socket.socket(); s.bind(("127.0.0.1", 0)); print(s.getsockname()[1])')
  pq_dir=$(mktemp -d /tmp/nordator-cups.XXXXXX) && chmod 755 "$pq_dir" && mkdir "$pq_dir"/{spool,cache,state,log,pdf}
  printf '%s\n' "ServerRoot $pq_dir" "RequestRoot $pq_dir/spool" "CacheDir $pq_dir/cache" "StateDir $pq_dir/state" \
    "ErrorLog $pq_dir/log/error_log" "AccessLog $pq_dir/log/access_log" "PageLog $pq_dir/log/page_log" \
    "SystemGroup root" > "$pq_dir/cups-files.conf"
  printf '%s\n' "Listen 127.0.0.1:$pq_port" "Listen $pq_dir/cups.sock" "Browsing No" "WebInterface No" \
    "<Location />" "Order allow,deny" "Allow 127.0.0.1" "</Location>" > "$pq_dir/cupsd.conf"
  # cups-pdf reads its per-queue settings only from /etc/cups; print_queue_stop removes the file.
  printf '%s\n' "Out $pq_dir/pdf" "Log $pq_dir/log" > /etc/cups/cups-pdf-NordatorPDF.conf
  cupsd -f -c "$pq_dir/cupsd.conf" -s "$pq_dir/cups-files.conf" & pq_pid=$!
  for _ in $(seq 50); do [ -S "$pq_dir/cups.sock" ] && break; sleep 0.2; done
  CUPS_SERVER="$pq_dir/cups.sock" lpadmin -p NordatorPDF -E -v cups-pdf:/NordatorPDF \
    -m lsb/usr/cups-pdf/CUPS-PDF_opt.ppd 2>/dev/null && CUPS_SERVER="$pq_dir/cups.sock" lpadmin -d NordatorPDF || return 1
  export CUPS_SERVER=127.0.0.1:$pq_port NORDATOR_PDF_DIR="$pq_dir/pdf"
}

print_queue_stop() {
  [ -n "${pq_pid:-}" ] && kill "$pq_pid" && wait "$pq_pid" 2>/dev/null
  rm -f /etc/cups/cups-pdf-NordatorPDF.conf
  [ -n "${pq_dir:-}" ] && rm -rf "$pq_dir"
  unset CUPS_SERVER NORDATOR_PDF_DIR
}
