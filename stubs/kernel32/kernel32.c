/* Stand-in for Windows' kernel32.dll where the parts run under Mono on Linux: the high-resolution
   performance counter that the code timers (059's HmCodeTimer) read through
   DllImport("kernel32.dll"). The counter is the system's monotonic clock in nanoseconds, so the
   frequency is 10^9 ticks a second; both calls answer nonzero (success), as kernel32 does. */

#define _GNU_SOURCE /* dladdr */
#include <time.h>

int QueryPerformanceFrequency(long long *lpFrequency)
{
    *lpFrequency = 1000000000LL;
    return 1;
}

int QueryPerformanceCounter(long long *lpPerformanceCount)
{
    struct timespec now;
    clock_gettime(CLOCK_MONOTONIC, &now);
    *lpPerformanceCount = (long long)now.tv_sec * 1000000000LL + now.tv_nsec;
    return 1;
}

/* Module and path calls of 004's LandXML wrapper (Bentley.Civil.LandXml.dll.config maps them here):
   a module is a shared object opened with dlopen, a bare name being looked for beside this stand-in
   (where the programs' native stand-ins land); a short path is the path itself. */

#include <dlfcn.h>
#include <string.h>
#include <stdio.h>

static void *open_module(const char *name, int flags)
{
    void *module = dlopen(name, flags);
    Dl_info self;
    char path[4096];
    const char *slash;
    if (module || !name || strchr(name, '/') || !dladdr((void *)&open_module, &self) || !self.dli_fname)
        return module;
    slash = strrchr(self.dli_fname, '/');
    if (!slash)
        return NULL;
    snprintf(path, sizeof(path), "%.*s/%s", (int)(slash - self.dli_fname), self.dli_fname, name);
    return dlopen(path, flags);
}

void *LoadLibrary(const char *lpFileName)
{
    return open_module(lpFileName, RTLD_NOW);
}

/* Answers only a module that is already loaded; like Windows, the caller does not free it. */
void *GetModuleHandle(const char *lpFileName)
{
    void *module = open_module(lpFileName, RTLD_NOW | RTLD_NOLOAD);
    if (module)
        dlclose(module);
    return module;
}

int FreeLibrary(void *hModule)
{
    return dlclose(hModule) == 0;
}

void *GetProcAddress(void *hModule, const char *procName)
{
    return dlsym(hModule, procName);
}

int GetShortPathName(const char *path, char *shortPath, int length)
{
    int needed = (int)strlen(path);
    if (needed >= length)
        return needed + 1;
    memcpy(shortPath, path, (size_t)needed + 1);
    return needed;
}

/* The DLL directory of 059's RealDWG set-up (UTF-16 strings, as CharSet.Unicode passes them): it is
   kept, answered back by GetDllDirectory, and a bare module name is looked for in it first.
   LoadLibraryEx opens a module like LoadLibrary. */

static char dll_directory[4096];

static void narrow(const unsigned short *wide, char *out, size_t size)
{
    size_t i = 0;
    for (; wide && wide[i] && i + 1 < size; i++)
        out[i] = (char)wide[i];
    out[i] = 0;
}

int SetDllDirectory(const unsigned short *lpPathName)
{
    narrow(lpPathName, dll_directory, sizeof(dll_directory));
    return 1;
}

int GetDllDirectory(int nBufferLength, unsigned short *lpBuffer)
{
    int needed = (int)strlen(dll_directory), i;
    if (needed >= nBufferLength)
        return needed + 1;
    for (i = 0; i <= needed; i++)
        lpBuffer[i] = (unsigned char)dll_directory[i];
    return needed;
}

void *LoadLibraryEx(const unsigned short *lpFileName, void *hFile, unsigned int dwFlags)
{
    char name[4096], path[8192];
    void *module;
    narrow(lpFileName, name, sizeof(name));
    if (dll_directory[0] && !strchr(name, '/'))
    {
        snprintf(path, sizeof(path), "%s/%s", dll_directory, name);
        if ((module = dlopen(path, RTLD_NOW)))
            return module;
    }
    return open_module(name, RTLD_NOW);
}
