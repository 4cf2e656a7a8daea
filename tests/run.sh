#!/bin/bash
# Runs the built program under Xvfb with stand-in installers and checks exit codes and files.
cd "$(dirname "$0")/.." && dotnet build -c Release -v q || exit 1
dir=$(mktemp -d) pass=0 fail=0
run() { timeout 60 xvfb-run -a mono bin/Release/net48/InstallIIS7.exe "$@"; }
check() { if [ "$1" = "$2" ] && [ $3 -f "$dir/i" ]; then pass=$((pass+1)); else fail=$((fail+1)); echo "FAIL: $4"; fi; }

printf '#!/bin/sh\nsleep 1\nexit 7\n' > "$dir/i" && chmod +x "$dir/i"
run "$dir/i" "Installing" "Setup"; check $? 7 ! "installer's code"
touch "$dir/i"
run "$dir/i" "Installing" "Setup"; check $? 1 ! "installer that cannot start"
touch "$dir/i"
run "$dir/i" "Installing" ""; check $? 1 "" "wrong arguments"

rm -rf "$dir"
echo "$pass passed, $fail failed"
[ $fail = 0 ]
