/* Stand-in for Windows' shlwapi.dll where the parts run under Mono on Linux: the two calls the
   parts make through DllImport("shlwapi.dll"/"Shlwapi.dll"). StrFormatByteSize (the package
   action's file sizes, 141; CharSet.Auto, so Mono hands it a UTF-8 buffer) writes a size as
   "532 bytes" or with three significant digits and a unit ("1.52 KB"), truncating as Windows
   does. PathCompactPathExW (the window's recent-file names, 141 through 059; UTF-16) shortens a
   path to fit a buffer by putting "..." in place of the middle of the path, keeping its file
   name. */
#include <stdio.h>
#include <string.h>
#include <stdint.h>

long long StrFormatByteSize(long long size, char *buffer, int bufferSize)
{
    static const char *units[] = { "KB", "MB", "GB", "TB", "PB", "EB" };
    if (buffer == NULL || bufferSize <= 0)
        return 0;
    if (size < 1024) {
        snprintf(buffer, (size_t)bufferSize, "%lld bytes", size);
        return (long long)(intptr_t)buffer;
    }
    double value = (double)size / 1024.0;
    int unit = 0;
    while (value >= 1000.0 && unit < 5) {
        value /= 1024.0;
        unit++;
    }
    /* Three significant digits, the rest cut off (not rounded). */
    if (value >= 100.0)
        snprintf(buffer, (size_t)bufferSize, "%d %s", (int)value, units[unit]);
    else if (value >= 10.0)
        snprintf(buffer, (size_t)bufferSize, "%.1f %s", (double)((long long)(value * 10.0)) / 10.0, units[unit]);
    else
        snprintf(buffer, (size_t)bufferSize, "%.2f %s", (double)((long long)(value * 100.0)) / 100.0, units[unit]);
    return (long long)(intptr_t)buffer;
}

static size_t wlen(const uint16_t *s)
{
    size_t n = 0;
    while (s[n] != 0)
        n++;
    return n;
}

int PathCompactPathExW(uint16_t *out, const uint16_t *path, unsigned int max, unsigned int flags)
{
    (void)flags;
    if (out == NULL || path == NULL || max == 0)
        return 0;
    size_t length = wlen(path);
    size_t room = max - 1;
    if (length <= room) {
        memcpy(out, path, (length + 1) * sizeof(uint16_t));
        return 1;
    }
    /* The file name with the separator before it. */
    size_t name = length;
    while (name > 0 && path[name - 1] != '\\' && path[name - 1] != '/')
        name--;
    if (name > 0)
        name--;
    size_t nameLength = length - name;
    size_t o = 0;
    if (nameLength + 3 <= room) {
        size_t head = room - 3 - nameLength;
        memcpy(out, path, head * sizeof(uint16_t));
        o = head;
        out[o++] = '.'; out[o++] = '.'; out[o++] = '.';
        memcpy(out + o, path + name, nameLength * sizeof(uint16_t));
        o += nameLength;
    } else {
        /* Not even the name fits: its start, then "...". */
        size_t keep = room > 3 ? room - 3 : 0;
        memcpy(out, path + name, keep * sizeof(uint16_t));
        o = keep;
        for (size_t i = 0; i < 3 && o < room; i++)
            out[o++] = '.';
    }
    out[o] = 0;
    return 1;
}
