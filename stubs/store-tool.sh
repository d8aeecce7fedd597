#!/bin/sh
# Stand-in for the Train Store program that the key's "TS EXE Path" names: it reports that it ran and exits.
echo "Train Store stand-in ran ($0)"
exit 0
