#!/usr/bin/env bash
# Runs FDP02 under Mono against stand-ins for what it needs on Windows: the FDP-02 logger
# (Logger/, joined by socat to a pseudo-terminal that FDP02 opens as its serial port), the modem
# lines of the logger's USB serial cable (native/modemshim.c, LD_PRELOAD), Windows' setupapi.dll
# (native/setupapi.c, listing the cable as an FTDI device) and the registry's serial port list
# (HKLM\HARDWARE\DEVICEMAP\SERIALCOMM, in a Mono registry of its own via MONO_REGISTRY_PATH).
#
#   stubs/run.sh           start the logger, then FDP02 (build first with `dotnet build`); the
#                          logger is stopped when FDP02 exits
#   stubs/run.sh logger    start only the logger and its plumbing, print the environment a test
#                          process needs (as export lines: eval "$(stubs/run.sh logger)") and exit,
#                          leaving the logger running
#   stubs/run.sh stop      stop the logger started by "logger" (uses FDP_STUB_DIR, FDP_STUB_PID)
#   stubs/run.sh test      start the logger, then run the tests (xvfb-run -a dotnet test) against it
#
# While the file named by FDP_LOGGER_MUTE exists, the logger answers nothing.
# Needs: mono, socat, gcc (the .so files are compiled here when missing).
set -euo pipefail

here="$(cd "$(dirname "${BASH_SOURCE[0]}")" && pwd)"
root="$(dirname "$here")"
native="$here/native"
logger_exe="$here/Logger/bin/Debug/net48/FDPLogger.exe"
fdp02_exe="$root/001_FDP02/bin/Debug/net48/FDP02.exe"
mode="${1:-fdp02}"
case "$mode" in
    fdp02|logger|stop|test) ;;
    *) echo "usage: stubs/run.sh [fdp02 [FDP02 arguments] | logger | stop | test [dotnet test arguments]]" >&2; exit 2 ;;
esac

if [ "$mode" = "stop" ]; then
    kill "${FDP_STUB_PID:?}" 2>/dev/null || true
    case "${FDP_STUB_DIR:-}" in
        */fdp02-stub.*) rm -rf "$FDP_STUB_DIR" ;;
    esac
    exit 0
fi

for lib in setupapi modemshim; do
    if [ ! -f "$native/lib$lib.so" ] || [ "$native/$lib.c" -nt "$native/lib$lib.so" ]; then
        gcc -shared -fPIC -O2 -o "$native/lib$lib.so" "$native/$lib.c" -ldl
    fi
done
if [ ! -f "$logger_exe" ]; then
    echo "run.sh: $logger_exe is missing: dotnet build stubs/Logger/Logger.csproj" >&2
    exit 1
fi
if [ "$mode" = "fdp02" ] && [ ! -f "$fdp02_exe" ]; then
    echo "run.sh: $fdp02_exe is missing: dotnet build 001_FDP02/FDP02.csproj" >&2
    exit 1
fi

# The port name must end in a digit: Handler.ScanPorts strips trailing non-digits.
dir="$(mktemp -d "${TMPDIR:-/tmp}/fdp02-stub.XXXXXX")"
port="$dir/ttyFDP0"
serialcomm="$dir/registry/LocalMachine/hardware/devicemap/serialcomm"
mkdir -p "$serialcomm"
printf '<values>\n<value name="\\Device\\VCP0"\ntype="string">%s</value>\n</values>\n' "$port" > "$serialcomm/values.xml"

export FDP_LOGGER_MUTE="$dir/mute"
socat "pty,raw,echo=0,link=$port" "EXEC:mono $logger_exe" </dev/null >"$dir/logger.log" 2>&1 &
socat_pid=$!
for _ in $(seq 50); do
    [ -e "$port" ] && break
    sleep 0.1
done
if [ ! -e "$port" ]; then
    echo "run.sh: socat did not make $port; see $dir/logger.log" >&2
    kill "$socat_pid" 2>/dev/null || true
    exit 1
fi

export FDP_STUB_DIR="$dir"
export FDP_STUB_PID="$socat_pid"
export FDP_STUB_PORT="$port"
export MONO_REGISTRY_PATH="$dir/registry"
export LD_LIBRARY_PATH="$native${LD_LIBRARY_PATH:+:$LD_LIBRARY_PATH}"
# Lets the program's backslash paths (UserSettings) work on Linux.
export MONO_IOMAP=all

if [ "$mode" = "logger" ]; then
    for name in FDP_STUB_DIR FDP_STUB_PID FDP_STUB_PORT FDP_LOGGER_MUTE MONO_REGISTRY_PATH LD_LIBRARY_PATH MONO_IOMAP; do
        printf 'export %s=%q\n' "$name" "${!name}"
    done
    printf 'export LD_PRELOAD=%q\n' "$native/libmodemshim.so"
    exit 0
fi

trap 'kill "$socat_pid" ${fdp02_pid:-} 2>/dev/null || true; rm -rf "$dir"' EXIT
trap 'exit 143' INT TERM
if [ "$mode" = "test" ]; then
    # -noreset: an Xvfb that resets when a client lets go of it now and then refuses Mono's
    # first connection, and every Windows Forms test then fails.
    LD_PRELOAD="$native/libmodemshim.so" xvfb-run -a -s "-screen 0 1280x1024x24 -noreset" dotnet test "$root/FDP02.slnx" "${@:2}" &
else
    LD_PRELOAD="$native/libmodemshim.so" mono "$fdp02_exe" "${@:2}" &
fi
fdp02_pid=$!
wait "$fdp02_pid"
