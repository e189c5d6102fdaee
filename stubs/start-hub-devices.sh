#!/bin/sh
# Starts the hub under Mono with the USB HID device stand-ins (stubs/HidDevices): the first argument
# is the scenario file, HID_STANDIN_LOG names the log of output reports (default hid-devices.log).
# Build first: dotnet build stubs/HidDevices/HidDevices.csproj
scenario="$(realpath "$1")"; shift
cd "$(dirname "$0")/.."
# the folder the csproj files build into: linux-arm64 on an Arm machine, else linux-x64
case "$(uname -m)" in aarch64|arm64) rid=linux-arm64 ;; *) rid=linux-x64 ;; esac
export MONO_IOMAP=all
export MONO_REGISTRY_PATH="${MONO_REGISTRY_PATH:-$HOME/.mono/registry}"
mkdir -p "$MONO_REGISTRY_PATH/LocalMachine/system/currentcontrolset/enum"
exec mono stubs/HidDevices/bin/Debug/net48/$rid/HidDevices.exe "$scenario" "$@"
