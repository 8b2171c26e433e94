#!/bin/sh
# Stand-in for the Windows help viewer: Mono's Help.ShowHelp starts $MONO_HELP_VIEWER with the
# path as Bravevia builds it (backslashes); this turns it into a Linux path and opens xchm.
exec xchm "$(printf '%s' "$1" | tr '\\' '/')"
