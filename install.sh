#!/bin/bash
# Installs the built drivers and file filters into the driver-info folder, as the product's
# installer would: copies their .driverinfo, .filterinfo and plate-type files there, then lets
# the project's own installer classes (001 and 006 CommonInstaller) rewrite their paths.
set -e
cd "$(dirname "$0")/bin"
DRV=/F50C2F3D-1A47-4465-89E2-9F0B5205D4BB
mkdir -p "$DRV"
cp *.filterinfo "$DRV"/
mono InstallerHost.exe CSVFilter.dll CSVFilter.dll
if ls *.driverinfo >/dev/null 2>&1; then
    cp *.driverinfo "$DRV"/
    [ -d PlateTypes ] && cp -r PlateTypes "$DRV"/
    # The installer searches Drivers/ beside the driver for an old copy; Mono needs it to exist.
    mkdir -p Drivers
    mono InstallerHost.exe BusinessLayer.dll SimulatedDriver.dll
fi
