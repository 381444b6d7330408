#!/bin/sh
# Stand-in for the programs that the launcher starts or checks for, which are other programs, not
# this project's: update.exe in the install folder; lwtray.exe, lwservice.exe, lw\lw.exe,
# lwui\lwui.exe, exstudio\exstudio.exe and facetracker\facetracker.exe in the bin folder. A copy
# under each name appends its own file name and its arguments to started.log in the current folder.
echo "$(basename "$0")" "$@" >> started.log
