#!/usr/bin/env bash
# Builds the site and serves it on http://127.0.0.1:${PORT:-8080}/ with fastcgi-mono-server4 behind nginx.
# Ctrl-C stops both. SURGICALNOTES_DB may point the site at another database file (made when missing).
set -euo pipefail
cd "$(dirname "$0")"
ROOT=$PWD
PORT=${PORT:-8080}
FCGI=${FCGI_PORT:-$((PORT + 1000))}
RUN=${RUN_DIR:-$ROOT/.run/$PORT}
[ "${SKIP_BUILD:-}" = 1 ] || dotnet build SurgicalNotes.csproj -nologo -v q
if [ ! -d site/lib/jquery ]; then
  [ -d node_modules/jquery ] || npm install --no-audit --no-fund --silent
  mkdir -p site/lib/jquery site/lib/bootstrap
  cp node_modules/jquery/dist/jquery.min.js site/lib/jquery/
  cp -r node_modules/bootstrap/dist/css node_modules/bootstrap/dist/js node_modules/bootstrap/dist/fonts site/lib/bootstrap/
fi
mkdir -p "$RUN/tmp" site/upload
sed -e "s#@RUN@#$RUN#g; s#@PORT@#$PORT#g; s#@FCGI@#$FCGI#g; s#@SITE@#$ROOT/site#g" conf/nginx.conf > "$RUN/nginx.conf"
export MONO_IOMAP=all TMPDIR="$RUN/tmp"
fastcgi-mono-server4 --applications=/:"$ROOT/site" --socket=tcp:127.0.0.1:"$FCGI" --printlog=false > "$RUN/fastcgi.log" 2>&1 &
MONO_PID=$!
nginx -c "$RUN/nginx.conf" -p "$RUN" &
NGINX_PID=$!
trap 'kill $NGINX_PID $MONO_PID 2>/dev/null; wait 2>/dev/null; exit 0' INT TERM EXIT
echo "SurgicalNotes on http://127.0.0.1:$PORT/ (Ctrl-C stops)"
wait
