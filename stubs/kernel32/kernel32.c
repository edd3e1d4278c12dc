/* Stand-in for Windows' kernel32.dll where the parts run under Mono on Linux: the high-resolution
   performance counter that the code timers (059's HmCodeTimer) read through
   DllImport("kernel32.dll"). The counter is the system's monotonic clock in nanoseconds, so the
   frequency is 10^9 ticks a second; both calls answer nonzero (success), as kernel32 does. */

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
