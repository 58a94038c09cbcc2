#!/bin/bash
# Stand-in for a sound card: ALSA's null device as the default output, so playing a sound (Mono's
# SoundPlayer, aplay) runs to its end without hardware; the sound itself goes nowhere. Run as root.
set -e
if [ ! -e /usr/lib/x86_64-linux-gnu/libasound.so.2 ] && ! ldconfig -p | grep -q libasound.so.2; then
    apt-get update -qq && apt-get install -y -qq libasound2 alsa-utils >/dev/null
fi
cat > /etc/asound.conf <<'CONF'
pcm.!default {
    type null
}
CONF
echo "ALSA default output: null device (/etc/asound.conf)"
