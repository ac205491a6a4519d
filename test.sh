#!/bin/bash
# Builds the library, serves the example and the tests' applications (tests/apps) on 127.0.0.1,
# runs the tests against them, then stops the host. PORT sets the port (8090).
cd "$(dirname "$0")"
export PORT=${PORT:-8090}
./start.sh tests/apps/* &
host=$!
for port in $PORT $((PORT + 1)); do
	until (exec 3<>/dev/tcp/127.0.0.1/$port) 2>/dev/null; do
		kill -0 $host 2>/dev/null || exit 1
		sleep 1
	done
done
EXAMPLE_URL=http://127.0.0.1:$PORT dotnet test tests
status=$?
kill $host
wait $host
exit $status
