#!/bin/sh
# Stand-in for the telematics server's database "dalrilin" (not served by any registry): creates or recreates it on the local cluster.
# Usage: create.sh [--demo]   (--demo loads demo.sql: account 1 "Demo", user demo/demo = role 1_demo)
# Needs PostgreSQL 15 + PostGIS 3 (apt: postgresql postgresql-15-postgis-3); run as root or as the postgres OS user.
# Env: DALRILIN_SERVER_PASSWORD (default dalrilin_server) = password of role dalrilin_server used by the server stand-in.
set -e
DIR=$(cd "$(dirname "$0")" && pwd)
DEMO=0; [ "$1" = "--demo" ] && DEMO=1
run() { if [ "$(id -un)" = postgres ]; then sh -c "$1"; else su postgres -c "$1"; fi; }

# cluster: create and start if needed; password logins over TCP on localhost
if [ "$(id -u)" = 0 ] && command -v pg_lsclusters >/dev/null; then
  pg_lsclusters -h | grep -q '^15 *main' || pg_createcluster 15 main >/dev/null
  HBA=/etc/postgresql/15/main/pg_hba.conf
  if ! grep -Eq '^host +all +all +127\.0\.0\.1/32 +(scram-sha-256|md5)' "$HBA"; then
    printf 'host all all 127.0.0.1/32 scram-sha-256\nhost all all ::1/128 scram-sha-256\n' > "$HBA.new"
    cat "$HBA" >> "$HBA.new" && mv "$HBA.new" "$HBA" && chown postgres "$HBA"
  fi
  pg_lsclusters -h | grep '^15 *main' | grep -q online || pg_ctlcluster 15 main start
  pg_ctlcluster 15 main reload
fi

cd /tmp
run "PGOPTIONS=-cclient_min_messages=warning psql -q -v ON_ERROR_STOP=1 -d postgres" >/dev/null <<SQL
SELECT pg_terminate_backend(pid) FROM pg_stat_activity WHERE datname = 'dalrilin' AND pid <> pg_backend_pid();
DROP DATABASE IF EXISTS dalrilin;
-- login roles of earlier builds
DO \$\$ DECLARE r text; BEGIN
  FOR r IN SELECT m.rolname FROM pg_roles m JOIN pg_auth_members a ON a.member = m.oid JOIN pg_roles g ON g.oid = a.roleid
           WHERE g.rolname = 'dalrilin_users' LOOP EXECUTE format('DROP ROLE %I', r); END LOOP;
  IF NOT EXISTS (SELECT FROM pg_roles WHERE rolname = 'dalrilin_server') THEN CREATE ROLE dalrilin_server LOGIN; END IF;
END \$\$;
ALTER ROLE dalrilin_server LOGIN PASSWORD '${DALRILIN_SERVER_PASSWORD:-dalrilin_server}';
CREATE DATABASE dalrilin;
SQL
cat "$DIR/schema.sql" "$DIR/functions.sql" | run "PGOPTIONS=-cclient_min_messages=warning psql -q -v ON_ERROR_STOP=1 -d dalrilin" >/dev/null
if [ $DEMO = 1 ]; then run "PGOPTIONS=-cclient_min_messages=warning psql -q -v ON_ERROR_STOP=1 -d dalrilin" < "$DIR/demo.sql" >/dev/null; fi
echo "database dalrilin ready"
