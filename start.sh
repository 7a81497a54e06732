#!/usr/bin/env bash
# Starts the ranking stand-in on a loopback port, then the game through the host, which reads commands
# from standard input. RANKING_PORT sets the port (8181 by default).
set -euo pipefail
cd "$(dirname "$0")"
port=${RANKING_PORT:-8181}
built=$(dotnet build -nologo -v q YukkuriAttack.slnx) || { echo "$built" >&2; exit 1; }
dotnet stubs/RankingServer/bin/Debug/net10.0/RankingServer.dll "$port" >/dev/null &
server=$!
trap 'kill $server' EXIT
dotnet stubs/SilverlightHost/bin/Debug/net10.0/SilverlightHost.dll "http://localhost:$port/ClientBin/YukkuriAttack.xap"
