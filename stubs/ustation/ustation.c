/* Stand-in for the CAD host's ustation.dll where 188 (Syrofen.RSS) runs under Mono on Linux
   without that host: its version query. There is no host, so the version is left at zero
   (all four numbers), which the news reader takes as "no version read"; the development number
   is left as the caller set it. */

typedef struct
{
    unsigned short release;
    unsigned short major;
    unsigned short minor;
    unsigned short subMinor;
} VersionNumber;

void mdlVersion_getVersionNumbers(VersionNumber *versionNumber, int *development)
{
    (void)versionNumber;
    (void)development;
}
