/*
 * Stand-in mend for printing under Mono 6.8 with Debian's libgdiplus 6.1 (pango text) to CUPS: a Mono profiler
 * module, libmono-profiler-gdiplusps.so, loaded with `mono --profile=gdiplusps` (or MONO_ENV_OPTIONS) and found on
 * LD_LIBRARY_PATH. It mends two faults between System.Drawing, libgdiplus and CUPS that a printed page meets:
 * - A printed page is drawn on libgdiplus' PostScript graphics, whose device unit is the point. Lines, rectangles,
 *   fills and the layout/clip rectangle of a string are converted from the page unit (1/100 inch for Display) to
 *   points, but the text itself is laid out unconverted: it comes out 100/72 too large and too far right and down,
 *   runs off the page or is clipped away by its own (converted) layout rectangle. On a PostScript graphics this
 *   GdipDrawString draws the string with the page unit set to the point (no conversion for anything) and the
 *   conversion that the page unit means appended to the world transform instead, so text and shapes agree; other
 *   graphics are passed on. It keeps the PostScript graphics that GdipGetPostScriptGraphicsContext made until
 *   GdipDeleteGraphics.
 * - For a landscape job Mono already makes the PostScript pages landscape and also sends CUPS the option
 *   "landscape"; CUPS then turns the pages again, and from the second page on it cuts them to the portrait width.
 *   This cupsPrintFile sends the job without that option.
 * The functions are mapped onto this module for System.Drawing (dllmap entries in its image); the other functions
 * of those libraries are found through this module, which links them.
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <pthread.h>
#include <string.h>
#include <mono/metadata/profiler.h>
#include <mono/metadata/loader.h>
#include <mono/metadata/assembly.h>
#include <mono/metadata/image.h>

typedef int GpStatus;
typedef void GpGraphics;
typedef GpStatus (*DrawStringFn) (GpGraphics *, const void *, int, const void *, const void *, const void *, const void *);
typedef GpStatus (*GetPostScriptFn) (const char *, int, int, double, double, GpGraphics **);
typedef GpStatus (*DeleteGraphicsFn) (GpGraphics *);
typedef GpStatus (*UnitFn) (GpGraphics *, int *);
typedef GpStatus (*SetUnitFn) (GpGraphics *, int);
typedef GpStatus (*DpiFn) (GpGraphics *, float *);
typedef GpStatus (*StateFn) (GpGraphics *, unsigned int *);
typedef GpStatus (*RestoreFn) (GpGraphics *, unsigned int);
typedef GpStatus (*ScaleFn) (GpGraphics *, float, float, int);
typedef struct { char *name; char *value; } CupsOption;
typedef int (*PrintFileFn) (const char *, const char *, const char *, int, CupsOption *);

enum { UnitWorld, UnitDisplay, UnitPixel, UnitPoint, UnitInch, UnitDocument, UnitMillimeter };
enum { MatrixOrderAppend = 1 };
#define MAX_PS 8

static DrawStringFn _pfnDrawString;
static GetPostScriptFn _pfnGetPostScript;
static DeleteGraphicsFn _pfnDelete;
static UnitFn _pfnGetUnit;
static SetUnitFn _pfnSetUnit;
static DpiFn _pfnGetDpiX;
static StateFn _pfnSave;
static RestoreFn _pfnRestore;
static ScaleFn _pfnScale;
static PrintFileFn _pfnPrintFile;
static GpGraphics *_agrPostScript[MAX_PS];
static pthread_mutex_t _mtxPostScript = PTHREAD_MUTEX_INITIALIZER;

static int PostScript_Find (GpGraphics *graphics, GpGraphics *grSet)
{
    int iFound = 0;
    pthread_mutex_lock (&_mtxPostScript);
    for (int i = 0; i < MAX_PS && !iFound; i++) {
        if (_agrPostScript[i] == graphics) {
            _agrPostScript[i] = grSet;
            iFound = 1;
        }
    }
    pthread_mutex_unlock (&_mtxPostScript);
    return iFound;
}

GpStatus GdipGetPostScriptGraphicsContext (const char *file, int width, int height, double dpix, double dpiy, GpGraphics **graphics)
{
    GpStatus status = _pfnGetPostScript (file, width, height, dpix, dpiy, graphics);
    if (status == 0)
        PostScript_Find (NULL, *graphics);
    return status;
}

GpStatus GdipDeleteGraphics (GpGraphics *graphics)
{
    PostScript_Find (graphics, NULL);
    return _pfnDelete (graphics);
}

GpStatus GdipDrawString (GpGraphics *graphics, const void *str, int length, const void *font, const void *rect, const void *format, const void *brush)
{
    int iUnit;
    float flDpi, flPoints;
    unsigned int uState;
    if (graphics == NULL || !PostScript_Find (graphics, graphics) || _pfnGetUnit (graphics, &iUnit) != 0 || _pfnGetDpiX (graphics, &flDpi) != 0)
        return _pfnDrawString (graphics, str, length, font, rect, format, brush);

    /* points per page unit, as libgdiplus converts the shapes on a PostScript graphics */
    switch (iUnit) {
    case UnitDisplay:    flPoints = 72.0f / 100.0f; break;
    case UnitPixel:      flPoints = 72.0f / flDpi; break;
    case UnitInch:       flPoints = 72.0f; break;
    case UnitDocument:   flPoints = 72.0f / 300.0f; break;
    case UnitMillimeter: flPoints = 72.0f / 25.4f; break;
    default:             flPoints = 1.0f; break;
    }
    _pfnSave (graphics, &uState);
    _pfnSetUnit (graphics, UnitPoint);
    _pfnScale (graphics, flPoints, flPoints, MatrixOrderAppend);
    GpStatus status = _pfnDrawString (graphics, str, length, font, rect, format, brush);
    _pfnRestore (graphics, uState);
    return status;
}

