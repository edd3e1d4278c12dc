/* Stand-in for the Citect SCADA client's CTAPI.dll where 224 (Syrofen.SCADA.Domain) runs under Mono
   on Linux: there is no Citect server to reach, so the client refuses. ctOpen gives no connection
   and reports "connection refused"; every call on a connection or a search then reports a bad
   handle, as no connection was ever given. Each failure returns 0 and leaves its code where the
   managed side reads the thread's last error (errno under Mono): CitectErrorFlag plus the code of
   224's CitectErrorCodeEnum (src/Citect/CitectErrorCodeEnum.cs). */

#include <errno.h>

#define CITECT_ERROR_FLAG 0x20000000
#define CT_ERROR_HANDLE 15            /* CtErrorHandle */
#define CT_ERROR_CONNECTION_REFUSED 189 /* CtErrorWSAECONNREFUSED */

static int fail(int code)
{
    errno = CITECT_ERROR_FLAG + code;
    return 0;
}

int ctOpen(const char *computer, const char *user, const char *password, int mode)
{
    (void)computer; (void)user; (void)password; (void)mode;
    return fail(CT_ERROR_CONNECTION_REFUSED);
}

int ctClose(int hCTAPI)
{
    (void)hCTAPI;
    return fail(CT_ERROR_HANDLE);
}

int ctFindFirst(int hCTAPI, const char *tableName, const char *filter, int *objectHandle, int flags)
{
    (void)hCTAPI; (void)tableName; (void)filter; (void)flags;
    *objectHandle = 0;
    return fail(CT_ERROR_HANDLE);
}

int ctFindNext(int hFind, int *objectHandle)
{
    (void)hFind;
    *objectHandle = 0;
    return fail(CT_ERROR_HANDLE);
}

int ctFindClose(int hFind)
{
    (void)hFind;
    return fail(CT_ERROR_HANDLE);
}

int ctGetProperty(int hObject, const char *name, char *data, int bufferLength, int *resultLength, int type)
{
    (void)hObject; (void)name; (void)data; (void)bufferLength; (void)type;
    *resultLength = 0;
    return fail(CT_ERROR_HANDLE);
}

int ctTagGetProperty(int hCTAPI, const char *tagName, const char *propertyName, char *data, int bufferLength, int type)
{
    (void)hCTAPI; (void)tagName; (void)propertyName; (void)data; (void)bufferLength; (void)type;
    return fail(CT_ERROR_HANDLE);
}

int ctTagRead(int hCTAPI, const char *tag, char *value, int length)
{
    (void)hCTAPI; (void)tag; (void)value; (void)length;
    return fail(CT_ERROR_HANDLE);
}
