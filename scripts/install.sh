#!/bin/bash
# Installs what the site needs on a Debian machine with the .NET SDK: Mono with its FastCGI server,
# nginx, PostgreSQL and Chromium from Debian, and jQuery / jQuery UI from the npm registry, copied
# into src/Scripts/lib/. Safe to run again.
set -e
ROOT=$(cd "$(dirname "$0")/.." && pwd)
PACKAGES="mono-complete mono-fastcgi-server4 nginx-light postgresql chromium"
if ! dpkg -s $PACKAGES >/dev/null 2>&1; then
    apt-get update
    DEBIAN_FRONTEND=noninteractive apt-get install -y $PACKAGES
fi
if [ ! -f "$ROOT/src/Scripts/lib/jquery-ui.js" ]; then
    cd "$ROOT"
    npm install --no-save --no-package-lock jquery@1.12.4 jquery-ui-dist@1.12.1
    mkdir -p src/Scripts/lib
    cp node_modules/jquery/dist/jquery.js src/Scripts/lib/jquery.js
    cp -r node_modules/jquery-ui-dist/jquery-ui.js node_modules/jquery-ui-dist/jquery-ui.css node_modules/jquery-ui-dist/images src/Scripts/lib/
fi
