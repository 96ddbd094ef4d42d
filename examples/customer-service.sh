#!/usr/bin/env bash
# Starts the CustomerService stand-in (stubs/CustomerServiceStub) on 127.0.0.1 and runs the example against it.
set -e
cd "$(dirname "$0")/.."
dotnet build -nologo -v q examples/CustomerServiceExample/CustomerServiceExample.csproj
dotnet build -nologo -v q stubs/CustomerServiceStub/CustomerServiceStub.csproj
port=${PORT:-8731}
mono stubs/CustomerServiceStub/bin/Debug/net48/CustomerServiceStub.exe "$port" "${REPORTS:-/tmp/customer-service-reports}" &
stub=$!
trap 'kill $stub' EXIT
sleep 2
mono examples/CustomerServiceExample/bin/Debug/net48/CustomerServiceExample.exe "http://127.0.0.1:$port/CustomerService/CustomerService.asmx"
sleep 1
