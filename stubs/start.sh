#!/bin/bash
# Starts Bravevia here with its stand-ins: the SQL Server stand-in on 127.0.0.1:1433 (unless one
# already listens there), the USB key folder stubs/usbkey (or $BRAVEVIA_KEYDRIVE) as KeyDrive,
# the help viewer stand-in and the Open With stand-in (stubs/openwith). Arguments go to Bravevia (a web service address, if any).
# Without a display it runs itself under Xvfb.
if [ -z "$DISPLAY" ]; then
    exec xvfb-run -a bash "$0" "$@"
fi
root=$(cd "$(dirname "$0")/.." && pwd)
bin=$root/Bravevia/bin/Debug/net48
data=${BRAVEVIA_DATA:-$HOME/.bravevia}
mkdir -p "$data"
if ! (exec 3<>/dev/tcp/127.0.0.1/1433) 2>/dev/null; then
    mono "$root/stubs/SqlServer/bin/Debug/net48/SqlServerStub.exe" 1433 "$data/Bravevia.db" &
    sleep 2
fi
keydrive=${BRAVEVIA_KEYDRIVE:-$root/stubs/usbkey}
sed -i '/name="KeyDrive"/{n;s#<value>.*</value>#<value>'"$keydrive"'</value>#}' "$bin/Bravevia.exe.config"
export MONO_IOMAP=all MONO_HELP_VIEWER=$root/stubs/help-viewer.sh PATH=$root/stubs/openwith:$PATH
exec mono "$bin/Bravevia.exe" "$@"
