#!/bin/sh
# Builds and starts the example: the SQL Server stand-in on 127.0.0.1:14330 (the port Web.config
# names) with the platform's schema, the example's tables and made-up data, then the site's host on
# 127.0.0.1:<port> (8080 by default). Open http://127.0.0.1:8080/List.aspx and log in as alice / secret.
set -e
cd "$(dirname "$0")"
dotnet build ../../stubs/SqlServer/SqlServer.csproj
dotnet build AspNetSite.csproj
mono ../../stubs/SqlServer/bin/Debug/net48/SqlServerStub.exe 14330 :memory: \
	../../src/AspNetPlatform/Database/Schema.sql Example.sql ExampleData.sql &
STUB=$!
trap 'kill $STUB' EXIT INT TERM
mono bin/AspNetSiteHost.exe "${1:-8080}"
