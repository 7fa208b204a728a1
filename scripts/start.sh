#!/bin/bash
# Starts the site on http://127.0.0.1:8080/ (PORT to change it; FCGI_PORT, 9000, for the port between
# nginx and Mono): builds it, starts PostgreSQL in data/ on 127.0.0.1:5433 (loading db/schema.sql the
# first time), fastcgi-mono-server4 and nginx.
# Ctrl-C stops all, as does "scripts/start.sh stop" from another shell.
ROOT=$(cd "$(dirname "$0")/.." && pwd)
PORT=${PORT:-8080}
FCGI_PORT=${FCGI_PORT:-9000}
RUN=$ROOT/run
. "$ROOT/scripts/pg.sh"

stop() {
    [ -f "$RUN/nginx.pid" ] && nginx -c "$RUN/nginx.conf" -p "$RUN" -s stop 2>/dev/null
    [ -f "$RUN/mono.pid" ] && kill "$(cat "$RUN/mono.pid")" 2>/dev/null && rm -f "$RUN/mono.pid"
    pg_down "$ROOT/data/pg"
}
if [ "$1" = stop ]; then stop; exit 0; fi

set -e
dotnet build "$ROOT/src/Academics.csproj"
mkdir -p "$RUN/tmp" "$ROOT/data"
pg_up "$ROOT/data/pg" 5433
trap 'stop; exit 0' INT TERM
cat > "$RUN/nginx.conf" <<CONF
pid $RUN/nginx.pid;
error_log $RUN/nginx-error.log;
events {}
http {
    access_log $RUN/nginx-access.log;
    client_body_temp_path $RUN/tmp/body;
    fastcgi_temp_path $RUN/tmp/fastcgi;
    proxy_temp_path $RUN/tmp/proxy;
    uwsgi_temp_path $RUN/tmp/uwsgi;
    scgi_temp_path $RUN/tmp/scgi;
    include /etc/nginx/mime.types;
    client_max_body_size 20m;
    server {
        listen 127.0.0.1:$PORT;
        root $ROOT/src;
        index Default.aspx;
        location / {
            fastcgi_pass 127.0.0.1:$FCGI_PORT;
            include /etc/nginx/fastcgi_params;
            fastcgi_param PATH_INFO "";
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
        }
    }
}
CONF
MONO_IOMAP=all fastcgi-mono-server4 /applications=/:"$ROOT/src" /socket=tcp:127.0.0.1:$FCGI_PORT > "$RUN/mono.log" 2>&1 &
echo $! > "$RUN/mono.pid"
nginx -c "$RUN/nginx.conf" -p "$RUN"
echo "Academics is served on http://127.0.0.1:$PORT/ (Ctrl-C stops it)"
wait
