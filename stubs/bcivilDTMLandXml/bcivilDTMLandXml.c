/* Stand-in for the maker's native LandXML terrain library (bcivilDTMLandXml.3.0.dll) where the parts
   run under Mono on Linux, with the calls that 004's Application makes. Browsing reads a LandXML
   file for real: its linear unit (Units/Metric or Units/Imperial) and each Surface's name, in file
   order; a surface that the caller accepts is handed back as a terrain handle (its ordinal in the
   file), since the terrain engine behind the library is not rebuilt; while the caller's callback
   runs, the terrain stand-in takes the surface's points (Definition/Pnts) for that handle.
   Export writes a LandXML file with the project, application, unit and one named surface, with the
   points (Definition/Pnts) that the terrain stand-in handed over for the terrain's handle
   (StandIn_holdPoints); no faces, since the TIN is not the library's here. Calls answer an HRESULT:
   0, or E_FAIL with the error id that the managed side maps (2: file not loaded, 3: file not created). */

#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <stdint.h>

#define S_OK 0
#define E_FAIL ((int)0x80004005)

typedef int (*SurfaceBrowsing)(void *dtm, const char *surfaceName);
typedef int (*SurfaceBrowsingImport)(const char *surfaceName);

/* What the reader loads of an accepted surface (source data, definition), as the caller last
   chose: a surface's points (its definition) are handed over only with definitions; source data
   (breaklines, boundaries) is not read, since no terrain is built here. */
static int s_importSourceData = 1;
static int s_importDefinitions = 1;

unsigned int TelremexComCW_IsFailure(int hResult)
{
    return hResult < 0 ? 1u : 0u;
}

void bcDTMLandXML_setImportTypes(int sourceData, int definition)
{
    s_importSourceData = sourceData;
    s_importDefinitions = definition;
}

static char *read_file(const char *fileName)
{
    FILE *f = fileName ? fopen(fileName, "rb") : NULL;
    long size;
    char *text;
    if (!f)
        return NULL;
    fseek(f, 0, SEEK_END);
    size = ftell(f);
    fseek(f, 0, SEEK_SET);
    text = (char *)malloc((size_t)size + 1);
    if (text && fread(text, 1, (size_t)size, f) != (size_t)size)
    {
        free(text);
        text = NULL;
    }
    if (text)
        text[size] = '\0';
    fclose(f);
    return text;
}

/* Copies the value of attribute name="..." of the element that starts at tag into value, with the
   XML entities that export writes read back. */
static int read_attribute(const char *tag, const char *name, char *value, size_t size)
{
    const char *end = strchr(tag, '>');
    size_t nameLen = strlen(name);
    const char *p = tag;
    while ((p = strstr(p, name)) != NULL && (!end || p < end))
    {
        if ((p[-1] == ' ' || p[-1] == '\t' || p[-1] == '\n' || p[-1] == '\r') && p[nameLen] == '=' &&
            (p[nameLen + 1] == '"' || p[nameLen + 1] == '\''))
        {
            char quote = p[nameLen + 1];
            const char *start = p + nameLen + 2;
            const char *stop = strchr(start, quote);
            static const char *entities[][2] = { { "&amp;", "&" }, { "&lt;", "<" }, { "&gt;", ">" },
                                                 { "&quot;", "\"" }, { "&apos;", "'" } };
            size_t len = 0;
            if (!stop)
                return 0;
            while (start < stop && len + 1 < size)
            {
                size_t e, n = 0;
                for (e = 0; e < 5 && n == 0; e++)
                {
                    size_t entityLen = strlen(entities[e][0]);
                    if (strncmp(start, entities[e][0], entityLen) == 0)
                    {
                        value[len++] = entities[e][1][0];
                        n = entityLen;
                    }
                }
                if (n == 0)
                    value[len++] = *start++;
                else
                    start += n;
            }
            value[len] = '\0';
            return 1;
        }
        p += nameLen;
    }
    return 0;
}

static int is_element(const char *p, const char *name)
{
    size_t len = strlen(name);
    return p[0] == '<' && strncmp(p + 1, name, len) == 0 &&
           (p[len + 1] == ' ' || p[len + 1] == '>' || p[len + 1] == '/' || p[len + 1] == '\t' ||
            p[len + 1] == '\r' || p[len + 1] == '\n');
}

/* The points of the surface being handed to the caller (its Definition's Pnts, each P written
   "northing easting elevation"), held while the caller's surface callback runs, so that the terrain
   stand-in can take them for the handle it is given (StandIn_surfacePoints). */
