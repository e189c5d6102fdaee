#!/bin/sh
# Starts a simulator stand-in as a process named NAME (X-Plane, FlightSimulator or Prepar3D):
# a copy of mono-sgen so named runs stubs/XPlaneStub. As X-Plane it serves UDP 127.0.0.1:49000;
# under the other names it only runs, for GameStatus and the SimConnect stand-ins to find.
# Build first: dotnet build stubs/XPlaneStub/XPlaneStub.csproj
NAME="${1:?usage: start-sim.sh X-Plane|FlightSimulator|Prepar3D}"
DIR="$(mktemp -d)"
cp /usr/bin/mono-sgen "$DIR/$NAME"
EXE="$(cd "$(dirname "$0")" && pwd)/XPlaneStub/bin/Debug/net48/XPlaneStub.exe"
[ "$NAME" = X-Plane ] && exec "$DIR/$NAME" "$EXE"
exec "$DIR/$NAME" "$EXE" wait
