#!/bin/bash
# Builds the library, lays out the example site (the assembly into bin/, the library's client files
# and the stand-in scripts where the controls link to them) and serves it with fastcgi-mono-server4
# behind nginx on 127.0.0.1 until stopped. PORT sets the port (8080). Each folder given as an
# argument is served too, at /<its name>, as a copy of the example with the folder's files over it.
set -e
cd "$(dirname "$0")"
root=$(pwd)
port=${PORT:-8080}
run=$root/.run
mkdir -p "$run"
dotnet build src -c Release -o "$run/lib" > "$run/build.log" || { cat "$run/build.log"; exit 1; }
mkdir -p example/bin example/menu/js
cp "$run/lib/Evrefen.Web.UI.WebControls.dll" example/bin/
cp -r src/aspnet_client example/
cp stubs/contextmenu/contextmenu.js example/menu/js/
apps="/:$root/example"
for folder in "$@"; do
	app=$run/apps/$(basename "$folder")
	rm -rf "$app" && mkdir -p "$app"
	cp -r example/. "$folder/." "$app/"
	apps="$apps,/$(basename "$folder"):$app"
done
mkdir -p "$run/nginx"
cat > "$run/nginx.conf" <<CONF
daemon off;
pid $run/nginx/nginx.pid;
error_log $run/nginx/error.log;
events {}
http {
	access_log off;
	client_body_temp_path $run/nginx/body;
	fastcgi_temp_path $run/nginx/fastcgi;
	proxy_temp_path $run/nginx/proxy;
	uwsgi_temp_path $run/nginx/uwsgi;
	scgi_temp_path $run/nginx/scgi;
	include /etc/nginx/mime.types;
	server {
		listen 127.0.0.1:$port;
		root $root/example;
		location / {
			fastcgi_pass 127.0.0.1:$((port + 1));
			include /etc/nginx/fastcgi_params;
			fastcgi_param PATH_INFO "";
			fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
		}
	}
}
CONF
export MONO_IOMAP=all
fastcgi-mono-server4 /applications="$apps" /socket=tcp:127.0.0.1:$((port + 1)) > "$run/fastcgi.log" 2>&1 &
mono_pid=$!
nginx -c "$run/nginx.conf" &
nginx_pid=$!
trap 'kill $nginx_pid $mono_pid 2>/dev/null' EXIT
trap 'exit 0' INT TERM
echo "Serving http://127.0.0.1:$port/Default.aspx (Ctrl+C stops it)"
wait
