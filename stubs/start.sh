#!/usr/bin/env bash
# Stand-ins for the outside services (telematics server, map web services, PostgreSQL database; none is reachable here): starts them all.
# Usage: stubs/start.sh [--services-only]   (run as root; idempotent: what already answers is left running)
# PostgreSQL 15 cluster "main" (created if missing), database dalrilin with the demo data (stubs/database/create.sh --demo when missing),
# telematics server stand-in on 127.0.0.1:$DALRILIN_SERVER_PORT (7011), map web services on 127.0.0.1:$DALRILIN_MAP_PORT (7080).
# Logs and pids: /tmp/dalrilin-stubs/.
set -uo pipefail
STUBS=$(cd "$(dirname "$0")" && pwd)
ROOT=$(dirname "$STUBS")
LOGS=/tmp/dalrilin-stubs
SERVER_PORT=${DALRILIN_SERVER_PORT:-7011}
MAP_PORT=${DALRILIN_MAP_PORT:-7080}
mkdir -p "$LOGS"

up() { (exec 3<>"/dev/tcp/127.0.0.1/$1") 2>/dev/null; }
pg() { su postgres -c "psql -tAq -d postgres -c \"$1\"" 2>/dev/null; }

# PostgreSQL
if ! pg_lsclusters -h 2>/dev/null | grep -q '^15 *main'; then pg_createcluster 15 main >/dev/null || exit 1; fi
pg_lsclusters -h | grep '^15 *main' | grep -q online || pg_ctlcluster 15 main start || exit 1
for _ in $(seq 30); do pg "SELECT 1" | grep -q 1 && break; sleep 1; done
if [ "$(pg "SELECT 1 FROM pg_database WHERE datname = 'dalrilin'")" != 1 ]; then
    "$STUBS/database/create.sh" --demo || exit 1
fi

# the two programs
start() { # name port project-dir project
    if up "$2"; then echo "$1: already on 127.0.0.1:$2"; return 0; fi
    if ! dotnet build "$STUBS/$3/$4.csproj" -nologo -v q > "$LOGS/$1.build.log" 2>&1; then
        tail -n 30 "$LOGS/$1.build.log"; echo "$1: build failed (see $LOGS/$1.build.log)"; return 1
    fi
    (cd "$STUBS/$3/bin/Debug/net48" && setsid nohup mono "$4.exe" "$2" > "$LOGS/$1.log" 2>&1 < /dev/null & echo $! > "$LOGS/$1.pid")
    for _ in $(seq 60); do up "$2" && { echo "$1: started on 127.0.0.1:$2 (log $LOGS/$1.log)"; return 0; }; sleep 1; done
    cat "$LOGS/$1.log"; echo "$1: no answer on 127.0.0.1:$2"; return 1
}
start server "$SERVER_PORT" server Dalrilin.Server.Stub || exit 1
start mapservices "$MAP_PORT" mapservices Dalrilin.MapServices.Stub || exit 1

echo "export DALRILIN_MAP_SERVICES=http://127.0.0.1:$MAP_PORT"
if [ "${1:-}" != "--services-only" ]; then
    port=""; [ "$SERVER_PORT" = 7011 ] || port=" -p $SERVER_PORT"
    echo "cd $ROOT && xvfb-run -a mono 002_Dalrilin/bin/Debug/net48/Dalrilin.exe -h 127.0.0.1$port -U demo -W demo"
fi
exit 0
