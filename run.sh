#!/usr/bin/env bash
# Starts QuabeLio on the console platform, with the SOAP service stand-in and Debian's FTP server
# on 127.0.0.1; both stop when the app ends. Commands are read from standard input (see README).
set -e
cd "$(dirname "$0")"
construcao=$(dotnet build QuabeLio.sln -nologo -v q) || { echo "$construcao" >&2; exit 1; }

porta_soap=8085
porta_ftp=2121
mkdir -p .run/ftp
dotnet stubs/Backend/bin/Debug/net10.0/Backend.dll "http://127.0.0.1:$porta_soap/" &
servico=$!
/usr/bin/python3 -m pyftpdlib -i 127.0.0.1 -p "$porta_ftp" -w -d .run/ftp 2>.run/ftp.log &
ftp=$!
trap 'kill $servico $ftp 2>/dev/null' EXIT
for porta in "$porta_soap" "$porta_ftp"; do
  for _ in $(seq 50); do (exec 3<>"/dev/tcp/127.0.0.1/$porta") 2>/dev/null && break; sleep 0.2; done
done
echo "FTP: $PWD/.run/ftp"

export LANG=pt_PT.UTF-8
export QUABELIO_URL="http://127.0.0.1:$porta_soap/service.asmx"
export QUABELIO_FTP="ftp://127.0.0.1:$porta_ftp/"
export QUABELIO_LOCATION="${QUABELIO_LOCATION-38.7223,-9.1393}"
export QUABELIO_PHOTO="${QUABELIO_PHOTO-$PWD/example/foto.jpg}"
dotnet example/bin/Debug/net10.0/QuabeLio.Example.dll
