/* Stand-in for the surface modeling engine's native SurfaceModelingEngineLibrary.dll, for Mono on
   Linux. It exports the engine's 20 entry points and hands each call on to the managed engine in
   SurfaceModelingEngineLibrary.StandIn.dll (beside this library), which does the work. On the
   first call it loads that assembly into the caller's Mono domain and runs
   SurfaceModelingEngine.Register, which gives back the addresses of its methods; Mono's embedding
   functions are taken from the running process. Bools go back as 4-byte BOOLs, as the callers'
   DllImports read them. */

#define _GNU_SOURCE
#include <dlfcn.h>
#include <pthread.h>
#include <stdio.h>
#include <string.h>

typedef int (*NewIdFunction)(void);
typedef int (*IdFunction)(int);
typedef int (*IdBufferFunction)(int, void *);
typedef int (*CreateTinFunction)(int, void *, int);
typedef int (*GetZFunction)(int, double, double, double *);
typedef int (*CreateContourFunction)(int, int, double, double, double);
typedef int (*CreateCatmullRomContourFunction)(int, int, double, double, double, double, double);
typedef int (*LineFunction)(int, int, void *);

/* In the order of SurfaceModelingEngine.Register. */
static struct
{
    NewIdFunction GetNewTinID;
    CreateTinFunction CreateTin;
    IdFunction DeleteTin;
    IdFunction GetTinPointCount;
    IdFunction GetTinTriangleCount;
    IdBufferFunction GetTinPoints;
    IdBufferFunction GetTinTriangles;
    GetZFunction GetZFromTin;
    NewIdFunction GetNewContourID;
    CreateContourFunction CreateContour;
    CreateCatmullRomContourFunction CreateCatmullRomContour;
    IdFunction DeleteContour;
    IdBufferFunction GetNumberOfContourLines;
    LineFunction GetNumberOfPointsInContourLine;
    IdBufferFunction GetNumberOfPointsInAllContourLines;
    IdBufferFunction GetTotalNumberOfPointsInAllContourLines;
    LineFunction GetContourLinePoints;
    IdBufferFunction GetAllContourLinePoints;
    LineFunction GetContourLineLevel;
    IdBufferFunction GetAllContourLineLevels;
} engine;

static int engineRegistered;
static pthread_mutex_t engineLock = PTHREAD_MUTEX_INITIALIZER;

void SurfaceModelingEngine_Register(void **entryPoints, int count)
{
    if (count * sizeof(void *) == sizeof(engine))
    {
        memcpy(&engine, entryPoints, sizeof(engine));
        engineRegistered = 1;
    }
}

static void LoadEngine(void)
{
    void *(*domain_get)(void);
    void *(*domain_assembly_open)(void *, const char *);
    void *(*assembly_get_image)(void *);
    void *(*class_from_name)(void *, const char *, const char *);
    void *(*class_get_method_from_name)(void *, const char *, int);
    void *(*runtime_invoke)(void *, void *, void **, void **);
    Dl_info self;
    char path[4096];
    char *slash;
    void *assembly, *image, *klass, *method, *exception = NULL;

    pthread_mutex_lock(&engineLock);
    if (engineRegistered)
    {
        pthread_mutex_unlock(&engineLock);
        return;
    }

    *(void **)&domain_get = dlsym(RTLD_DEFAULT, "mono_domain_get");
    *(void **)&domain_assembly_open = dlsym(RTLD_DEFAULT, "mono_domain_assembly_open");
    *(void **)&assembly_get_image = dlsym(RTLD_DEFAULT, "mono_assembly_get_image");
    *(void **)&class_from_name = dlsym(RTLD_DEFAULT, "mono_class_from_name");
    *(void **)&class_get_method_from_name = dlsym(RTLD_DEFAULT, "mono_class_get_method_from_name");
    *(void **)&runtime_invoke = dlsym(RTLD_DEFAULT, "mono_runtime_invoke");

    if (domain_get && domain_assembly_open && assembly_get_image && class_from_name &&
        class_get_method_from_name && runtime_invoke && dladdr((void *)LoadEngine, &self) &&
        strlen(self.dli_fname) < sizeof(path) - 64)
    {
        strcpy(path, self.dli_fname);
        slash = strrchr(path, '/');
        strcpy(slash ? slash + 1 : path, "SurfaceModelingEngineLibrary.StandIn.dll");

        assembly = domain_assembly_open(domain_get(), path);
        image = assembly ? assembly_get_image(assembly) : NULL;
        klass = image ? class_from_name(image, "SurfaceModelingEngineLibrary", "SurfaceModelingEngine") : NULL;
        method = klass ? class_get_method_from_name(klass, "Register", 0) : NULL;
        if (method)
        {
            runtime_invoke(method, NULL, NULL, &exception);
        }
    }

    if (!engineRegistered)
    {
        fprintf(stderr, "SurfaceModelingEngineLibrary: the managed engine could not be loaded\n");
    }
    pthread_mutex_unlock(&engineLock);
}

