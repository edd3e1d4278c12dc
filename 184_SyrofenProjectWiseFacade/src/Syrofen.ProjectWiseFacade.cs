using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

using Syrofen.Support.Support;


namespace Syrofen.ProjectWiseFacade
{
    #region Enumerations

    /// <summary>
    /// These values reach PWInternalHookDelegate as the plain int hookId, so each number must stay
    /// exactly as it is. Renumbering a member would leave its hook unmatched.
    /// </summary>
    public enum PWHookCommand
    {
        Login = 1002,
        Logout = 1003,
        UpdateServerCopy = 1213,
    }

    /// <summary>
    /// Callbacks return these values cast to int from PWInternalHookDelegate. Success is 0 and
    /// Error is 1, so the order of the members here is not the order of their values.
    /// </summary>
    public enum PWHookReturnType
    {
        /// <summary>
        /// Error is deliberately nonzero, and Success is the zero value. Any test that treats zero
        /// as failure would read these backwards.
        /// </summary>
        Error = 1,
        Success = 0,
        NextInChain = 2,
        CallDefault = 3
    }

    /// <summary>
    /// These values arrive as the hookType int. Pre, Action and Post run 1 to 3, and PostFailed is
    /// 4.
    /// </summary>
    public enum PWHookType
    {
        Pre = 1,
        Action = 2,
        Post = 3,
        PostFailed = 4
    }

    /// <summary>
    /// This has the same members and values as ReferenceType. Casting between the two keeps meaning
    /// only while both stay identical.
    /// </summary>
    public enum DocumentReferenceType
    { 
        Owned = 0,
        Shared = 1
    }

    /// <summary>
    /// This must match DocumentReferenceType value for value, for the same casting reason.
    /// </summary>
    public enum ReferenceType
    {
        Owned = 0,
        Shared = 1
    }

    /// <summary>
    /// Either is 2, so it is a third choice in its own right rather than a bit combination of
    /// ProjectWise (0) and Local (1). It cannot be tested with flag operations.
    /// </summary>
    public enum ForceOpenTypes
    {
        ProjectWise = 0,
        Local = 1,
        Either = 2
    }

    /// <summary>
    /// ByDocumentName is 0, so an unset search type defaults to searching by document name.
    /// </summary>
    public enum PWSearchType
    {
        ByDocumentName = 0,
        ByFileName = 1,
        ByFileDescription = 2
    }

    /// <summary>
    /// Identifiers cannot start with a digit, so each name is an underscore followed by its own
    /// value, for example _811 = 811. Members are declared out of order, but comparing the numeric
    /// values still ranks 809 below 811 below 1000.
    /// </summary>
    public enum PWVersion
    {
        /// <summary>
        /// Invalid is 0, the default for an uninitialized field of this type, so an unset version
        /// reads as Invalid.
        /// </summary>
        Invalid = 0,
        _811 = 811,
        _809 = 809,
        _1000 = 1000
    }

    /// <summary>
    /// Uninitialized is 0, so a newly created field of this type starts in that state.
    /// </summary>
    public enum PartnerStatus
    {
        Uninitialized = 0,
        Initialized = 1,
        Failed = 2
    }

    /// <summary>
    /// These codes start at 50000 and must stay unique, since they are reported alongside other
    /// numeric error codes.
    /// </summary>
    public enum ProjectWiseErrorCodes
    {
        NotAMasterDocument = 50000,
        ProjectWiseNotAvailable = 50001
    }

    /// <summary>
    /// Enumeration identifying intended course of action for a file in need of closing and unlocking.
    /// </summary>
    public enum ProjectCloseResult
    {
        /// <summary>
        /// Indicates the file should be checked in to ProjectWise.
        /// </summary>
        CheckIn = 0,
        /// <summary>
        /// Indicates the file should be unlocked but left out of ProjectWise.
        /// </summary>
        Unlock = 1,
        /// <summary>
        /// Indicates the file should not be checked in to ProjectWise and not be unlocked.  
        /// </summary>
        LeaveOut = 2
    }
    #endregion

    #region Delegates and events

    /// <summary>
    /// Specifies a method that will be called as part of the event-handling process when a ProjectWise file is opened.
    /// </summary>
    /// <param name="pwSpec">The ProjectWiseDocumentSpecification for	the PW file being opened.</param>
    public delegate void ProjectWiseOpenHandler(ProjectWiseDocumentSpecification pwSpec);

    /// <summary>
    /// Specifies a method that will be used by the client application to complete the process of saving the primary document.
    /// </summary>
    /// <param name="filename">The filename which was saved, if any. Set to empty string if no file was saved.</param>
    /// <param name="param">A user specified identification object.</param>
    /// <param name="options">The save options requested.</param>
    /// <returns>Returns true if successful</returns>
    [return: MarshalAs (UnmanagedType.U1)]
    public delegate bool SaveDelegate(ref string filename, object param, SaveOptions options);

    /// <summary>
    /// Delegate method of type PWInternalHookDelegate is called by ProjectWise when registered events occur in the PW client.
    /// </summary>
    /// <param name="hookId">Integer representing one of the PWHookCommand enumerators type.</param>
    /// <param name="hookType">Integer representing one of the PWHookType enumerators type.</param>
    /// <param name="aParam1">Parameter passed by delegate.</param>
    /// <param name="aParam2">Parameter passed by delegate.</param>
    /// <param name="pResult">Result pointer passed by delegate.</param>
    /// <returns>One of the PWHookReturnType enumerators</returns>
    [UnmanagedFunctionPointer (CallingConvention.StdCall)]
    public unsafe delegate int PWInternalHookDelegate(int hookId, int hookType, int aParam1, int aParam2, int *pResult);

