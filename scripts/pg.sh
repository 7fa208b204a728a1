# PostgreSQL helpers for start.sh and test.sh (sourced): a cluster of the project's own in a folder.
PGBIN=$(ls -d /usr/lib/postgresql/*/bin | sort -V | tail -1)

# as_pg CMD...: runs a PostgreSQL program, as the postgres user when this script runs as root
as_pg() {
    if [ "$(id -u)" = 0 ]; then runuser -u postgres -- "$@"; else "$@"; fi
}

# pg_up DIR PORT: starts the cluster in DIR on 127.0.0.1:PORT, making it and the database cap
# (with db/schema.sql) the first time
pg_up() {
    local dir=$1 port=$2 new=
    if [ ! -f "$dir/PG_VERSION" ]; then
        mkdir -p "$dir"
        [ "$(id -u)" = 0 ] && chown postgres "$dir"
        as_pg "$PGBIN/initdb" -A trust -U postgres -D "$dir" >/dev/null
        new=1
    fi
    as_pg "$PGBIN/pg_ctl" -D "$dir" status >/dev/null 2>&1 ||
        as_pg "$PGBIN/pg_ctl" -D "$dir" -l "$dir/server.log" -w start -o "-p $port -k $dir -c listen_addresses=127.0.0.1" >/dev/null
    if [ -n "$new" ]; then
        "$PGBIN/psql" -q -h 127.0.0.1 -p "$port" -U postgres -c "create database cap"
        "$PGBIN/psql" -q -h 127.0.0.1 -p "$port" -U postgres -d cap -v ON_ERROR_STOP=1 -f "$ROOT/db/schema.sql"
    fi
}

pg_down() {
    as_pg "$PGBIN/pg_ctl" -D "$1" -m fast stop >/dev/null 2>&1 || true
}
