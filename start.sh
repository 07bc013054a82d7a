#!/usr/bin/env bash
# Starts the backend replacement (stubs/server) on loopback and the app (host/) pointed at it.
# Commands are read from standard input, one a line; the end of input quits. PORT picks the server's port.
set -e
cd "$(dirname "$0")"
dotnet build stubs/server -nologo -v q > /dev/null
dotnet build host -nologo -v q > /dev/null
port=${PORT:-5080}
dotnet stubs/server/bin/Debug/net10.0/Server.dll --urls "http://127.0.0.1:$port" &
server=$!
trap 'kill $server 2> /dev/null' EXIT
for i in $(seq 50); do
	(exec 3<> "/dev/tcp/127.0.0.1/$port") 2> /dev/null && break
	sleep 0.2
done
UNITY_WWW_BASE="http://127.0.0.1:$port" dotnet host/bin/Debug/net10.0/Host.dll
