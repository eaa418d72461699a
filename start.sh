#!/usr/bin/env bash
# The start: builds, brings up the server stand-in (stubs/Server) on 127.0.0.1, then runs the game
# (example/) reaching it through http_proxy and https_proxy, trusting the certificate that the stand-in
# writes at its start (SSL_CERT_FILE). Typed commands come from standard input (README).
set -e
cd "$(dirname "$0")"
port=${PORT:-5080}
for project in example/Example.csproj stubs/Server/Server.csproj; do
    log=$(dotnet build "$project" -nologo -v q) || { echo "$log" >&2; exit 1; }
done
dotnet stubs/Server/bin/Debug/net10.0/Server.dll --urls "http://127.0.0.1:$port" >/dev/null &
server=$!
trap 'kill $server' EXIT
until (echo > "/dev/tcp/127.0.0.1/$port") 2>/dev/null; do sleep 0.2; done
http_proxy="http://127.0.0.1:$port" https_proxy="http://127.0.0.1:$port" no_proxy= \
    SSL_CERT_FILE=stubs/Server/bin/Debug/net10.0/server.pem dotnet example/bin/Debug/net10.0/Example.dll
