/*
 * Stand-in for the desktop hand-off that Mono 6.8 (Debian 6.8.0.105) drops: a Mono profiler module,
 * libmono-profiler-xdgopen.so, loaded with `mono --profile=xdgopen` (or MONO_ENV_OPTIONS) and found on
 * LD_LIBRARY_PATH. Process.Start(UseShellExecute) on a folder, document or URL first tries to run the
 * file itself; when that fails Mono looks up xdg-open on PATH but then returns the first error without
 * running it. This module replaces the icall Process::ShellExecuteEx_internal with one that calls Mono's
 * own and, when that fails other than for lack of memory, calls it again with the xdg-open found on PATH
 * as the program and the quoted file (then its arguments) as arguments, as Mono means to; the caller's
 * ProcessStartInfo is put back afterwards.
 */
#include <string.h>
#include <mono/metadata/profiler.h>
#include <mono/metadata/assembly.h>
#include <mono/metadata/class.h>
#include <mono/metadata/object.h>
#include <mono/metadata/loader.h>
#include <mono/utils/mono-error.h>

extern char *monoeg_g_find_program_in_path (const char *program);
extern void monoeg_g_free (void *p);
extern void mono_add_internal_call_with_flags (const char *name, const void *method, int cooperative);

typedef struct { void *process_handle; int pid; } ProcInfo;   /* head of System.Diagnostics.Process/ProcInfo */
typedef MonoBoolean (*ShellExecuteRaw) (MonoObject **start_info, ProcInfo *info, MonoError *error);

static ShellExecuteRaw _pfnMono;
static MonoClassField *_fldFileName, *_fldArguments;

static MonoBoolean ShellExecute (MonoObject *start_info, ProcInfo *info)
{
    MonoError error;
    MonoObject *slot = start_info;
    mono_error_init (&error);
    if (_pfnMono (&slot, info, &error))
        return 1;
    if (info->pid == -14 /* ERROR_OUTOFMEMORY */)
        return 0;

    char *strHandler = monoeg_g_find_program_in_path ("xdg-open");
    if (strHandler == NULL)
        return 0;
    MonoString *strFile, *strArgs;
    mono_field_get_value (start_info, _fldFileName, &strFile);
    mono_field_get_value (start_info, _fldArguments, &strArgs);
    char *strFile8 = mono_string_to_utf8 (strFile);
    char *strArgs8 = strArgs ? mono_string_to_utf8 (strArgs) : NULL;
    size_t iLen = strlen (strFile8) + (strArgs8 ? strlen (strArgs8) : 0) + 4;
    char strLine[iLen];
    strcpy (strLine, "\"");
    strcat (strLine, strFile8);
    strcat (strLine, "\"");
    if (strArgs8 && *strArgs8) {
        strcat (strLine, " ");
        strcat (strLine, strArgs8);
    }
    MonoDomain *domain = mono_object_get_domain (start_info);
    MonoString *strNewFile = mono_string_new (domain, strHandler), *strNewArgs = mono_string_new (domain, strLine);
    mono_free (strFile8);
    if (strArgs8)
        mono_free (strArgs8);
    monoeg_g_free (strHandler);

    /* Mono's own icall, now with xdg-open as the program; the caller's start info is put back after */
    mono_field_set_value (start_info, _fldFileName, strNewFile);
    mono_field_set_value (start_info, _fldArguments, strNewArgs);
    mono_error_init (&error);
    MonoBoolean bOk = _pfnMono (&slot, info, &error);
    mono_field_set_value (start_info, _fldFileName, strFile);
    mono_field_set_value (start_info, _fldArguments, strArgs);
    return bOk;
}

static void AssemblyLoaded (MonoProfiler *prof, MonoAssembly *assembly)
{
    MonoImage *image = mono_assembly_get_image (assembly);
    if (_pfnMono || strcmp (mono_image_get_name (image), "System") != 0)
        return;
    MonoClass *clsProcess = mono_class_from_name (image, "System.Diagnostics", "Process");
    MonoClass *clsInfo = mono_class_from_name (image, "System.Diagnostics", "ProcessStartInfo");
    MonoMethod *method = clsProcess ? mono_class_get_method_from_name (clsProcess, "ShellExecuteEx_internal", 2) : NULL;
    if (!method || !clsInfo)
        return;
    _pfnMono = (ShellExecuteRaw) mono_lookup_internal_call (method);
    _fldFileName = mono_class_get_field_from_name (clsInfo, "fileName");
    _fldArguments = mono_class_get_field_from_name (clsInfo, "arguments");
    if (_pfnMono && _fldFileName && _fldArguments)
        /* cooperative: runs in the GC state Mono's own icall expects (a plain one runs as blocking) */
        mono_add_internal_call_with_flags ("System.Diagnostics.Process::ShellExecuteEx_internal", (const void *) ShellExecute, 1);
}

void mono_profiler_init_xdgopen (const char *desc)
{
    mono_profiler_set_assembly_loaded_callback (mono_profiler_create (NULL), AssemblyLoaded);
}
