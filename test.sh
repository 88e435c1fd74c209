#!/usr/bin/env bash
# Builds the library, the stand-ins and the tests, starts the SQL Server stand-in on loopback,
# and runs every test under Mono inside xvfb-run. Exits non-zero when a test fails.
set -euo pipefail
cd "$(dirname "$0")"

dotnet build stubs/SqlServer -c Release -nologo -v q
dotnet build tests/QuavaVex.Tests -c Release -nologo -v q

port=${SQL_STANDIN_PORT:-14330}
dotnet stubs/SqlServer/bin/Release/net10.0/SqlServer.dll "$port" &
server=$!
trap 'kill $server 2>/dev/null || true' EXIT
for _ in $(seq 50); do (exec 3<>/dev/tcp/127.0.0.1/"$port") 2>/dev/null && break; sleep 0.2; done
export QUAVAVEX_SQL="Data Source=127.0.0.1,$port;User ID=sa;Password=stand-in;Encrypt=false;Pooling=false"

runner=$(find "${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48" -name xunit.console.exe)
cd tests/QuavaVex.Tests/bin/Release/net48
set +e
xvfb-run -a mono "$runner" QuavaVex.Tests.dll "$@" | tee test-output.txt
status=${PIPESTATUS[0]}
set -e
# The plain closing line: "N passed, N failed".
awk '/Total: [0-9]+/ { gsub(",", ""); for (i = 1; i <= NF; i++) { if ($i == "Total:") t = $(i + 1); if ($i == "Errors:") e = $(i + 1); if ($i == "Failed:") f = $(i + 1); if ($i == "Skipped:") s = $(i + 1) } }
     END { printf "%d passed, %d failed, %d skipped\n", t - f - e - s, f + e, s }' test-output.txt
exit "$status"
