#!/usr/bin/env python3
"""Keeps src/Game.csproj's list of files that do not compile yet.

  python3 .ci/prune.py          build, list every file that has an error, repeat until the build is clean
  python3 .ci/prune.py --all    the same, starting from an empty list (brings back every file that now compiles)
"""
import os, re, subprocess, sys

ROOT = os.path.dirname(os.path.dirname(os.path.abspath(__file__)))
PROJ = os.path.join(ROOT, "src", "Game.csproj")
BEGIN = "  <!-- Files that do not compile yet: one line each; the list only shrinks. -->\n  <ItemGroup Label=\"NotYetCompiling\" Condition=\"'$(AllFiles)' != 'true'\">\n"
END = "  </ItemGroup>\n"
ERR = re.compile(r"^(.*?)\((\d+),\d+\): error (CS\d+)", re.M)

def read():
    text = open(PROJ, encoding="utf-8").read()
    if BEGIN not in text:
        text = text.replace("</Project>", BEGIN + END + "</Project>")
    head, rest = text.split(BEGIN, 1)
    body, tail = rest.split(END, 1)
    files = re.findall(r'<Compile Remove="([^"]+)" />', body)
    return head, files, tail

def write(files):
    head, _, tail = read()
    body = "".join(f'    <Compile Remove="{f}" />\n' for f in sorted(set(files), key=str.lower))
    open(PROJ, "w", encoding="utf-8").write(head + BEGIN + body + END + tail)

def build():
    r = subprocess.run(["dotnet", "build", PROJ, "-nologo", "-v", "q", "-clp:NoSummary"],
                       capture_output=True, text=True, cwd=ROOT)
    out = r.stdout + r.stderr
    src = os.path.join(ROOT, "src") + os.sep
    bad, other = set(), []
    for m in ERR.finditer(out):
        path = m.group(1).strip()
        if path.startswith(src) and path.endswith(".cs"):
            bad.add(path[len(src):].replace(os.sep, "\\"))
        else:
            other.append(m.group(0))
    return r.returncode, bad, other, out

def main():
    files = [] if "--all" in sys.argv else read()[1]
    write(files)
    for round_ in range(200):
        rc, bad, other, out = build()
        if other:
            print("\n".join(sorted(set(other))[:50])); sys.exit("errors outside src/: fix those first")
        if not bad:
            if rc != 0:
                print(out[-3000:]); sys.exit("build failed without a src error")
            break
        files = sorted(set(files) | bad)
        write(files)
        print(f"round {round_ + 1}: {len(bad)} more out, {len(files)} out in all", flush=True)
    print(f"clean build; {len(files)} files out of the build")

if __name__ == "__main__":
    main()
