/*
 * Supplies the current local time in ticks, the one timestamp used for cache and request
 * comparisons.
 */
using System;

namespace Syrofen.Maps.Support
{
    static class VirtualMapsCacheLibrary
    {
        public static long GetNumberOfTicksForCache()
        {
            return DateTime.Now.Ticks;
        }


    }
}
