#!/usr/bin/env bash
# Stand-in for the registry values that the installer and the device's GPS settings would hold,
# written as Mono's file registry (MONO_REGISTRY_PATH=REGISTRY_DIR):
#   HKLM\Software\Velviza Systems\FRS            InstallDir = INSTALL_DIR
#   HKLM\System\CurrentControlSet\GPS Intermediate Driver\Drivers
#                                                CurrentDriver = GpsReceiver
#   ...\Drivers\GpsReceiver                      CommPort = COM3:, BaudRate = 4800
# Usage: write-registry.sh REGISTRY_DIR INSTALL_DIR
set -eu
machine="$1/LocalMachine"
frs="$machine/software/velviza systems/frs"
drivers="$machine/system/currentcontrolset/gps intermediate driver/drivers"
mkdir -p "$frs" "$drivers/gpsreceiver" "$2"
cat > "$frs/values.xml" <<XML
<values>
<value name="InstallDir" type="string">$(cd "$2" && pwd)</value>
</values>
XML
cat > "$drivers/values.xml" <<XML
<values>
<value name="CurrentDriver" type="string">GpsReceiver</value>
</values>
XML
cat > "$drivers/gpsreceiver/values.xml" <<XML
<values>
<value name="CommPort" type="string">COM3:</value>
<value name="BaudRate" type="int">4800</value>
</values>
XML
