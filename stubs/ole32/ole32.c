/* Stand-in for Windows' ole32.dll (COM activation) under Mono on Linux, for 201's loader: Mono
   creates a [ComImport] class through CoCreateInstance in "ole32.dll". The COM servers that 201
   creates are the storm-sewer product's (its CONNECT client manager and its domain project options
   manager, registered by the product's ComClient assemblies, which are not in this tree). Here they
   are plain: the CONNECT client manager answers that nobody is signed in and that no CONNECT project
   is associated; the project options manager answers that change logging is off, as it does when no
   product project is open. Any other class is not registered (REGDB_E_CLASSNOTREG).
   Strings go out as BSTRs in Mono's own layout on Linux (a 4-byte byte count before the UTF-16
   text, allocated with malloc, freed by Mono with free). Built with soname ole32.dll, so that once
   the host has loaded it (CoInitializeEx), Mono's own lookup of "ole32.dll" finds it. */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>

typedef int32_t HRESULT;
typedef struct { uint32_t d1; uint16_t d2, d3; uint8_t d4[8]; } GUID;
typedef uint16_t *BSTR;
typedef int16_t VARIANT_BOOL; /* the servers' bool answers: 0 false, -1 true */

#define S_OK 0
#define E_NOINTERFACE ((HRESULT)0x80004002)
#define E_POINTER ((HRESULT)0x80004003)
#define CLASS_E_NOAGGREGATION ((HRESULT)0x80040110)
#define REGDB_E_CLASSNOTREG ((HRESULT)0x80040154)

static const GUID IID_IUnknown = {0x00000000, 0x0000, 0x0000, {0xC0, 0, 0, 0, 0, 0, 0, 0x46}};
/* ISyrofenCONNECTClientManager and its coclass SyrofenCONNECTClientManagerClass */
static const GUID IID_IConnectManager = {0x4B88A0D7, 0xE296, 0x4D69, {0x8D, 0xC7, 0xAD, 0xEA, 0x8F, 0xD9, 0x6C, 0xC0}};
static const GUID CLSID_ConnectManager = {0x73817808, 0xB681, 0x4944, {0xAA, 0x22, 0x0D, 0x84, 0xAE, 0x40, 0x29, 0x52}};
/* ISyrofenDomainProjectOptionsManager and its coclass SyrofenDomainProjectOptionsManagerClass */
static const GUID IID_IOptionsManager = {0xB3ED80F0, 0xCA6F, 0x42CF, {0x9E, 0x10, 0x48, 0x82, 0xF1, 0x2A, 0x97, 0xCB}};
static const GUID CLSID_OptionsManager = {0x30BB38B4, 0x74C4, 0x4672, {0x89, 0x61, 0x40, 0xFF, 0x32, 0x4E, 0xE7, 0x77}};

static int same(const GUID *a, const GUID *b) { return memcmp(a, b, sizeof(GUID)) == 0; }

typedef struct Object { void **vtbl; int32_t refs; const GUID *iid; } Object;

static HRESULT QueryInterface(Object *self, const GUID *riid, void **ppv)
{
    if (!ppv) return E_POINTER;
    if (same(riid, &IID_IUnknown) || same(riid, self->iid)) {
        self->refs++;
        *ppv = self;
        return S_OK;
    }
    *ppv = NULL;
    return E_NOINTERFACE;
}
static uint32_t AddRef(Object *self) { return (uint32_t)++self->refs; }
static uint32_t Release(Object *self)
{
    int32_t left = --self->refs;
    if (left == 0) free(self);
    return (uint32_t)left;
}

static BSTR NewBstr(const uint16_t *text, uint32_t chars)
{
    uint32_t *block = malloc(4 + chars * 2 + 2);
    if (!block) return NULL;
    block[0] = chars * 2;
    uint16_t *s = (uint16_t *)(block + 1);
    if (chars) memcpy(s, text, chars * 2);
    s[chars] = 0;
    return s;
}

/* The signed-in user: nobody is signed in, so the name and e-mail are empty. */
static HRESULT GetCONNECTName(Object *self, BSTR *ret) { (void)self; *ret = NewBstr(NULL, 0); return S_OK; }
static HRESULT GetCONNECTEmail(Object *self, BSTR *ret) { (void)self; *ret = NewBstr(NULL, 0); return S_OK; }
static HRESULT GetCONNECTStatus(Object *self, VARIANT_BOOL *ret) { (void)self; *ret = 0; return S_OK; }
static HRESULT GetCONNECTProject(Object *self, BSTR *projectName, VARIANT_BOOL *ret)
{
    (void)self;
    *projectName = NULL;
    *ret = 0;
    return S_OK;
}
static HRESULT GetChangeLoggingEnabled(Object *self, VARIANT_BOOL *ret) { (void)self; *ret = 0; return S_OK; }

static void *ConnectManagerVtbl[] = {(void *)QueryInterface, (void *)AddRef, (void *)Release,
    (void *)GetCONNECTName, (void *)GetCONNECTEmail, (void *)GetCONNECTStatus, (void *)GetCONNECTProject};
static void *OptionsManagerVtbl[] = {(void *)QueryInterface, (void *)AddRef, (void *)Release,
    (void *)GetChangeLoggingEnabled};

HRESULT CoInitializeEx(void *reserved, uint32_t coInit) { (void)reserved; (void)coInit; return S_OK; }
HRESULT CoInitialize(void *reserved) { (void)reserved; return S_OK; }
void CoUninitialize(void) { }

HRESULT CoCreateInstance(const GUID *rclsid, void *outer, uint32_t context, const GUID *riid, void **ppv)
{
    (void)context;
    if (!ppv) return E_POINTER;
    *ppv = NULL;
    if (outer) return CLASS_E_NOAGGREGATION;
    Object *o;
    if (same(rclsid, &CLSID_ConnectManager)) {
        o = malloc(sizeof(Object));
        o->vtbl = ConnectManagerVtbl;
        o->iid = &IID_IConnectManager;
    } else if (same(rclsid, &CLSID_OptionsManager)) {
        o = malloc(sizeof(Object));
        o->vtbl = OptionsManagerVtbl;
        o->iid = &IID_IOptionsManager;
    } else {
        return REGDB_E_CLASSNOTREG;
    }
    o->refs = 1;
    HRESULT hr = QueryInterface(o, riid, ppv);
    Release(o);
    return hr;
}
