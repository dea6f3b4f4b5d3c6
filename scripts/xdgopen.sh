# Sourced by the start commands and the tests: builds the Mono profiler module of stubs/xdgopen (Mono 6.8 looks
# up xdg-open for Process.Start on a folder or URL but never runs it; see that file) and puts the xdg-open
# stand-in of stubs/bin first on PATH.
so="$root/out/xdgopen/libmono-profiler-xdgopen.so"
if [ ! "$so" -nt "$root/stubs/xdgopen/xdgopen.c" ]; then
    mkdir -p "${so%/*}" && gcc -shared -fPIC -O2 -I/usr/include/mono-2.0 -D_REENTRANT -o "$so" "$root/stubs/xdgopen/xdgopen.c" >&2 || return 1
fi
# The same for stubs/gdiplusps (printed text where libgdiplus puts the shapes, landscape pages whole through CUPS; see that file).
ps="$root/out/xdgopen/libmono-profiler-gdiplusps.so"
if [ ! "$ps" -nt "$root/stubs/gdiplusps/gdiplusps.c" ]; then
    gcc -shared -fPIC -O2 -I/usr/include/mono-2.0 -D_REENTRANT -o "$ps" "$root/stubs/gdiplusps/gdiplusps.c" -Wl,--no-as-needed -l:libgdiplus.so.0 -l:libcups.so.2 -ldl -lpthread >&2 || return 1
fi
export PATH="$root/stubs/bin:$PATH" LD_LIBRARY_PATH="${so%/*}${LD_LIBRARY_PATH:+:$LD_LIBRARY_PATH}"
export MONO_ENV_OPTIONS="--profile=xdgopen --profile=gdiplusps${MONO_ENV_OPTIONS:+ $MONO_ENV_OPTIONS}"
