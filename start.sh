#!/bin/bash
# Builds the site and serves it on http://127.0.0.1:$PORT (8080 when unset): fastcgi-mono-server4
# behind nginx, whose config, temp folders and pid go in a temp folder. Ctrl-C stops both.
set -e
cd "$(dirname "$0")"
PORT=${PORT:-8080}
SITE=$(pwd)/src
dotnet build src/Welririx.Billing.csproj -nologo -v q
mkdir -p "$SITE/App_Data"
FASTCGI=$(python3 -c 'import socket; s = socket.socket(); s.bind(("127.0.0.1", 0)); print(s.getsockname()[1])')
RUN=$(mktemp -d)
chmod 755 "$RUN"
cat > "$RUN/nginx.conf" <<CONF
worker_processes 1;
pid $RUN/nginx.pid;
error_log $RUN/error.log;
events {}
http {
  access_log off;
  client_body_temp_path $RUN/body;
  fastcgi_temp_path $RUN/fastcgi;
  proxy_temp_path $RUN/proxy;
  uwsgi_temp_path $RUN/uwsgi;
  scgi_temp_path $RUN/scgi;
  server {
    listen 127.0.0.1:$PORT;
    root $SITE;
    location / {
      fastcgi_pass 127.0.0.1:$FASTCGI;
      include /etc/nginx/fastcgi_params;
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
      fastcgi_param PATH_INFO "";
    }
  }
}
CONF
trap 'kill $(jobs -p) 2>/dev/null; rm -rf "$RUN"' EXIT
fastcgi-mono-server4 /applications=/:"$SITE" /socket=tcp:127.0.0.1:$FASTCGI &
nginx -c "$RUN/nginx.conf" -g 'daemon off;' &
echo "Alert definition setup: http://127.0.0.1:$PORT/AlertDefinitionSetup.aspx"
wait -n
