/* Stand-in for the performance counter of Windows' kernel32.dll where the parts run under Mono on
   Linux (Syrofen.Support's HmCodeTimer reads it through DllImport("kernel32.dll")). Mono maps
   kernel32.dll to its own runtime, which lacks these two calls; Syrofen.Support.dll.config maps
   them here. The counter is the monotonic clock in nanoseconds. */

#include <stdint.h>
#include <time.h>

int QueryPerformanceFrequency(int64_t *frequency)
{
    *frequency = 1000000000LL;
    return 1;
}

int QueryPerformanceCounter(int64_t *count)
{
    struct timespec now;
    if (clock_gettime(CLOCK_MONOTONIC, &now) != 0)
        return 0;
    *count = (int64_t)now.tv_sec * 1000000000LL + now.tv_nsec;
    return 1;
}
