#!/usr/bin/env bash
# Builds everything, the stand-ins included, and runs all tests under Xvfb and Mono.
set -eu -o pipefail
cd "$(dirname "$0")"
mkdir -p build/test-run
cc -shared -fPIC -o build/libmodemlines.so stubs/gps-receiver/modemlines.c -ldl
cc -shared -fPIC -o build/libcoredll.so stubs/coredll/coredll.c -lpthread
dotnet build -nologo -v q VelvizaGps/example/Example.csproj
dotnet build -nologo -v q tests/VelvizaGps.Tests/VelvizaGps.Tests.csproj
packages=$(dotnet nuget locals global-packages --list | sed 's/^global-packages: //')
rm -rf build/test-run/*
cd build/test-run
xvfb-run -a env MONO_IOMAP=all MONO_REGISTRY_PATH="$PWD/registry" LD_LIBRARY_PATH="$PWD/.." \
	LD_PRELOAD="$PWD/../libmodemlines.so" \
	mono "$packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" \
	../../tests/VelvizaGps.Tests/bin/Debug/net48/VelvizaGps.Tests.dll -noshadow "$@" | tee output.txt
# The runner's totals as one line: N passed, N failed
sed -n 's/.*Total: \([0-9]*\), Errors: \([0-9]*\), Failed: \([0-9]*\), Skipped: \([0-9]*\).*/\1 \2 \3 \4/p' output.txt |
	awk '{ printf "tests: %d passed, %d failed, %d skipped\n", $1 - $2 - $3 - $4, $2 + $3, $4 }'
