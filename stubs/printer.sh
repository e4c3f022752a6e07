#!/usr/bin/env bash
# Printer stand-in: these machines have no printer, so this sets up a PDF printer from Debian's
# cups + printer-driver-cups-pdf (apt-get install -y cups printer-driver-cups-pdf). It starts
# cupsd if it is not running, adds the queue PDF and makes it the default. Printed pages land
# as PDF files in the printing user's ~/PDF (/root/PDF for root). Run as root; safe to run again.
set -euo pipefail
running() { LC_ALL=C lpstat -r 2>/dev/null | grep -qx 'scheduler is running'; }
if ! running; then
	/usr/sbin/cupsd
	for i in $(seq 50); do running && break; sleep 0.1; done
fi
lpstat -v PDF >/dev/null 2>&1 || lpadmin -p PDF -E -v cups-pdf:/ -P /usr/share/ppd/cups-pdf/CUPS-PDF_opt.ppd
lpadmin -d PDF
