/*
 * Base for file-based loggers that resolves a writable log file lazily and provides shared
 * formatting helpers for subclasses' abstract WriteMessage. On the first InitializeLogger call it
 * tries three paths in turn: the candidate path, the candidate's file name in a fallback
 * directory, and a fixed file name in that directory. The first path that validates and can be
 * ensured to exist becomes LogFilePath, and the status becomes Initialized. If none works, the
 * status becomes FailedToInitialize and is never retried. Exceptions are written as several
 * MessageOnly lines through the subclass's WriteMessage, and m_thisLock is shared with subclasses
 * for serializing.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.Diagnostics;

using Syrofen.Support.Support;
using Syrofen.Support.OOP.Library;
using Syrofen.Support.OOP.FileSystem;

namespace Syrofen.Support.OOP.Logging
{
    public abstract class FileLoggerBase : ILoggerImplementation
    {
        #region Constructors

        /// <summary>
        /// Defaults to logging the initialization and writing time stamps.
        /// </summary>
        public FileLoggerBase(FilePath logFilePath, int maxFileSizeInBytes)
            : this(logFilePath, maxFileSizeInBytes, true)
        {
        }

        public FileLoggerBase(FilePath logFilePath, int maxFileSizeInBytes, bool shouldLogInitialization)
            : this(logFilePath, maxFileSizeInBytes, shouldLogInitialization, false)
        {
        }

        /// <summary>
        /// Does no file-system work; paths are checked only on the first InitializeLogger call.
        /// </summary>
        public FileLoggerBase(FilePath logFilePath, int maxFileSizeInBytes, bool shouldLogInitialization, bool suppressTimeStamps)
        {
            CandidateLogFilePath = logFilePath;
            // Stored raw; MaxFileSizeInBytes raises it to at least 1024 when read.
            m_maxFileSizeInBytes = maxFileSizeInBytes;
            ShouldLogInitialization = shouldLogInitialization;
            SuppressTimeStamps = suppressTimeStamps;
            TestOnly_ShouldUseTestTimeStamp = false;
            InitializationStatus = LoggerInitializationStatus.Uninitialized;
        }

        #endregion

        #region Public Implementation

        public void WriteMessage(DateTime timeStamp, OutputLevel outputLevel, string message)
        {
            WriteMessage(timeStamp, outputLevel, message, WriteMessagePreference.ImplementationDecides);
        }

        //== outputLevel:
        //== a) is assigned by calling method, and determines whether message will be written
        //== b) is used as prefix in log file
        public abstract void WriteMessage(DateTime timeStamp, OutputLevel outputLevel, string message, WriteMessagePreference writeMessagePreference);

        public void WriteException(DateTime timeStamp, System.Exception e, bool includeCallStack)
        {
            // Unlike ConsoleLogger, the header is MessageOnly here, so GetLogMessage adds neither
            // prefix nor time stamp.
            WriteMessage(timeStamp, OutputLevel.Errors, TextManager.Current["hso_Exception"], WriteMessagePreference.MessageOnly);
            WriteMessage(timeStamp, OutputLevel.Errors, TextManager.Current["hso_ExceptionMessage", e.Message], WriteMessagePreference.MessageOnly);

            if (includeCallStack)
            {
                // With MessageOnly, GetLogMessage never reads the time stamp, so this MinValue
                // does not reach the text that helper builds.
                WriteMessage(DateTime.MinValue, OutputLevel.Errors, TextManager.Current["hso_ExceptionCallStack", e.StackTrace], WriteMessagePreference.MessageOnly);
            }
        }

        public virtual void Close()
        {
        }

        /// <summary>
        /// LogFilePath is assigned only by a successful path validation, so this is meaningful only
        /// after initialization has succeeded.
        /// </summary>
        public void OpenLogInNotePad()
        {
            var prcs = new Process
            {
                StartInfo =
                {
                    FileName = "notepad.exe",
                    Arguments = LogFilePath.GetFullPath()
                }
            };
            prcs.Start();
        }

        #endregion

        #region Protected Implementation

        /// <summary>
        /// Runs the path resolution at most once. After one success or failure, later calls return
        /// the stored result. Subclasses are
        /// expected to call this before writing.
        /// </summary>
        protected virtual bool InitializeLogger()
        {
            //== protects against multiple initializations
            if (InitializationStatus == LoggerInitializationStatus.Initialized)
            {
                return true;
            }

            if (InitializationStatus == LoggerInitializationStatus.FailedToInitialize)
            {
                return false;
            }

            // On success, ValidateLogFilePath has already set the status to Initialized, which is
            // why only the failure branch sets the status here.
            bool initializationSuccessful = InitializeLogFilePath();

            if (initializationSuccessful)
            {
                // Runs before the initialization message is written. If a subclass's WriteMessage
                // calls InitializeLogger, that call returns true at once because the status is
                // already Initialized.
                OnAfterInitializeLogger();

                if (ShouldLogInitialization)
                {
                    // The message names the concrete subclass and the effective maximum size from
                    // GetMaximumFileSizeString.
                    WriteMessage(DateTime.Now, OutputLevel.Info, TextManager.Current["hso_FileLoggerBase_FileLoggerInitialized", GetType().Name, GetMaximumFileSizeString()], WriteMessagePreference.MessageOnly);
                }
            }
            else
            {
                InitializationStatus = LoggerInitializationStatus.FailedToInitialize;
            }

            return initializationSuccessful;
        }

        protected virtual void OnAfterInitializeLogger()
        {
        }

        #endregion

        #region Private Implementation

        /// <summary>
        /// One lock per instance, exposed so subclasses can serialize their own writes on the same
        /// object.
        /// </summary>
        protected object m_thisLock = new object();

        /// <summary>
        /// Builds one line of text. Blank gives an empty string and MessageOnly gives the raw
        /// message. Any other preference gets the level prefix. A time stamp is added in front of
        /// the prefixed text only for ImplementationDecides when SuppressTimeStamps is false.
        /// </summary>
        protected string GetLogMessage(DateTime timeStamp, OutputLevel outputLevel, string message, WriteMessagePreference writeMessagePreference)
        {
            string logMessage = String.Empty;

            if (writeMessagePreference != WriteMessagePreference.Blank)
            {
                if (writeMessagePreference == WriteMessagePreference.MessageOnly)
                {
                    logMessage = message;
                }
                else
                {
                    logMessage = TextManager.Current["hso_FileLoggerBase_OutputLevelPrefixFormat", LoggerLibrary.GetMessagePrefix(outputLevel), message];
                    if (writeMessagePreference == WriteMessagePreference.ImplementationDecides && !SuppressTimeStamps)
                    {
                        logMessage = TextManager.Current["hso_FileLoggerBase_LogFileTimeStampFormat", GetTimeStamp(timeStamp), logMessage];
                    }
                }
            }

            return logMessage;
        }

        protected string GetTimeStamp(DateTime timeStamp)
        {
            // The test flag replaces the real time with a fixed one, so the output can be compared
            // with predefined strings.
            if (TestOnly_ShouldUseTestTimeStamp)
            {
                return LoggerLibrary.GetTestTimeStamp();
            }
            else
            {
                return LoggerLibrary.GetTimeStamp(timeStamp);
            }
        }

        /// <summary>
        /// Has side effects on success: it sets LogFilePath and marks the logger Initialized. An
        /// invalid path, or a valid one whose EnsureExists fails, returns false and leaves the
        /// state unchanged.
        /// </summary>
        protected bool ValidateLogFilePath(FilePath logFilePath)
        {
            FilePathValidationResult validationResult = logFilePath.ValidatePath();

            bool isValid = (validationResult == FilePathValidationResult.Valid);

            if (isValid)
            {
                if (!logFilePath.EnsureExists())
                {
                    return false;
                }

                LogFilePath = logFilePath;
                InitializationStatus = LoggerInitializationStatus.Initialized;
            }

            return isValid;
        }

        protected string GetMaximumFileSizeString()
        {
            string maxFileSizeBytes = ToStringLibrary.IntegerToString(MaxFileSizeInBytes, true, false);
            // Uses the clamped size, so a configured 5242880 gives "5242880" bytes and 5242880 /
            // 1048576 = 5.0 MB.
            string maxFileSizeMB = ToStringLibrary.DoubleToFixedPointDecimal(MaxFileSizeInBytes / 1048576.0, 1, false);  //== 1 byte = 9.536743E-7 MB (or 1/1048576 MB)
            return TextManager.Current["hso_FileLoggerBase_MaximumFileSize", maxFileSizeBytes, maxFileSizeMB];
        }

        /// <summary>
        /// Stops at the first tier that succeeds; the later tiers run only after the earlier ones
        /// fail.
        /// </summary>
        private bool InitializeLogFilePath()
        {
            bool initializationSuccessful = InitializeCandidateLogFilePath();

            if (!initializationSuccessful)
            {
                initializationSuccessful = InitializeFirstFallBackLogFilePath();

                if (!initializationSuccessful)
                {
                    initializationSuccessful = InitializeLastChanceFallBackLogFilePath();

                    if (!initializationSuccessful)
                    {
                        // The notice and key wait happen only in interactive sessions. ReadKey
                        // throws InvalidOperationException when console input is redirected, and
                        // that exception is swallowed so initialization still returns false
                        // normally.
                        if (Environment.UserInteractive)
                        {
                            Console.WriteLine(TextManager.Current["hso_FileLoggerBase_UnableToInitializeFileLogger", CandidateLogFilePath.Path]);
                            try
                            {
                                Console.ReadKey();
                            }
                            catch (InvalidOperationException)
                            {
                            }
                        }
                    }
                }
            }

            return initializationSuccessful;
        }

        private bool InitializeCandidateLogFilePath()
        {
            return ValidateLogFilePath(CandidateLogFilePath);
        }

        private const string FALLBACK_DIRECTORY = @"%temp%\Bentley\Syrofen.Support.OOP.Logging\";

        private bool InitializeFirstFallBackLogFilePath()
        {
            // Keeps the candidate's file name but moves it under the fallback directory.
            FilePath logFilePath = new FilePath(Path.Combine(FALLBACK_DIRECTORY, CandidateLogFilePath.GetFileName()));
            return ValidateLogFilePath(logFilePath);
        }

        private bool InitializeLastChanceFallBackLogFilePath()
        {
            // Fixed file name, used when even the candidate's name under the fallback directory
            // cannot be used.
            FilePath logFilePath = new FilePath(Path.Combine(FALLBACK_DIRECTORY, "Syrofen.Support.OOP.Logging.FileLoggerFallBack.log"));
            return ValidateLogFilePath(logFilePath);
        }

        #endregion

        #region Private Properties

        protected FilePath LogFilePath { get; set; }
        protected bool SuppressTimeStamps { get; set; }

        private int m_maxFileSizeInBytes;

        /// <summary>
        /// Clamped from below: 0, negative values or 500 give 1024, while 2048 stays 2048.
        /// </summary>
        protected int MaxFileSizeInBytes
        {
            get
            {
                return Math.Max(1024, m_maxFileSizeInBytes);
            }
        }

        private bool ShouldLogInitialization { get; set; }
        /// <summary>
        /// Three states: Uninitialized, Initialized, or FailedToInitialize. Only Uninitialized lets
        /// InitializeLogger attempt path resolution.
        /// </summary>
        private LoggerInitializationStatus InitializationStatus { get; set; }
        private FilePath CandidateLogFilePath { get; set; }

        //== this flag was added to support logger testing, which depends on predefined time stamps in order to compare
        //== the log file contents against predefined strings, which contain fixed time stamps
        //== there is no way to pass the time stamp down to the base class without changing all the public
        //== methods within the logger system, so that's why a hidden TestOnly property is used for this task
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal bool TestOnly_ShouldUseTestTimeStamp { get; set; }

        #endregion
    }
}
