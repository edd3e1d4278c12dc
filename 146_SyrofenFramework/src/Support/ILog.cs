using System;

namespace Syrofen.Framework.Support
{
    /// <summary>
    /// Provides the members to perform the writing of log files.
    /// </summary> 

    public interface ILog : IDisposable
    {
        /// <summary>
        /// Closes the log.
        /// </summary>
        /// <remarks>
        /// It is not neccessary to call this method. <see cref="IDisposable.Dispose" />
        /// will perform the function also.
        /// </remarks>
        void Close();

        /// <summary>
        /// Flushes the underlying TextQueue.
        /// </summary>
        /// <remarks>
        /// One of two mechisms to empty the <see cref="ITextQueue" />.
        /// After the TextQueue has been flushed,
        ///  NumberOfSubscribers &lt;= NumberOfSubscribersToFlushLogAt
        /// </remarks>
        void Flush();

        /// <summary>
        /// Set once the log has hit an error.
        /// </summary>
        bool InError { get; }
        void Write(String astring);
        void WriteLine(String astring);
        void WriteException(Exception aexception);
        /// <summary>
        /// Writes the line with a time stamp added.
        /// </summary>
        void WriteTimeStampLine(String astring);
    }
}
