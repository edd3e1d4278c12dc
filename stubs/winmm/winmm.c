/* Stand-in for Windows' winmm.dll where the parts run under Mono on Linux: timeGetTime, which the
   drawing control (141) reads through DllImport("winmm.dll") to time its redraws. It hands on to
   the system's monotonic clock: milliseconds, wrapping at 2^32 as timeGetTime does. */
#include <time.h>

unsigned int timeGetTime(void)
{
    struct timespec now;
    clock_gettime(CLOCK_MONOTONIC, &now);
    return (unsigned int)((unsigned long long)now.tv_sec * 1000ULL + (unsigned long long)now.tv_nsec / 1000000ULL);
}
