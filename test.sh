#!/usr/bin/env bash
# Builds everything (OlmConverter.slnx) and runs every test project under tests/: the net10.0 ones
# with dotnet test, the net48 ones under Mono and Xvfb with xunit's console runner.
# The last line it prints is "N passed, N failed"; it exits non-zero when a build or a test fails.
cd "$(dirname "$0")"
export MONO_IOMAP=all
rm -rf TestResults && mkdir -p TestResults
status=0
dotnet build OlmConverter.slnx -c Release || status=1
if [ $status = 0 ]; then
  for project in tests/*/*.csproj; do
    [ -e "$project" ] || continue
    name=$(basename "$project" .csproj)
    if grep -q '<TargetFramework>net48<' "$project"; then
      runner=$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')xunit.runner.console/2.9.3/tools/net472/xunit.console.exe
      xvfb-run -a mono "$runner" "$(dirname "$project")/bin/Release/net48/$name.dll" -xml "TestResults/$name.xml" || status=1
    else
      dotnet test "$project" -c Release --no-build --results-directory TestResults --logger "trx;LogFileName=$name.trx" || status=1
    fi
  done
fi
python3 - "$status" <<'PY'
import glob, re, sys
passed = failed = 0
for f in glob.glob("TestResults/*.xml") + glob.glob("TestResults/*.trx"):
    text = open(f, encoding="utf-8-sig").read()
    for tag in re.findall(r"<(?:assembly|Counters) [^>]*>", text):
        passed += int(re.search(r' passed="(\d+)"', tag).group(1))
        failed += int(re.search(r' failed="(\d+)"', tag).group(1))
print(f"{passed} passed, {failed} failed")
sys.exit(1 if failed or sys.argv[1] != "0" else 0)
PY
