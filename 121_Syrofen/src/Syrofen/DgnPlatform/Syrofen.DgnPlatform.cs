/*
 * Defines the numeric result codes used by the DgnPlatform layer, a two-level issue severity, and
 * two callback signatures. The codes are grouped into ranges, and some members are written as
 * offsets from base constants declared at the end of the enum. One callback reports a message with
 * its severity. The other turns an entry of a native SQL statement, given as a raw pointer plus an
 * index, into a managed object.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Security;

namespace Syrofen.DgnPlatform
{
    /// <summary>
    /// The backing type is int, so a raw native status can be cast straight to this enum. Codes are
    /// listed from high to low, with the base constants last.
    /// </summary>
    public enum DgnDbResult : int
    {
        MODEL_NOT_FOUND = 255,
        ERROR_MismatchCantOpenForWrite = 204804,
        /// <summary>
        /// This works out to 204800 + 3 = 204803. ERROR_MismatchCantOpenForWrite (204804) is the
        /// next value up.
        /// </summary>
        ERROR_ProfileUpgradeFailed = DGNSCHEMA_ERROR_BASE + 3,
        ERROR_ProfileTooNew = DGNSCHEMA_ERROR_BASE + 2,
        ERROR_ProfileTooOld = DGNSCHEMA_ERROR_BASE + 1,
        /// <summary>
        /// This has the same value as PATHNAME_ERROR_LAST, so ToString on 159743 may return either
        /// name. The pathname errors 155649 through 155655 fall between PATHNAME_ERROR_BASE and
        /// this value.
        /// </summary>
        ERROR_UnknownError = 159743,
        ERROR_CantDeleteDir = 155655,
        ERROR_AccessViolation = 155654,
        ERROR_CantDeleteFile = 155653,
        ERROR_FileNotFound = 155652,
        ERROR_CantCreate = 155651,
        ERROR_AlreadyExists = 155650,
        ERROR_IllegalName = 155649,
        ERROR_NotDgnMarkupProject = DGNPROJECT_ERROR_BASE + 17,
        ERROR_MissingPropertyTable = DGNPROJECT_ERROR_BASE + 16,
        ERROR_UnitsMissing = DGNPROJECT_ERROR_BASE + 15,
        ERROR_MissingDomain = DGNPROJECT_ERROR_BASE + 14,
        ERROR_SQLSchemaError = DGNPROJECT_ERROR_BASE + 11,
        ERROR_InvalidSchemaVersion = DGNPROJECT_ERROR_BASE + 10,
        ERROR_WrongBeSQLiteSchemaVersion = DGNPROJECT_ERROR_BASE + 9,
        ERROR_ViewNotFound = DGNPROJECT_ERROR_BASE + 8,
        ERROR_CantOpenSeedFile = DGNPROJECT_ERROR_BASE + 7,
        /// <summary>
        /// 151558 is DGNPROJECT_ERROR_BASE + 6, which comes just before the offset entries starting
        /// at +7. No members use +12 or +13.
        /// </summary>
        ERROR_NotBoundProject = 151558,
        ERROR_CantCreateDgnFile = 151557,
        ERROR_CantCreateProjectFile = 151556,
        ERROR_MissingProjectFile = 151555,
        ERROR_CorruptDatabase = 151554,
        ERROR_MustBeInProjectDir = 151553,
        ERROR_SQLiteError = 77898,
        ERROR_TransactionActive = 77897,
        ERROR_InvalidFileSchema = 77896,
        ERROR_PasswordAlreadyUsed = 77895,
        ERROR_RightNotGranted = 77894,
        ERROR_InvalidOperationForNestedFile = 77893,
        ERROR_NoModel = 77892,
        ERROR_ModelNotFilled = 77891,
        ERROR_CopyError = 77890,
        ERROR_RenameError = 77889,
        ERROR_ModelLoadError = 77888,
        ERROR_UnableToImportSeed = 77887,
        ERROR_NotLocked = 77886,
        ERROR_NoSuchModel = 77885,
        ERROR_NotOpenForWrite = 77884,
        ERROR_UnknownFormat = 77883,
        ERROR_ModelAlreadyLoaded = 77882,
        ERROR_CompressionError = 77881,
        ERROR_CertificatePurpose = 77880,
        ERROR_NeverWriteable = 77879,
        ERROR_WriteError = 77878,
        ERROR_ReadError = 77877,
        ERROR_BadArg = 77876,
        ERROR_HasChanges = 77875,
        ERROR_AlreadyLoaded = 77874,
        ERROR_NotOpen = 77873,
        ERROR_NotLoaded = 77872,
        STATUS_NoExportRights = DGNOPEN_STATUS_BASE + 46,
        STATUS_FileInUse = DGNOPEN_STATUS_BASE + 45,
        STATUS_FileIsReadonly = DGNOPEN_STATUS_BASE + 44,
        STATUS_OutOfMemory = DGNOPEN_STATUS_BASE + 43,
        STATUS_UpgradeFailed = DGNOPEN_STATUS_BASE + 42,
        STATUS_OperationComplete = DGNOPEN_STATUS_BASE + 41,
        STATUS_CannotOpenSeed = DGNOPEN_STATUS_BASE + 40,
        STATUS_BadFile = DGNOPEN_STATUS_BASE + 39,
        STATUS_InsecureEnvironment = DGNOPEN_STATUS_BASE + 38,
        STATUS_SaveToPerformed = DGNOPEN_STATUS_BASE + 36,
        STATUS_FileHasNewFeatures = DGNOPEN_STATUS_BASE + 35,
        STATUS_CorruptFile = DGNOPEN_STATUS_BASE + 34,
        STATUS_IsEncrypted = DGNOPEN_STATUS_BASE + 33,
        STATUS_InvalidSeed = 77848,
        /// <summary>
        /// 77844 is DGNOPEN_STATUS_BASE + 20. It is a different value from STATUS_BadFile, which is
        /// base + 39 = 77863.
        /// </summary>
        STATUS_BAD_FILE = 77844,
        STATUS_OpenCanceled = 77842,
        STATUS_FileNotFound = 77841,
        STATUS_TooManyOpenFiles = 77840,
        STATUS_FileNotLoaded = 77836,
        STATUS_FileCorrupt = 77835,
        STATUS_WrongProject = 77834,
        STATUS_VersionMismatch = 77833,
        STATUS_UnrecognizedFormat = 77832,
        STATUS_BadFilename = 77831,
        STATUS_FileAlreadyExists = 77830,
        STATUS_AlreadyOpen = 77829,
        STATUS_AccessViolation = 77828,
        STATUS_SharingViolation = 77827,
        STATUS_UnknownError = 32768,
        /// <summary>
        /// Zero is the only success code. Every other member is nonzero.
        /// </summary>
        STATUS_Success = 0,
        DGNSCHEMA_ERROR_BASE = 204800,
        PATHNAME_ERROR_LAST = 159743,
        PATHNAME_ERROR_BASE = 155648,
        DGNPROJECT_ERROR_BASE = 151552,
        DGNFILE_ERROR_BASE = 81920,
        DGNOPEN_STATUS_BASE = 77824,
        DGNLOAD_ERROR_BASE = 73728,
        DGNMODEL_ERROR_BASE = 69632,
    }
    public enum IssueSeverity
    {
        /// <summary>
        /// Uses the default numbering, so Warning is 0 and Error is 1.
        /// </summary>
        Warning,
        Error
    }
    /// <summary>
    /// The handler receives a severity together with the text of the issue being reported.
    /// </summary>
    public delegate void ReportIssueHandler(IssueSeverity severity, string message);
    /// <summary>
    /// This delegate has no access modifier, so it is internal, and the pointer parameter requires
    /// compiling with unsafe code enabled.
    /// </summary>
    unsafe delegate Object GetManagedResultDelegate(NativeSqlStatement* statement, int index);

}