/* Every entry point answers 0 (false, or no id) when the engine is not there. */
#define ENGINE(call) (LoadEngine(), engineRegistered ? engine.call : 0)

int GetNewTinID(void) { return ENGINE(GetNewTinID()); }
int CreateTin(int tinID, void *points, int numPoints) { return ENGINE(CreateTin(tinID, points, numPoints)); }
int DeleteTin(int tinID) { return ENGINE(DeleteTin(tinID)); }
int GetTinPointCount(int tinID) { return ENGINE(GetTinPointCount(tinID)); }
int GetTinTriangleCount(int tinID) { return ENGINE(GetTinTriangleCount(tinID)); }
int GetTinPoints(int tinID, void *buffer) { return ENGINE(GetTinPoints(tinID, buffer)); }
int GetTinTriangles(int tinID, void *buffer) { return ENGINE(GetTinTriangles(tinID, buffer)); }
int GetZFromTin(int tinID, double x, double y, double *z) { *z = 0.0; return ENGINE(GetZFromTin(tinID, x, y, z)); }
int GetNewContourID(void) { return ENGINE(GetNewContourID()); }
int CreateContour(int contourID, int tinID, double startZ, double endZ, double incrementZ)
{
    return ENGINE(CreateContour(contourID, tinID, startZ, endZ, incrementZ));
}
int CreateCatmullRomContour(int contourID, int tinID, double startZ, double endZ, double incrementZ,
                            double distanceFactor, double numberCurvePoints)
{
    return ENGINE(CreateCatmullRomContour(contourID, tinID, startZ, endZ, incrementZ, distanceFactor, numberCurvePoints));
}
int DeleteContour(int contourID) { return ENGINE(DeleteContour(contourID)); }
int GetNumberOfContourLines(int contourID, int *result) { *result = 0; return ENGINE(GetNumberOfContourLines(contourID, result)); }
int GetNumberOfPointsInContourLine(int contourID, int contourLineIndex, int *result)
{
    *result = 0;
    return ENGINE(GetNumberOfPointsInContourLine(contourID, contourLineIndex, result));
}
int GetNumberOfPointsInAllContourLines(int contourID, int *buffer) { return ENGINE(GetNumberOfPointsInAllContourLines(contourID, buffer)); }
int GetTotalNumberOfPointsInAllContourLines(int contourID, int *result)
{
    *result = 0;
    return ENGINE(GetTotalNumberOfPointsInAllContourLines(contourID, result));
}
int GetContourLinePoints(int contourID, int contourLineIndex, void *buffer)
{
    return ENGINE(GetContourLinePoints(contourID, contourLineIndex, buffer));
}
int GetAllContourLinePoints(int contourID, void *buffer) { return ENGINE(GetAllContourLinePoints(contourID, buffer)); }
int GetContourLineLevel(int contourID, int contourLineIndex, int *result)
{
    *result = 0;
    return ENGINE(GetContourLineLevel(contourID, contourLineIndex, result));
}
int GetAllContourLineLevels(int contourID, int *buffer) { return ENGINE(GetAllContourLineLevels(contourID, buffer)); }
