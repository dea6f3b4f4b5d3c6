#!/usr/bin/env bash
# The stand-in for a printer: CUPS with the cups-pdf virtual printer "PDF" as the default.
# Installs it when missing, starts cupsd when it is not running. Printed pages land as PDFs in ~/PDF (root: /root/PDF
# or /var/spool/cups-pdf/ANONYMOUS, as cups-pdf is set up).
command -v cupsd >/dev/null 2>&1 && [ -e /usr/lib/cups/backend/cups-pdf ] || {
    apt-get update -q && DEBIAN_FRONTEND=noninteractive apt-get install -y -q cups printer-driver-cups-pdf || exit 1; }
pgrep -x cupsd >/dev/null 2>&1 || { /usr/sbin/cupsd; sleep 1; }
lpstat -p PDF >/dev/null 2>&1 || lpadmin -p PDF -v cups-pdf:/ -m lsb/usr/cups-pdf/CUPS-PDF_noopt.ppd -E
lpadmin -d PDF
