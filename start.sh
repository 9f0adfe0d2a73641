#!/usr/bin/env bash
# Starts the motion controller stand-in on 127.0.0.1:PORT (5000 if not given) and the program,
# which keeps SystemParam.dat and reads the camera images (cameras/KEY.png) in the current folder.
here=$(cd "$(dirname "$0")" && pwd)
mono "$here/stubs/ControllerStub/bin/Debug/net48/ControllerStub.exe" "${1:-5000}" &
stub=$!
mono "$here/SucfaceMount/bin/Debug/net48/SucfaceMount.exe"
kill $stub
