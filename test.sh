#!/usr/bin/env bash
# Installs what is missing (Debian's Mono with its Windows Forms, and Xvfb), builds everything and
# runs all tests; ends with a line 'N passed, N failed' and exits non-zero on any failure.
set -eu -o pipefail
cd "$(dirname "$0")"
if [ ! -e /usr/lib/mono/4.5/Facades/netstandard.dll ] || [ ! -d /usr/lib/mono/gac/System.Windows.Forms ] \
    || ! command -v xvfb-run >/dev/null || ! command -v xauth >/dev/null; then
    apt-get update -qq
    DEBIAN_FRONTEND=noninteractive apt-get install -y -qq mono-devel libmono-system-windows-forms4.0-cil xvfb xauth >/dev/null
fi
dotnet build Box2015App.sln -nologo -v quiet
runner="${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
log=$(mktemp)
status=0
xvfb-run -a -s "-ac" mono "$runner" tests/Box2015App.Tests/bin/Debug/net48/Box2015App.Tests.dll -parallel none | tee "$log" || status=$?
read -r total errors failed skipped <<< "$(grep -o 'Total: [0-9]*, Errors: [0-9]*, Failed: [0-9]*, Skipped: [0-9]*' "$log" | tr -dc '0-9 ' || echo '0 1 0 0')"
rm -f "$log"
echo "$((total - failed - skipped)) passed, $((failed + errors)) failed"
exit $status
