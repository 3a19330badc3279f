#!/bin/bash
# Runs one typed run (start/runs/<job>.txt) from the start and checks that the output of its `screen`
# commands holds each of the run's "# expect: <text>" lines. Usage: bash start/runs/check.sh start/runs/<job>.txt
run=$1
root=$(cd "$(dirname "$0")/../.." && pwd)
out=$(mktemp)
dotnet build "$root/start" -v:q -clp:ErrorsOnly >/dev/null || exit 1
# in UTC, the zone the runs were written in (the world boss refresh window reads the time of day)
TZ=UTC dotnet run --no-build --project "$root/start" < "$run" > "$out" 2>&1
# the screens: the lines after a "> screen" echo, up to the next command's echo
screens=$(awk '/^> /{on = ($0 == "> screen")} !/^> / && on' "$out")
echo "$screens" | awk 'BEGIN{RS="\n"} {print}' | tail -40
missing=0
while IFS= read -r line; do
	want=${line#\# expect: }
	if ! grep -qF -- "$want" <<< "$screens"; then
		echo "MISSING: $want"
		missing=1
	fi
done < <(grep '^# expect: ' "$run")
grep '^! ' "$out" | head -5
[ $missing = 0 ] && echo "ok: $run" || echo "(full output: $out)"
exit $missing
