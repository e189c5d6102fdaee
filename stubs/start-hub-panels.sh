#!/bin/sh
# Starts the hub with the serial panel stand-ins (stubs/SerialPanels/panels.py): SCENARIO feeds the
# panels, LOG (default ./panels.log) gets every frame and packet; the pty links COM3..COM8 sit
# beside the log. The hub runs in the current folder (its UpdateFiles\update_v103.zip is read here).
stubs="$(cd "$(dirname "$0")" && pwd)"
# the folder the csproj files build into: linux-arm64 on an Arm machine, else linux-x64
case "$(uname -m)" in aarch64|arm64) rid=linux-arm64 ;; *) rid=linux-x64 ;; esac
export MONO_IOMAP=all
export MONO_REGISTRY_PATH="${MONO_REGISTRY_PATH:-$HOME/.mono/registry}"
exec python3 "$stubs/SerialPanels/panels.py" "$1" "${2:-panels.log}" -- \
    mono "$stubs/../002_CylaBex/src/CylaBex/bin/Debug/net48/$rid/ZalneRix.exe"
