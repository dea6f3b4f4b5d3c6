#!/usr/bin/env bash
# Installs PostgreSQL from Debian when it is missing, starts its cluster on loopback and creates the
# role and database that the data library's example and tests use. Safe to run again.
# Names come from the environment (the same variables the tests read):
#   DATA_DB_NAME (galroro_data), DATA_DB_USER (galroro), DATA_DB_PASSWORD (galroro)
set -euo pipefail

DB_NAME="${DATA_DB_NAME:-galroro_data}"
DB_USER="${DATA_DB_USER:-galroro}"
DB_PASSWORD="${DATA_DB_PASSWORD:-galroro}"

if ! ls /usr/lib/postgresql/*/bin/postgres >/dev/null 2>&1; then
    apt-get update -q
    DEBIAN_FRONTEND=noninteractive apt-get install -y -q postgresql
fi

PG_VER="$(ls /usr/lib/postgresql | sort -V | tail -n 1)"
if ! pg_lsclusters -h | awk -v v="$PG_VER" '$1 == v && $2 == "main" { f = 1 } END { exit !f }'; then
    pg_createcluster "$PG_VER" main
fi
if ! pg_ctlcluster "$PG_VER" main status >/dev/null 2>&1; then
    pg_ctlcluster "$PG_VER" main start -- -o "-c listen_addresses=127.0.0.1"
fi
PG_PORT="$(pg_lsclusters -h | awk -v v="$PG_VER" '$1 == v && $2 == "main" { print $3 }')"

for i in $(seq 1 30); do
    pg_isready -q -h 127.0.0.1 -p "$PG_PORT" && break
    sleep 1
done

cd /
runuser -u postgres -- psql -q -v ON_ERROR_STOP=1 -p "$PG_PORT" -v db="$DB_NAME" -v usr="$DB_USER" -v pw="$DB_PASSWORD" <<'SQL'
SELECT format('CREATE ROLE %I LOGIN', :'usr') WHERE NOT EXISTS (SELECT 1 FROM pg_roles WHERE rolname = :'usr') \gexec
ALTER ROLE :"usr" WITH LOGIN PASSWORD :'pw';
SELECT format('CREATE DATABASE %I OWNER %I', :'db', :'usr') WHERE NOT EXISTS (SELECT 1 FROM pg_database WHERE datname = :'db') \gexec
SQL
echo "PostgreSQL $PG_VER on 127.0.0.1:$PG_PORT, database $DB_NAME, role $DB_USER"