int cupsPrintFile (const char *printer, const char *file, const char *title, int iOptions, CupsOption *options)
{
    CupsOption aoptKept[iOptions > 0 ? iOptions : 1];
    int iKept = 0;
    for (int i = 0; i < iOptions; i++) {
        if (strcmp (options[i].name, "landscape") != 0)
            aoptKept[iKept++] = options[i];
    }
    return _pfnPrintFile (printer, file, title, iKept, aoptKept);
}

static void AssemblyLoaded (MonoProfiler *prof, MonoAssembly *assembly)
{
    Dl_info dlSelf;
    MonoImage *image = mono_assembly_get_image (assembly);
    if (strcmp (mono_image_get_name (image), "System.Drawing") != 0 || !dladdr ((void *) GdipDrawString, &dlSelf))
        return;
    /* System.Drawing imports libgdiplus as "gdiplus" and, for printing, as "gdiplus.dll", and CUPS as "libcups",
     * which its own config maps; the entries go in its map, where they come before that */
    for (int i = 0; i < 2; i++) {
        const char *strDll = i ? "gdiplus.dll" : "gdiplus";
        mono_dllmap_insert (image, strDll, "GdipGetPostScriptGraphicsContext", dlSelf.dli_fname, "GdipGetPostScriptGraphicsContext");
        mono_dllmap_insert (image, strDll, "GdipDeleteGraphics", dlSelf.dli_fname, "GdipDeleteGraphics");
        mono_dllmap_insert (image, strDll, "GdipDrawString", dlSelf.dli_fname, "GdipDrawString");
    }
    mono_dllmap_insert (image, "libcups", "cupsPrintFile", dlSelf.dli_fname, "cupsPrintFile");
}

void mono_profiler_init_gdiplusps (const char *desc)
{
    void *hGdiplus = dlopen ("libgdiplus.so.0", RTLD_LAZY), *hCups = dlopen ("libcups.so.2", RTLD_LAZY);
    if (hGdiplus == NULL || hCups == NULL)
        return;
    _pfnPrintFile = (PrintFileFn) dlsym (hCups, "cupsPrintFile");
    _pfnDrawString = (DrawStringFn) dlsym (hGdiplus, "GdipDrawString");
    _pfnGetPostScript = (GetPostScriptFn) dlsym (hGdiplus, "GdipGetPostScriptGraphicsContext");
    _pfnDelete = (DeleteGraphicsFn) dlsym (hGdiplus, "GdipDeleteGraphics");
    _pfnGetUnit = (UnitFn) dlsym (hGdiplus, "GdipGetPageUnit");
    _pfnSetUnit = (SetUnitFn) dlsym (hGdiplus, "GdipSetPageUnit");
    _pfnGetDpiX = (DpiFn) dlsym (hGdiplus, "GdipGetDpiX");
    _pfnSave = (StateFn) dlsym (hGdiplus, "GdipSaveGraphics");
    _pfnRestore = (RestoreFn) dlsym (hGdiplus, "GdipRestoreGraphics");
    _pfnScale = (ScaleFn) dlsym (hGdiplus, "GdipScaleWorldTransform");
    if (_pfnPrintFile && _pfnDrawString && _pfnGetPostScript && _pfnDelete && _pfnGetUnit && _pfnSetUnit && _pfnGetDpiX && _pfnSave && _pfnRestore && _pfnScale)
        mono_profiler_set_assembly_loaded_callback (mono_profiler_create (NULL), AssemblyLoaded);
}