    #endregion

    #region Interfaces

    /// <summary>
    /// The interface for communicating with project when handling file renames and updating file references.
    /// </summary>
    public interface IClientProjectCallback
    {
        /// <summary>
        /// This method handles master document file renames and associated updates to the local collection of project documents.
        /// </summary>
        /// <param name="apstringMasterDocumentPath">The full path of the master document being renamed.</param>
        /// <param name="aparrayLocalSiblingDocumentPath">The full paths of sibling documents, distinguished by document extension, that should be renamed with the master.</param>
        /// <param name="apstringNewMasterDocumentFileName">The new filename for the master document.</param>
        /// <returns>An array of the local document filenames that were actually renamed.</returns>
        Array HandleMasterDocumentFileRename (string apstringMasterDocumentPath,
                                              Array aparrayLocalSiblingDocumentPath,
                                              string apstringNewMasterDocumentFileName);

        /// <summary>
        /// This method handles file reference updates.
        /// </summary>
        /// <returns>An array of the file references that were actually updated.</returns>
        Array HandleFileReferences();
    }

    /// <summary>
    /// All client component classes in the PW Facade that deal with either PW or local files 
    /// must implement this interface. Use IFileProxy as the type for all variables that deal with Files. 
    /// </summary>
    public interface IFileProxy : IDocumentSpecification, IDisposable
    {
        /// <summary>
        /// Returns the filename and path to the local file associated with this file proxy.
        /// </summary>
        string LocalFileName { get; }

        /// <summary>
        /// Returns the filename without the extension of the file associated with this proxy.
        /// </summary>
        string FilenameWithoutExtension { get; }

        /// <summary>
        /// Ensures the local copy of the associated file is up to date.
        /// </summary>
        [return: MarshalAs (UnmanagedType.U1)]
        bool EnsureFileIsUpToDate ();

        /// <summary>
        /// If this is a ProjectWise file currently open for read	only in	the current application, it closes that session, downloads a current version of the file from ProjectWise, and reopens the file so that it is writeable.
        /// </summary>
        [return: MarshalAs (UnmanagedType.U1)]
        bool MakeWritable ();

        /// <summary>
        /// For ProjectWise owned files currently open and writeable (i.e., locked) on the client machine, flushes any in-memory changes to ensure they are saved locally.
        /// </summary>
        [return: MarshalAs (UnmanagedType.U1)]
        bool FlushFileChanges ();

        /// <summary>
        /// For ProjectWise files that are currently open and writeable (i.e., locked) on the client machine, flushes any in-memory changes to ensure they are saved locally within the locked context, then unlocks the file.
        /// </summary>
        /// <param name="silentlyCheckin">Indicates whether the file should be highlighted for checkin, without prompting the user for an optional comment.</param>
        [return: MarshalAs (UnmanagedType.U1)]
        bool FlushFileChanges ([MarshalAs (UnmanagedType.U1)] bool silentlyCheckin);

        /// <summary>
        /// For ProjectWise files that are currently open and writeable (i.e., locked) on the client machine, flushes any in-memory changes to ensure they are saved locally within the locked context, then unlocks the file.
        /// </summary>
        [return: MarshalAs (UnmanagedType.U1)]
        bool SilentlyUnlock ();

        /// <summary>
        /// Indicates whether or not an opened versions of the file associated with this file manager is	in a	writeable state.
        /// </summary>
        bool IsWritable
        {
            // The getter returns a one-byte boolean, matching the U1 marshalling on the
            // interface's other bool members, so native callers read a single byte rather than a
            // four-byte Win32 BOOL.
            [return: MarshalAs (UnmanagedType.U1)]
            get;
        }

        /// <summary>
        /// Indicates whether or not exceptions and errors should be suppressed in the GUI.
        /// </summary>
        bool ShouldHandleAndShowErrors
        {
            // The getter returns one byte for the same reason as IsWritable.
            [return: MarshalAs (UnmanagedType.U1)]
            get;
            // The setter takes a one-byte boolean too, so native callers must pass one byte to
            // match the getter.
            [param: MarshalAs (UnmanagedType.U1)]
            set;
        }
    }

    /// <summary>
    /// Action to be performed when closing a project.  
    /// </summary>
    public interface IProjectCloseQuestionHandler
    {
        /// <summary>
        /// Asks the question of how the document should be closed and returns appropriate action.
        /// </summary>
        /// <param name="astringDocumentName">Document name, used if the implementing class elects to ask questions.</param>
        /// <returns>A ProjectCloseResult indicate how the project should be closed.</returns>
        ProjectCloseResult ShowQuestion (string astringDocumentName);
    }

    /// <summary>
    /// Interface for passing status info back to application.
    /// </summary>
    public interface IStatusSink
    {
        /// <summary>
        /// Clear the application's status bar.
        /// </summary>
        void ClearStatus ();

        /// <summary>
        /// Send text to the application status bar.
        /// </summary>
        /// <param name="apstring">The text to display in the status bar.</param>
        void WriteLine (string apstring);
    }

    #endregion
}
