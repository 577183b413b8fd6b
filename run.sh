#!/usr/bin/env bash
# Builds the module and serves the example site with it installed, beside the search-server
# stand-in, on 127.0.0.1. Usage:
#   ./run.sh start   build, assemble the site in .site/ and serve it (SITE_PORT, SERVER_PORT)
#   ./run.sh stop    stop the servers
#   ./run.sh test    build, start, run the tests, stop
set -euo pipefail
cd "$(dirname "$0")"
ROOT=$(pwd)
SITE_PORT=${SITE_PORT:-8085}
SERVER_PORT=${SERVER_PORT:-8086}
SITE=$ROOT/.site
XUNIT=${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe

build() {
    for project in src/development/development.csproj stubs/SearchServer/SearchServer.csproj tests/SiteSeeker.Tests/SiteSeeker.Tests.csproj; do
        dotnet build -nologo -v q "$project"
    done
    [ -d node_modules ] || npm ci --no-audit --no-fund
}

assemble() {
    rm -rf "$SITE"
    mkdir -p "$SITE/tmp" "$SITE/web/bin" "$SITE/web/SiteSeeker/Scripts" "$SITE/web/SiteSeeker/Extras" "$SITE/web/lang" "$SITE/server/bin" "$SITE/web/App_Data/PlugInSettings"
    # The host's part, then the module as it is installed in a site.
    cp -r stubs/EPiServer/site/. "$SITE/web/"
    cp src/development/search/*.aspx src/development/search/*.ascx "$SITE/web/SiteSeeker/"
    cp src/development/search/Extras/*.as?x "$SITE/web/SiteSeeker/Extras/"
    cp src/development/search/Scripts/*.js "$SITE/web/SiteSeeker/Scripts/"
    cp node_modules/jquery/dist/jquery.js "$SITE/web/SiteSeeker/Scripts/jquery.js"
    cp node_modules/devbridge-autocomplete/dist/jquery.autocomplete.js "$SITE/web/SiteSeeker/Scripts/jquery.autocomplete.js"
    cp src/development/search/lang/*.xml "$SITE/web/lang/"
    cp src/development/bin/Debug/net48/{development,SiteSeeker,EPiServer}.dll "$SITE/web/bin/"
    cp -r stubs/SearchServer/site/. "$SITE/server/"
    cp stubs/SearchServer/bin/Debug/net48/{SearchServer,SiteSeeker,EPiServer}.dll "$SITE/server/bin/"
    sed -i "s|@SITEURL@|http://127.0.0.1:$SITE_PORT/|" "$SITE/web/web.config" "$SITE/server/web.config"
    # The module's settings point at the search-server stand-in; its statistics account.
    cat > "$SITE/web/App_Data/PlugInSettings/SiteSeeker.Compatibility.SiteSeekerSettings.xml" <<XML
<NewDataSet><siteseekersettings><Username>stats</Username><Url>http://127.0.0.1:$SERVER_PORT/SiteSeeker.asmx</Url><Password>stats-secret</Password><CheckPermissions>True</CheckPermissions><CrawlerUsername>crawler</CrawlerUsername><EPiCategories>True</EPiCategories><TopCategories>True</TopCategories><TopCategoriesGroup></TopCategoriesGroup><DynCategories>True</DynCategories><DynCategoriesPropName>Department</DynCategoriesPropName><UrlRewrite>False</UrlRewrite><UrlMatch></UrlMatch><UrlReplace></UrlReplace></siteseekersettings></NewDataSet>
XML
    cat > "$SITE/nginx.conf" <<CONF
user root;
worker_processes 1;
pid $SITE/nginx.pid;
error_log $SITE/nginx-error.log;
events { worker_connections 64; }
http {
    access_log off;
    client_body_temp_path $SITE/tmp/body;
    fastcgi_temp_path $SITE/tmp/fastcgi;
    proxy_temp_path $SITE/tmp/proxy;
    include /etc/nginx/mime.types;
    server {
        listen 127.0.0.1:$SITE_PORT;
        root $SITE/web;
        location ~* \.(js|css|png)\$ { }
        location / { include /etc/nginx/fastcgi_params; fastcgi_param PATH_INFO ""; fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name; fastcgi_pass unix:$SITE/web.sock; }
    }
    server {
        listen 127.0.0.1:$SERVER_PORT;
        root $SITE/server;
        location / { include /etc/nginx/fastcgi_params; fastcgi_param PATH_INFO ""; fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name; fastcgi_pass unix:$SITE/server.sock; }
    }
}
CONF
}

serve() {
    for app in web server; do
        nohup fastcgi-mono-server4 --applications=/:"$SITE/$app" --socket=unix:"$SITE/$app.sock" > "$SITE/$app.log" 2>&1 &
        echo $! > "$SITE/$app.pid"
    done
    nginx -c "$SITE/nginx.conf"
    for url in "http://127.0.0.1:$SERVER_PORT/SiteSeeker.asmx" "http://127.0.0.1:$SITE_PORT/Templates/Page.aspx?id=2"; do
        for i in $(seq 1 120); do
            curl -sf -o /dev/null "$url" && break
            sleep 1
        done
    done
    echo "Example site:  http://127.0.0.1:$SITE_PORT/Templates/Page.aspx?id=2"
    echo "Search page:   http://127.0.0.1:$SITE_PORT/SiteSeeker/SearchPage.aspx?id=3"
    echo "Edit/admin:    http://127.0.0.1:$SITE_PORT/Edit.aspx (admin / admin-secret)"
    echo "Search server: http://127.0.0.1:$SERVER_PORT/SiteSeeker.asmx"
}

stop() {
    [ -f "$SITE/nginx.pid" ] && kill "$(cat "$SITE/nginx.pid")" 2>/dev/null || true
    for app in web server; do
        [ -f "$SITE/$app.pid" ] && kill "$(cat "$SITE/$app.pid")" 2>/dev/null || true
    done
    rm -f "$SITE"/*.pid "$SITE"/*.sock
}

case "${1:-start}" in
    start) stop; build; assemble; serve ;;
    stop) stop ;;
    test)
        stop; build; assemble; serve
        trap stop EXIT
        status=0
        SITE_URL="http://127.0.0.1:$SITE_PORT/" SERVER_URL="http://127.0.0.1:$SERVER_PORT/" \
            mono "$XUNIT" tests/SiteSeeker.Tests/bin/Debug/net48/SiteSeeker.Tests.dll -noshadow -parallel none | tee "$SITE/tests.log" || status=$?
        sed -n 's/.*Total: \([0-9]*\), Errors: \([0-9]*\), Failed: \([0-9]*\), Skipped: \([0-9]*\).*/\1 \2 \3 \4/p' "$SITE/tests.log" |
            { read -r total errors failed skipped; echo "$((total - errors - failed - skipped)) passed, $((errors + failed)) failed, $skipped skipped"; }
        exit $status
        ;;
    *) echo "usage: $0 start|stop|test" >&2; exit 2 ;;
esac
