/*
 * Status codes: zero means success, 0x8000 means error, with BSI-prefixed aliases for both.
 */
namespace Syrofen.MX.Base
{
    public enum BentleyStatus
    {
        SUCCESS = 0,
        ERROR = 0x8000,
        BSISUCCESS = SUCCESS,
        BSIERROR = ERROR,
    }
}