static double *s_points;
static int s_pointCount;
static intptr_t s_pointsHandle;

static void read_points(const char *surface)
{
    const char *end = strstr(surface, "</Surface>");
    const char *p = surface;
    int capacity = 0;
    s_pointCount = 0;
    while ((p = strstr(p, "<P")) != NULL && (!end || p < end))
    {
        double n, e, z;
        const char *text;
        if (p[2] != ' ' && p[2] != '>' && p[2] != '\t')
        {
            p += 2;
            continue;
        }
        text = strchr(p, '>');
        if (!text)
            break;
        if (sscanf(text + 1, "%lf %lf %lf", &n, &e, &z) == 3)
        {
            if (s_pointCount == capacity)
            {
                capacity = capacity ? capacity * 2 : 64;
                s_points = (double *)realloc(s_points, sizeof(double) * 3 * (size_t)capacity);
            }
            s_points[3 * s_pointCount] = e;
            s_points[3 * s_pointCount + 1] = n;
            s_points[3 * s_pointCount + 2] = z;
            s_pointCount++;
        }
        p = text;
    }
}

/* Copies up to max points (x, y, z) of the surface handed out under handle into xyz while its
   callback runs; answers how many points the surface has (0 for any other handle). */
int StandIn_surfacePoints(intptr_t handle, double *xyz, int max)
{
    int i;
    if (handle == 0 || handle != s_pointsHandle)
        return 0;
    for (i = 0; i < s_pointCount && i < max; i++)
        memcpy(xyz + 3 * i, s_points + 3 * i, sizeof(double) * 3);
    return s_pointCount;
}

static int browse(const char *fileName, SurfaceBrowsing hdlP, SurfaceBrowsingImport hdlImportP, int *errorId,
                  int *isMetric, char *units, int unitsLen)
{
    char *text = read_file(fileName);
    const char *p;
    char name[1024];
    intptr_t ordinal = 0;

    *errorId = 0;
    if (!text || !strstr(text, "<LandXML"))
    {
        free(text);
        *errorId = 2;
        return E_FAIL;
    }

    for (p = text; (p = strchr(p, '<')) != NULL; p++)
    {
        if (isMetric && (is_element(p, "Metric") || is_element(p, "Imperial")))
        {
            *isMetric = is_element(p, "Metric");
            if (units && unitsLen > 0 && !read_attribute(p, "linearUnit", units, (size_t)unitsLen))
                units[0] = '\0';
        }
        else if (is_element(p, "Surface"))
        {
            if (!read_attribute(p, "name", name, sizeof(name)))
                name[0] = '\0';
            ordinal++;
            if (hdlImportP == NULL || hdlImportP(name))
            {
                /* The points are the surface's definition: none when the caller chose not to
                   import definitions. */
                if (s_importDefinitions)
                    read_points(p);
                else
                    s_pointCount = 0;
                s_pointsHandle = ordinal;
                hdlP((void *)ordinal, name);
                s_pointsHandle = 0;
            }
        }
    }
    free(text);
    return S_OK;
}

int _LANDXML_browseSurface(const char *fileName, SurfaceBrowsing hdlP, int *errorId)
{
    return browse(fileName, hdlP, NULL, errorId, NULL, NULL, 0);
}

int _LANDXML_browseSurfaceWithUnits(const char *fileName, SurfaceBrowsing hdlP, SurfaceBrowsingImport hdlImportP,
                                    int *errorId, int *isMetric, char *units, int unitsLen)
{
    *isMetric = 1;
    if (units && unitsLen > 0)
        units[0] = '\0';
    return browse(fileName, hdlP, hdlImportP, errorId, isMetric, units, unitsLen);
}

/* The points (x, y, z) of the terrain to be exported, which the terrain stand-in hands over under the
   terrain's handle when it is asked for it (a terrain made in managed code, with no handle, is given
   one here); the export of that handle writes them. */
static double *s_heldPoints;
static int s_heldCount;
static intptr_t s_heldHandle;
static intptr_t s_nextHandle = 0x10000;

intptr_t StandIn_holdPoints(intptr_t handle, const double *xyz, int count)
{
    s_heldHandle = handle ? handle : ++s_nextHandle;
    s_heldCount = 0;
    s_heldPoints = (double *)realloc(s_heldPoints, sizeof(double) * 3 * (size_t)(count > 0 ? count : 1));
    if (s_heldPoints && count > 0)
    {
        memcpy(s_heldPoints, xyz, sizeof(double) * 3 * (size_t)count);
        s_heldCount = count;
    }
    return s_heldHandle;
}

