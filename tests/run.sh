#!/usr/bin/env bash
cd "$(dirname "$0")/.." && dotnet build src/Mdde2Ace && dotnet build src/Excel/Mdde2Ace || exit 1
T=$(mktemp -d); cp tests/data/* $T; touch $T/a.txt $T/c.xlsx; p=0; f=0
x() { mono src/Mdde2Ace/bin/Debug/net48/Mdde2Ace.exe "$@" >$T/o 2>&1; }
t() { if grep -qF "$2" ${3:-$T/o}; then p=$((p+1)); else f=$((f+1)); echo "FAIL: $1"; fi; }
x $T/a.txt; t ext "Invaild file extension"
x $T/c.xlsx; t bad "cannot be zero"
x $T/m2k.xlsx; t m2k "file contains M2k DDE"
x $T/trade1.xlsm; t rtd "file contains Trade1 RTD"; t macro "file contains Macros"
x -do $T/m2k.xlsx; unzip -p $T/m2k-ToAce.xlsx xl/worksheets/sheet1.xml >$T/s
t convert 'RTD("Ace",,"TASE","1081,LAST")</x:f></x:c>' $T/s; t rest "RTD(\"Ace\",,\"TASE\",\"1082,BID\")*2+[2]!'X'" $T/s
x $T/m2k-ToAce.xlsx; t recheck "file does not contains M2k"
x -do -debug -out $T/b.xlsx -sheet Rates -cell b1 $T/m2k.xlsx; unzip -p $T/b.xlsx xl/worksheets/sheet1.xml >$T/s
t log 'Rates!B1: M2K|TASE!LAST => RTD("Ace",,"TASE","LAST")' $T/b_????????_??????.log; t cell "[1]!'1081,LAST'" $T/s
x $T/m2k.xls; t xls "file contains M2k DDE"
x $T/macro.xls; t xlsmacro "file contains Macros"
x -do $T/m2k.xls; t xlsdo "Failed to convert file: xls"
timeout 9 xvfb-run -a mono src/Excel/Mdde2Ace/bin/Debug/net48/Mdde2AceWin.exe; echo $? >$T/o; t window 124
echo "$p passed, $f failed"; [ $f = 0 ]
