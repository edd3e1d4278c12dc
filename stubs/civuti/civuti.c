/* Stand-in for the maker's native civil utilities (civuti.3.0.dll) where the parts run under Mono
   on Linux: the product's long version number, read by 003's LandXML export. No civil product is
   installed, so the version is an empty UTF-16 string. */

static const unsigned short s_noVersion[1] = { 0 };

const unsigned short *aecParams_getLongVersionNumber(void)
{
    return s_noVersion;
}