static void write_escaped(FILE *f, const char *s)
{
    for (; s && *s; s++)
    {
        switch (*s)
        {
        case '&': fputs("&amp;", f); break;
        case '<': fputs("&lt;", f); break;
        case '>': fputs("&gt;", f); break;
        case '"': fputs("&quot;", f); break;
        default: fputc(*s, f); break;
        }
    }
}

int _DTM_exportLandXmlFileWithUnitsAndExportOptions(void *self, const char *dtmName, const char *fileName,
                                                     const char *projectName, const char *projectDescr,
                                                     const char *version, const char *applicationName, int isMetric,
                                                     const char *unit, int *errorId, int includeFeatures,
                                                     int includeTriangles)
{
    FILE *f = fileName ? fopen(fileName, "w") : NULL;
    *errorId = 0;
    if (!f)
    {
        *errorId = 3;
        return E_FAIL;
    }
    fputs("<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n<LandXML version=\"", f);
    write_escaped(f, version && *version ? version : "1.2");
    fputs("\" xmlns=\"http://www.landxml.org/schema/LandXML-1.2\">\n  <Units>\n    <", f);
    fputs(isMetric ? "Metric" : "Imperial", f);
    fputs(" linearUnit=\"", f);
    write_escaped(f, unit);
    fputs("\" />\n  </Units>\n  <Project name=\"", f);
    write_escaped(f, projectName);
    fputs("\" desc=\"", f);
    write_escaped(f, projectDescr);
    fputs("\" />\n", f);
    if (applicationName && *applicationName)
    {
        fputs("  <Application name=\"", f);
        write_escaped(f, applicationName);
        fputs("\" />\n", f);
    }
    fputs("  <Surfaces>\n    <Surface name=\"", f);
    write_escaped(f, dtmName && *dtmName ? dtmName : "Surface");
    fputs("\">\n", f);
    if (includeTriangles)
    {
        fputs("      <Definition surfType=\"TIN\">\n", f);
        if (self && (intptr_t)self == s_heldHandle && s_heldCount > 0)
        {
            /* Each point as LandXML writes it: northing easting elevation. */
            int i;
            fputs("        <Pnts>\n", f);
            for (i = 0; i < s_heldCount; i++)
                fprintf(f, "          <P id=\"%d\">%.15g %.15g %.15g</P>\n", i + 1, s_heldPoints[3 * i + 1],
                        s_heldPoints[3 * i], s_heldPoints[3 * i + 2]);
            fputs("        </Pnts>\n", f);
        }
        else
            fputs("        <Pnts />\n", f);
        fputs("        <Faces />\n      </Definition>\n", f);
    }
    if (includeFeatures)
        fputs("      <SourceData />\n", f);
    fputs("    </Surface>\n  </Surfaces>\n</LandXML>\n", f);
    if (fclose(f) != 0)
    {
        *errorId = 3;
        return E_FAIL;
    }
    return S_OK;
}

int _DTM_exportLandXmlFileWithUnits(void *self, const char *dtmName, const char *fileName, const char *projectName,
                                    const char *projectDescr, const char *version, int isMetric, const char *unit,
                                    int *errorId)
{
    return _DTM_exportLandXmlFileWithUnitsAndExportOptions(self, dtmName, fileName, projectName, projectDescr, version,
                                                           "", isMetric, unit, errorId, 1, 1);
}

/* Feature names and the feature callback of 003's provider. The terrain engine is not rebuilt, so an
   import meets no features to report and an export writes no features to name: the callback and the
   names are held until they are released or cleared, and not otherwise used. */
typedef void (*FeatureCallback)(int64_t featureId, const uint16_t *featureDefinitionName, const uint16_t *featureName,
                                const uint16_t *description, int featureType, const void *points, int numberOfPoints);

static FeatureCallback s_featureCallback;
static int s_featureNameCount;

void SetFeatureNameCallbackFunction(FeatureCallback featureDelegate)
{
    s_featureCallback = featureDelegate;
}

void ReleaseFeatureNameCallbackFunction(void)
{
    s_featureCallback = NULL;
}

void ClearFeatureNames(void)
{
    s_featureNameCount = 0;
}

void AddFeatureName(int64_t featureID, const uint16_t *featureName, const uint16_t *featureDefinition)
{
    (void)featureID;
    (void)featureName;
    (void)featureDefinition;
    s_featureNameCount++;
}
