#!/usr/bin/env bash
# Starts the game server's stand-in in the background, then the game (commands on standard input);
# stops the server when the game ends.
set -euo pipefail
cd "$(dirname "$0")/.."
dotnet build Game.sln -nologo -v q >&2
dotnet stubs/GameServer/bin/Debug/net10.0/GameServer.dll >&2 &
server=$!
trap 'kill $server 2>/dev/null' EXIT
sleep 1
dotnet start/bin/Debug/net10.0/Start.dll
