#!/usr/bin/env bash
# Builds the program, starts the cloud stand-in in the background, opens the account summary
# and stops the stand-in when the window closes.
# Usage: bash host/start.sh [startDate endDate]   (yyyy-MM-dd; default the last 30 days)
# The stand-in listens on 127.0.0.1:$EHO_PORT (default: 5080, else the next free port).
set -e
cd "$(dirname "$0")/.."

dotnet build stubs/EhoCloud/EhoCloud.csproj -nologo -v q
dotnet build host/Host.csproj -nologo -v q

port_in_use() { (exec 3<>"/dev/tcp/127.0.0.1/$1") 2>/dev/null; }

if [ -z "$EHO_PORT" ]; then
    EHO_PORT=5080
    while port_in_use "$EHO_PORT"; do EHO_PORT=$((EHO_PORT + 1)); done
fi
export EHO_PORT

mono stubs/EhoCloud/bin/Debug/net48/EhoCloud.exe "$EHO_PORT" stubs/EhoCloud/data &
CLOUD_PID=$!
trap 'kill "$CLOUD_PID" 2>/dev/null || true' EXIT

# Wait until the stand-in answers (at most 30 s).
for i in $(seq 1 60); do
    if port_in_use "$EHO_PORT"; then break; fi
    if ! kill -0 "$CLOUD_PID" 2>/dev/null; then echo "cloud stand-in did not start" >&2; exit 1; fi
    sleep 0.5
done
port_in_use "$EHO_PORT" || { echo "cloud stand-in does not answer on port $EHO_PORT" >&2; exit 1; }

mono host/bin/Debug/net48/Host.exe "$@"
