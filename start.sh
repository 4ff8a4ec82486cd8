#!/usr/bin/env bash
# Builds what is missing, starts the online storage stand-in in the background and runs SmsSync2.exe
# under Mono with the device stand-ins of stubs/.
set -e
cd "$(dirname "$0")"
./build.sh --no-test
export LD_LIBRARY_PATH="$PWD/stubs/device/lib${LD_LIBRARY_PATH:+:$LD_LIBRARY_PATH}" MONO_IOMAP=all
export PATH="$PWD/stubs/programs:$PATH"  # the device's programs: poutlook.exe, iexplore.exe, autoprof.exe
export SMSSYNC_DEVICE="${SMSSYNC_DEVICE:-$HOME/.smssync-device}"
python3 stubs/server/server.py 8767 "${SMSSYNC_SERVER_DATA:-$PWD/stubs/server/data}" &
server=$!
trap 'kill $server 2>/dev/null' EXIT
run=""
[ -z "$DISPLAY" ] && run="xvfb-run -a -s -noreset"
$run mono 001_SmsSync2/bin/Debug/net48/SmsSync2.exe
