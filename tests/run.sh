#!/usr/bin/env bash
# Compila o programa, a biblioteca e os testes e roda os testes (no Linux, sob o Mono).
set -euo pipefail
cd "$(dirname "$0")/.."
dotnet test tests
