#!/usr/bin/env bash
# Builds the library, the program and the stand-ins in stubs/, then runs the tests under Mono.
# Installs what a fresh Debian machine lacks (mono-complete, xvfb, xauth, gcc, make).
set -e
cd "$(dirname "$0")"
missing=""
command -v mono >/dev/null || missing="$missing mono-complete"
command -v xvfb-run >/dev/null || missing="$missing xvfb"
command -v xauth >/dev/null || missing="$missing xauth"
command -v gcc >/dev/null || missing="$missing gcc"
command -v make >/dev/null || missing="$missing make"
if [ -n "$missing" ]; then
    apt-get update -qq
    DEBIAN_FRONTEND=noninteractive apt-get install -y -qq $missing >/dev/null
fi
make -s -C stubs/device
dotnet build -nologo -v q 001_SmsSync2/SmsSync2.csproj
[ "$1" = "--no-test" ] && exit 0
export LD_LIBRARY_PATH="$PWD/stubs/device/lib${LD_LIBRARY_PATH:+:$LD_LIBRARY_PATH}" MONO_IOMAP=all
log="${SMSSYNC_TEST_LOG:-$(mktemp)}"
# -noreset: a display that resets when its last client leaves drops the next one that connects.
timeout 1200 xvfb-run -a -s -noreset dotnet test tests/SmsSync.Tests/SmsSync.Tests.csproj --logger "console;verbosity=normal" 2>&1 | tee "$log"
status=${PIPESTATUS[0]}
grep -E "^\s*(Passed|Failed|Total tests|Skipped):?" "$log" | tail -4 >&2 || true
exit $status
