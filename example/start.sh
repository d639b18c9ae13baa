#!/usr/bin/env bash
# The start: the game server stand-in on 127.0.0.1 and the game against it. The game's commands
# come from standard input; arguments (--reward N) go to the server.
set -e
cd "$(dirname "$0")/.."
dotnet build -v q stubs/GameServer/GameServer.csproj
dotnet build -v q example/example.csproj
dotnet stubs/GameServer/bin/Debug/net10.0/GameServer.dll "$@" &
SERVER=$!
trap 'kill $SERVER 2>/dev/null' EXIT
sleep 1
kill -0 $SERVER 2>/dev/null || { echo "the server stand-in did not start: ports 8203 to 8205 in use?" >&2; exit 1; }
GAME_SERVER_IP=127.0.0.1 dotnet example/bin/Debug/net10.0/example.dll
