/* Stand-in for Windows' kernel32.dll where the parts run under Mono on Linux: the performance
   counter that the code timer (059's HmCodeTimer, which the drawing control starts) reads through
   DllImport("kernel32.dll"). It hands on to the system's monotonic clock, counting nanoseconds. */
#include <time.h>

int QueryPerformanceFrequency(long long *frequency)
{
    *frequency = 1000000000LL;
    return 1;
}

int QueryPerformanceCounter(long long *count)
{
    struct timespec now;
    if (clock_gettime(CLOCK_MONOTONIC, &now) != 0)
        return 0;
    *count = (long long)now.tv_sec * 1000000000LL + now.tv_nsec;
    return 1;
}
