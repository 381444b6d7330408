#!/usr/bin/env bash
# Builds LWLauncher, then runs it as a user would, each case in a new install folder.
cd "$(dirname "$0")/.."
export MONO_IOMAP=all
dotnet build src -c Release -nologo -v q >/dev/null || { echo "build failed"; echo "0 passed, 1 failed"; exit 1; }
exe=$PWD/src/bin/Release/net48/LWLauncher.exe
stub=$PWD/stubs/program.sh
passed=0 failed=0

# A new install folder: the launcher, update.exe, and the six programs in bin.
install() {
    dir=$(mktemp -d)
    cp "$exe" "$dir/" && cp "$stub" "$dir/update.exe"
    for p in lwtray.exe lwservice.exe lw/lw.exe lwui/lwui.exe exstudio/exstudio.exe facetracker/facetracker.exe; do
        mkdir -p "$dir/bin/$(dirname $p)" && cp "$stub" "$dir/bin/$p"
    done
    cd "$dir"
}
# Waits briefly for a stand-in to write started.log.
settle() { for _ in $(seq 30); do [ -f started.log ] && break; sleep 0.1; done; }
launch() { timeout 30 mono LWLauncher.exe "$@"; settle; }
check() {
    if eval "$2"; then passed=$((passed + 1)); else failed=$((failed + 1)); echo "FAILED: $1 ($(cat started.log 2>/dev/null))"; fi
    cd - >/dev/null; rm -rf "$dir"
}
started() { [ "$(cat started.log 2>/dev/null)" = "$1" ]; }

# Plain start
install; launch
check "no update.md5 starts the tray program" 'started lwtray.exe'
install; echo a > update.md5; launch
check "no bin.md5 starts the updater" 'started "update.exe bin"'
install; echo a > update.md5; echo b > bin/bin.md5; launch
check "differing checksums start the updater" 'started "update.exe bin" && [ -f bin/bin.md5 ]'
install; echo a > update.md5; echo a > bin/bin.md5; launch
check "equal checksums and all programs start the tray program" 'started lwtray.exe'

# update mode
install; echo a > bin/bin.md5; launch update
check "update deletes bin.md5 and starts the updater" 'started "update.exe bin" && [ ! -f bin/bin.md5 ]'
install; mkdir bin2; echo a > bin/bin.md5; echo a > bin2/bin.md5; launch update bin2
check "update bin2 works on bin2 alone" 'started "update.exe bin2" && [ ! -f bin2/bin.md5 ] && [ -f bin/bin.md5 ]'
install; echo a > bin/bin.md5; launch update ""
check "update with an empty folder name uses bin" 'started "update.exe bin" && [ ! -f bin/bin.md5 ]'

# exstudio mode
install; launch exstudio
check "exstudio starts exstudio.exe" 'started exstudio.exe'
install; rm bin/exstudio/exstudio.exe; launch exstudio
check "exstudio without exstudio.exe runs the plain start" 'started lwtray.exe'

# Single instance: a native process of the launcher's name is the other instance.
install; cp "$(command -v sleep)" LWLauncher; ./LWLauncher 5 & other=$!
launch
kill $other
check "a second launcher starts nothing" '[ ! -f started.log ]'

# Repair prompt, in English, when a program is missing.
display_file=$(mktemp)
Xvfb -displayfd 3 -screen 0 1024x768x24 3>"$display_file" 2>/dev/null & xvfb=$!
for _ in $(seq 50); do [ -s "$display_file" ] && break; sleep 0.1; done
export DISPLAY=:$(cat "$display_file") LANG=en_US.UTF-8
# Clicks the button of the given text on the prompt; the launcher must end within its timeout.
click() {
    echo a > update.md5; echo a > bin/bin.md5; rm bin/lwui/lwui.exe
    timeout 30 mono LWLauncher.exe 2>/dev/null & launcher=$!
    xdotool mousemove --window "$(timeout 20 xdotool search --sync --name "^$1\$" | head -1)" 5 5 click 1
    wait $launcher; ended=$?
    settle
}
install; click Repair
check "Repair deletes bin.md5, starts the updater and ends" '[ $ended = 0 ] && started "update.exe bin" && [ ! -f bin/bin.md5 ]'
install; click Exit
check "Exit starts nothing, keeps bin.md5 and ends" '[ $ended = 0 ] && [ ! -f started.log ] && [ -f bin/bin.md5 ]'
kill $xvfb; rm -f "$display_file"

echo "$passed passed, $failed failed"
[ $failed = 0 ]
