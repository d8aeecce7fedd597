#!/usr/bin/env bash
# Start command: on first use lays out the stand-ins under run/ (a Mono registry holding the keys that the
# MSTS and Train Store installers write, an empty MSTS folder, regedit.exe), then starts the built program
# in run/ under Mono. Later starts keep the registry as earlier runs left it.
set -e
top=$(cd "$(dirname "$0")/.." && pwd)
run="$top/run"
if [ ! -d "$run/registry" ]; then
  mkdir -p "$run/MSTS" "$run/Store"
  mcs -out:"$run/regedit.exe" "$top/stubs/regedit.cs"
  msts="$run/registry/LocalMachine/software/microsoft/microsoft games/train simulator/1.0"
  store="$run/registry/LocalMachine/software/r.t. carden/train store"
  mkdir -p "$msts" "$store"
  echo "<values><value name=\"Path\" type=\"string\">$run/MSTS</value></values>" > "$msts/values.xml"
  cat > "$store/values.xml" <<XML
<values><value name="MSTS EXE Path" type="string">$run/MSTS/train.exe</value>
<value name="TS EXE Path" type="string">$top/stubs/store-tool.sh</value>
<value name="Store Path" type="string">$run/Store</value>
<value name="Everything Unstored" type="string">0</value></values>
XML
fi
cd "$run"
MONO_REGISTRY_PATH="$run/registry" MONO_IOMAP=all exec mono "$top/src/bin/Debug/net48/TrainStoreFrontEnd.exe"
