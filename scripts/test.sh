#!/bin/bash
# Builds the site and runs the tests against a throwaway PostgreSQL cluster on 127.0.0.1:5434.
set -e
ROOT=$(cd "$(dirname "$0")/.." && pwd)
. "$ROOT/scripts/pg.sh"
DIR=$(mktemp -d /tmp/cap-test-pg.XXXXXX)
trap 'pg_down "$DIR"; rm -rf "$DIR"' EXIT
pg_up "$DIR" 5434
dotnet test "$ROOT/tests/Academics.Tests/Academics.Tests.csproj"
