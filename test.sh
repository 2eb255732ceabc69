#!/usr/bin/env bash
# Builds everything, the stand-ins included, and runs all tests under Xvfb and Mono.
set -eu
cd "$(dirname "$0")"
mkdir -p build/test-run
cc -shared -fPIC -o build/libmodemlines.so stubs/gps-receiver/modemlines.c -ldl
cc -shared -fPIC -o build/libcoredll.so stubs/coredll/coredll.c -lpthread
dotnet build -nologo -v q 001_VelvizaGps/example/Example.csproj
dotnet build -nologo -v q tests/VelvizaGps.Tests/VelvizaGps.Tests.csproj
packages=$(dotnet nuget locals global-packages --list | sed 's/^global-packages: //')
rm -rf build/test-run/*
cd build/test-run
xvfb-run -a env MONO_IOMAP=all MONO_REGISTRY_PATH="$PWD/registry" LD_LIBRARY_PATH="$PWD/.." \
	LD_PRELOAD="$PWD/../libmodemlines.so" \
	mono "$packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" \
	../../tests/VelvizaGps.Tests/bin/Debug/net48/VelvizaGps.Tests.dll -noshadow "$@"
