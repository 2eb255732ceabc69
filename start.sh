#!/usr/bin/env bash
# Starts the stand-in GPS receiver at COM3 with the NMEA log, then the program under Mono with the
# stand-in registry and the modem-line library. Needs a display: DISPLAY, or run it under xvfb-run -a.
set -eu
cd "$(dirname "$0")"
run=run
mkdir -p "$run" build
cc -shared -fPIC -o build/libmodemlines.so stubs/gps-receiver/modemlines.c -ldl
dotnet build -nologo -v q WinMobileGPSYieldMapper/WinMobileGPSYieldMapper.csproj
[ -e "$run/registry" ] || stubs/registry/write-registry.sh "$run/registry" "$run/install"
# The first start connects to the stand-in at COM3, 4800; Connect saves other settings here.
[ -e "$run/install/GPSSettings.dat" ] || printf 'Y\n3\n4800\n' > "$run/install/GPSSettings.dat"
(cd "$run" && exec python3 ../stubs/gps-receiver/receiver.py COM3 ../stubs/gps-receiver/field.nmea) &
receiver=$!
trap 'kill $receiver 2>/dev/null; wait $receiver 2>/dev/null' EXIT
sleep 1
cd "$run"
MONO_IOMAP=all MONO_REGISTRY_PATH="$PWD/registry" LD_PRELOAD="$PWD/../build/libmodemlines.so" \
	mono ../WinMobileGPSYieldMapper/bin/Debug/net48/WinMobileGPSYieldMapper.exe
