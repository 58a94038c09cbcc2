#!/bin/bash
# Stand-in for a printer: Debian's CUPS with its PDF printer (cups-pdf) as the default printer, so
# whatever the editor prints is written as a PDF to ~/PDF of the printing user (root: /root/PDF).
# Run as root; starts cupsd when it is not running (no service manager here).
set -e
if ! command -v cupsd >/dev/null || [ ! -x /usr/lib/cups/backend/cups-pdf ]; then
    apt-get update -qq && apt-get install -y -qq cups cups-client printer-driver-cups-pdf >/dev/null
fi
if ! lpstat -r 2>/dev/null | grep -qx "scheduler is running"; then
    mkdir -p /run/cups
    cupsd
    for i in $(seq 1 20); do lpstat -r 2>/dev/null | grep -qx "scheduler is running" && break; sleep 0.5; done
fi
PPD=$(lpinfo -m | awk '/CUPS-PDF/ {print $1; exit}')
lpadmin -p PDF -v cups-pdf:/ -m "$PPD" -E
lpadmin -d PDF
lpstat -d
