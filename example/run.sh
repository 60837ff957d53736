#!/usr/bin/env bash
# Starts the cross-promotion server stand-in on a loopback port (PORT, 5080 by default), runs the example
# with http_proxy pointed at it, commands from standard input, and stops the server after.
set -euo pipefail
cd "$(dirname "$0")/.."
port=${PORT:-5080}
for project in example/Example.csproj stubs/CrossPromoServer; do
    dotnet build -v q -nologo "$project" >/dev/null || dotnet build -nologo "$project" >&2
done
dotnet stubs/CrossPromoServer/bin/Debug/net10.0/CrossPromoServer.dll --urls "http://127.0.0.1:$port" --Logging:LogLevel:Default=Warning &
server=$!
trap 'kill $server' EXIT
until (: <"/dev/tcp/127.0.0.1/$port") 2>/dev/null; do sleep 0.2; done
http_proxy="http://127.0.0.1:$port" dotnet example/bin/Debug/net10.0/Example.dll
