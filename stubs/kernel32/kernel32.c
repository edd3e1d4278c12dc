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

/* The memory-mapped file and events through which 077's dynamic engine listens to the solver's
   progress (FLDNumericalEngine): a file opened or created with open(2), a mapping of it sized with
   ftruncate and viewed with mmap, and manual- or auto-reset events of a mutex and a condition.
   The events live in this process (the solver's stand-in opens none of them). Every handle is a
   tagged block, so CloseHandle closes any of them; a view is unmapped when CloseHandle is given
   its address, as the engine does. WaitForSingleObject answers 0 (WAIT_OBJECT_0) for a signaled
   event and 0x102 (WAIT_TIMEOUT) when the time runs out. */

#include <fcntl.h>
#include <unistd.h>
#include <stdlib.h>
#include <errno.h>
#include <pthread.h>
#include <sys/mman.h>
#include <sys/stat.h>

enum { HANDLE_FILE = 0x4b463031, HANDLE_MAPPING, HANDLE_EVENT };

typedef struct
{
    int kind;
    int fd;
    size_t size;
    int manual, signaled;
    pthread_mutex_t lock;
    pthread_cond_t changed;
} k32_handle;

#define MAX_VIEWS 64
static struct { void *address; size_t size; } views[MAX_VIEWS];
static pthread_mutex_t views_lock = PTHREAD_MUTEX_INITIALIZER;

static k32_handle *new_handle(int kind)
{
    k32_handle *h = (k32_handle *)calloc(1, sizeof(k32_handle));
    if (h)
        h->kind = kind;
    return h;
}

void *CreateFile(const unsigned short *lpFileName, unsigned int dwDesiredAccess, unsigned int dwShareMode,
    void *lpSecurityAttributes, unsigned int dwCreationDisposition, unsigned int dwFlagsAndAttributes, void *hTemplateFile)
{
    char name[4096];
    int flags = O_RDWR, fd;
    k32_handle *h;
    narrow(lpFileName, name, sizeof(name));
    switch (dwCreationDisposition)
    {
        case 1: flags |= O_CREAT | O_EXCL; break;  /* CREATE_NEW */
        case 2: flags |= O_CREAT | O_TRUNC; break; /* CREATE_ALWAYS */
        case 4: flags |= O_CREAT; break;           /* OPEN_ALWAYS */
        case 5: flags |= O_TRUNC; break;           /* TRUNCATE_EXISTING */
        default: break;                            /* OPEN_EXISTING */
    }
    fd = open(name, flags, 0644);
    if (fd < 0)
        return (void *)(intptr_t)-1;               /* INVALID_HANDLE_VALUE */
    h = new_handle(HANDLE_FILE);
    h->fd = fd;
    return h;
}

void *CreateFileMapping(void *hFile, void *lpAttributes, unsigned int flProtect, unsigned int dwMaximumSizeHigh,
    unsigned int dwMaximumSizeLow, const unsigned short *lpName)
{
    k32_handle *file = (k32_handle *)hFile, *h;
    struct stat st;
    size_t size = ((size_t)dwMaximumSizeHigh << 32) | dwMaximumSizeLow;
    if (!file || file == (void *)(intptr_t)-1 || file->kind != HANDLE_FILE || fstat(file->fd, &st) != 0)
        return 0;
    if (size == 0)
        size = (size_t)st.st_size;
    else if ((size_t)st.st_size < size && ftruncate(file->fd, (off_t)size) != 0)
        return 0;
    h = new_handle(HANDLE_MAPPING);
    h->fd = dup(file->fd);
    h->size = size;
    return h;
}

