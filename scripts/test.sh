#!/usr/bin/env bash
# Builds Enterprise.sln and runs all tests under Mono with Xvfb; installs Mono and Xvfb from Debian's packages
# when they are missing.
set -euo pipefail
cd "$(dirname "$0")/.."
need=()
command -v mono >/dev/null || need+=(mono-devel)
[ -e /usr/lib/mono/4.5/System.Windows.Forms.dll ] || need+=(libmono-system-windows-forms4.0-cil)
command -v xvfb-run >/dev/null || need+=(xvfb)
command -v xauth >/dev/null || need+=(xauth)
if [ ${#need[@]} -gt 0 ]; then
  sudo=""; [ "$(id -u)" = 0 ] || sudo=sudo
  $sudo apt-get update -qq
  DEBIAN_FRONTEND=noninteractive $sudo apt-get install -y -qq "${need[@]}"
fi
export MONO_IOMAP=all
dotnet build Enterprise.sln
xvfb-run -a dotnet test tests/Enterprise.Tests/Enterprise.Tests.csproj --no-build --blame-hang-timeout 5m
