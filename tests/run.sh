#!/usr/bin/env bash
# Compila tudo, inicia o stand-in da API em 127.0.0.1:5199, roda os testes (no Linux, sob o Mono) e para o stand-in.
set -euo pipefail
cd "$(dirname "$0")/.."
dotnet build stubs/ApiAtivacaoStub
dotnet stubs/ApiAtivacaoStub/bin/Debug/net10.0/ApiAtivacaoStub.dll --urls http://127.0.0.1:5199 > /dev/null &
stub=$!
trap 'kill $stub' EXIT
for _ in $(seq 50); do
    curl -s -o /dev/null http://127.0.0.1:5199/ && break
    sleep 0.2
done
dotnet test tests
