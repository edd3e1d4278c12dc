/*
 * Reports a connection check's outcome; ConnectionOK is zero, so the default reads as success.
 * Each other member names a failure cause.
 */
namespace Syrofen.SCADA.Domain
{
    public enum TestConnectionResult
    {
        ConnectionOK,
        ConnectionNotAvailable,
        ConnectionDoesNotSupport64Bit,
        ConnectionSourceFileMissing,
        ConnectionSourceFileInvalid,
        ConnectionStringIsEmpty,
        ConnectionPropertiesIncomplete,
        ConnectionCustomSQLTableQueryIsEmpty,
        ConnectionStringIsInvalid,
        ConnectionDsnDoesNotExist,
        ConnectionSourceFileInUse
    }
}
