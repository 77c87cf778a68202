#!/usr/bin/env bash
# Builds the program and the tests, starts a local IMAP server for the upload tests, and runs all
# tests under Mono on a virtual screen.
set -u
cd "$(dirname "$0")/.."
dotnet build tests/Tests.csproj -v q -nologo || exit 1
export MONO_IOMAP=all
export WELNELIX_TEST_ROOT=$(mktemp -d)
# The form keeps its report, work and export folders under the user data folder: a fresh one.
export XDG_DATA_HOME="$WELNELIX_TEST_ROOT/data"
# The local IMAP server (tests/imap.sh) listens on 127.0.0.1 only.
bash tests/imap.sh start "$WELNELIX_TEST_ROOT/imap" || echo "IMAP server did not start"
runner=$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')xunit.runner.console/2.9.3/tools/net48/xunit.console.exe
xvfb-run -a mono "$runner" tests/bin/Debug/net48/Tests.dll -parallel none -noshadow "$@"
rc=$?
bash tests/imap.sh stop "$WELNELIX_TEST_ROOT/imap"
exit $rc
