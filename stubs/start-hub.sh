#!/bin/sh
# Starts the hub under Mono. Mono keeps the machine registry in files under $MONO_REGISTRY_PATH;
# the Enum key that SerialManager walks (always present on Windows) is made here when missing.
cd "$(dirname "$0")/.."
# the folder the csproj files build into: linux-arm64 on an Arm machine, else linux-x64
case "$(uname -m)" in aarch64|arm64) rid=linux-arm64 ;; *) rid=linux-x64 ;; esac
export MONO_IOMAP=all
export MONO_REGISTRY_PATH="${MONO_REGISTRY_PATH:-$HOME/.mono/registry}"
mkdir -p "$MONO_REGISTRY_PATH/LocalMachine/system/currentcontrolset/enum"
exec mono 002_CylaBex/src/CylaBex/bin/Debug/net48/$rid/ZalneRix.exe "$@"
