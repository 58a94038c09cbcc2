#!/bin/bash
# Stand-in for the removable media the editor exchanges sets with: a USB stick, a connected T3,
# T3 ToGo or T3 micro, each a loop-mounted ext2 image at /media/NAME holding the marker files the
# editor looks for at a drive's root. Mono lists such a mount in Environment.GetLogicalDrives, and
# stubs/System.Management reports it as a USB disk. Run as root.
#   device.sh add usb   NAME                  quabezo.id, kmd.id, Touchy3/SHEETS/set/, KMDgII/
#   device.sh add t3    NAME SERIAL           T3_SERIAL.info, T3sync_SERIAL/SET/
#   device.sh add togo  NAME SERIAL SETNAME   T3ToGo.info (<Folder>, <BoardSerial>), T3ToGo.id, Sheets/
#   device.sh add micro NAME SERIAL SETNAME   T3Micro.info (<Folder>, <BoardSerial>), t3micro.id, Sheets/
#   device.sh remove NAME                     unmount and delete the image
# SIZE_MB (default 64) sets the image size.
set -e
IMAGES=/var/lib/kmd-devices

info_xml()
{
    printf '<?xml version="1.0" encoding="utf-8"?>\n<DeviceInfo>\n  <Folder>\\%s\\</Folder>\n  <BoardSerial>%s</BoardSerial>\n</DeviceInfo>\n' "$1" "$2"
}

case "$1" in
    add)
        KIND=$2; NAME=$3; SERIAL=$4; SETNAME=${5:-Bladenset}
        [ -n "$NAME" ] || { echo "usage: $0 add usb|t3|togo|micro NAME [SERIAL [SETNAME]]" >&2; exit 2; }
        case "$KIND" in t3|togo|micro) [ -n "$SERIAL" ] || { echo "$KIND needs a SERIAL" >&2; exit 2; } ;; usb) ;; *) echo "unknown kind $KIND" >&2; exit 2 ;; esac
        MNT=/media/$NAME
        mountpoint -q "$MNT" && { echo "$MNT is already mounted" >&2; exit 1; }
        mkdir -p "$IMAGES" "$MNT"
        rm -f "$IMAGES/$NAME.img"
        truncate -s "${SIZE_MB:-64}M" "$IMAGES/$NAME.img"
        mkfs.ext2 -q -F -L "$NAME" "$IMAGES/$NAME.img"
        mount -o loop "$IMAGES/$NAME.img" "$MNT"
        rmdir "$MNT/lost+found" 2>/dev/null || true
        case "$KIND" in
            usb)
                touch "$MNT/quabezo.id" "$MNT/kmd.id"
                mkdir -p "$MNT/Touchy3/SHEETS/set" "$MNT/KMDgII" ;;
            t3)
                info_xml "$SETNAME" "$SERIAL" > "$MNT/T3_$SERIAL.info"
                mkdir -p "$MNT/T3sync_$SERIAL/SET" ;;
            togo)
                info_xml "$SETNAME" "$SERIAL" > "$MNT/T3ToGo.info"
                touch "$MNT/T3ToGo.id"
                mkdir -p "$MNT/Sheets" ;;
            micro)
                info_xml "$SETNAME" "$SERIAL" > "$MNT/T3Micro.info"
                touch "$MNT/t3micro.id"
                mkdir -p "$MNT/Sheets" ;;
        esac
        chmod -R a+rwX "$MNT"
        echo "$KIND mounted at $MNT ($(losetup -j "$IMAGES/$NAME.img" | cut -d: -f1))" ;;
    remove)
        NAME=$2
        [ -n "$NAME" ] || { echo "usage: $0 remove NAME" >&2; exit 2; }
        if mountpoint -q "/media/$NAME"; then umount "/media/$NAME"; fi
        rmdir "/media/$NAME" 2>/dev/null || true
        rm -f "$IMAGES/$NAME.img"
        echo "removed $NAME" ;;
    *)
        sed -n '2,13p' "$0" | sed 's/^# \{0,1\}//'
        exit 2 ;;
esac