void *MapViewOfFile(void *hFileMappingObject, unsigned int dwDesiredAccess, unsigned int dwFileOffsetHigh,
    unsigned int dwFileOffsetLow, unsigned int dwNumberOfBytesToMap)
{
    k32_handle *mapping = (k32_handle *)hFileMappingObject;
    off_t offset = (off_t)(((size_t)dwFileOffsetHigh << 32) | dwFileOffsetLow);
    size_t size;
    void *address;
    int i;
    if (!mapping || mapping->kind != HANDLE_MAPPING)
        return 0;
    size = dwNumberOfBytesToMap ? dwNumberOfBytesToMap : mapping->size - (size_t)offset;
    address = mmap(0, size, PROT_READ | PROT_WRITE, MAP_SHARED, mapping->fd, offset);
    if (address == MAP_FAILED)
        return 0;
    pthread_mutex_lock(&views_lock);
    for (i = 0; i < MAX_VIEWS && views[i].address; i++)
        ;
    if (i < MAX_VIEWS)
    {
        views[i].address = address;
        views[i].size = size;
    }
    pthread_mutex_unlock(&views_lock);
    return address;
}

void *CreateEvent(void *lpEventAttributes, int bManualReset, int bInitialState, const unsigned short *lpName)
{
    k32_handle *h = new_handle(HANDLE_EVENT);
    if (!h)
        return 0;
    h->manual = bManualReset;
    h->signaled = bInitialState;
    pthread_mutex_init(&h->lock, 0);
    pthread_cond_init(&h->changed, 0);
    return h;
}

static int set_signaled(void *hEvent, int signaled)
{
    k32_handle *h = (k32_handle *)hEvent;
    if (!h || h->kind != HANDLE_EVENT)
        return 0;
    pthread_mutex_lock(&h->lock);
    h->signaled = signaled;
    if (signaled)
        pthread_cond_broadcast(&h->changed);
    pthread_mutex_unlock(&h->lock);
    return 1;
}

int SetEvent(void *hEvent) { return set_signaled(hEvent, 1); }

int ResetEvent(void *hEvent) { return set_signaled(hEvent, 0); }

unsigned int WaitForSingleObject(void *hHandle, unsigned int dwMilliseconds)
{
    k32_handle *h = (k32_handle *)hHandle;
    struct timespec until;
    int rc = 0;
    if (!h || h->kind != HANDLE_EVENT)
        return 0xFFFFFFFF;                         /* WAIT_FAILED */
    clock_gettime(CLOCK_REALTIME, &until);
    until.tv_sec += dwMilliseconds / 1000;
    until.tv_nsec += (long)(dwMilliseconds % 1000) * 1000000L;
    if (until.tv_nsec >= 1000000000L)
    {
        until.tv_sec++;
        until.tv_nsec -= 1000000000L;
    }
    pthread_mutex_lock(&h->lock);
    while (!h->signaled && rc != ETIMEDOUT)
        rc = dwMilliseconds == 0xFFFFFFFF ? pthread_cond_wait(&h->changed, &h->lock)
                                          : pthread_cond_timedwait(&h->changed, &h->lock, &until);
    if (h->signaled)
    {
        if (!h->manual)
            h->signaled = 0;
        rc = 0;
    }
    pthread_mutex_unlock(&h->lock);
    return rc == 0 ? 0 : 0x102;
}

int CloseHandle(void *hObject)
{
    k32_handle *h = (k32_handle *)hObject;
    int i;
    pthread_mutex_lock(&views_lock);
    for (i = 0; i < MAX_VIEWS; i++)
        if (views[i].address && views[i].address == hObject)
        {
            munmap(views[i].address, views[i].size);
            views[i].address = 0;
            pthread_mutex_unlock(&views_lock);
            return 1;
        }
    pthread_mutex_unlock(&views_lock);
    if (!h || h == (void *)(intptr_t)-1)
        return 0;
    switch (h->kind)
    {
        case HANDLE_FILE:
        case HANDLE_MAPPING:
            close(h->fd);
            break;
        case HANDLE_EVENT:
            pthread_cond_destroy(&h->changed);
            pthread_mutex_destroy(&h->lock);
            break;
        default:
            return 0;
    }
    h->kind = 0;
    free(h);
    return 1;
}
