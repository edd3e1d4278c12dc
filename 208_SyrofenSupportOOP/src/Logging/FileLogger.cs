/*
 * Appends each log message to a file, serialized by a lock. The file is opened in append mode and
 * closed again for every message, so no handle stays open between writes. On every tenth write,
 * the logger first measures the file. Once the file reaches the configured maximum size, it is
 * deleted, recreated and given a purge notice through the same write path. Messages are dropped
 * without error if initialization or opening the file fails.
 */
using System;
using System.IO;

using Syrofen.Support.Support;
using System.Diagnostics.CodeAnalysis;
using Syrofen.Support.OOP.FileSystem;

namespace Syrofen.Support.OOP.Logging
{
	/// <summary>
	/// This class provides a model where debugging messages are written to a file.  Messages that do not have the 
	/// correct output level will be discarded.  The order of messages written is caller FIFO.
	/// </summary>
	/// <seealso cref="OutputLevel"/>
    /// <seealso cref="WriteMessagePreference"/>
	[CLSCompliant(false)]
	public class FileLogger : FileLoggerBase
	{
		#region Class Member Variables, Properties and Methods

		[SuppressMessage( "Microsoft.Performance", "CA1822:MarkMembersAsStatic", 
			Justification = "This method needs to be instance specific." )]
		public override void WriteMessage(DateTime timeStamp, OutputLevel outputLevel, string message, WriteMessagePreference writeMessagePreference)
		{
			lock (m_thisLock)
			{
				// If the logger cannot be initialized, the message is silently discarded.
				if (!InitializeLogger())
				{
					return;
				}

				// The size check runs before the file is opened for this write, so after a purge
				// the new message lands in the fresh file.
				PurgeLogFileIfExceedsMaxSize();

				if (OpenStreamWriter())
				{
					StreamWriter.WriteLine(GetLogMessage(timeStamp, outputLevel, message, writeMessagePreference));
					CloseStreamWriter();
				}
			}
		}
        
        private void PurgeLogFileIfExceedsMaxSize()
		{
            PurgeCheckCount++;

            // Only check every 10th time.
            if (PurgeCheckCount % 10 != 0)
            {
                return;
            }

            if (OpenStreamWriter())
			{
				// Right after AppendText the stream sits at the end of the file, so its position
				// equals the file length in bytes.
				long fileSize = StreamWriter.BaseStream.Position;
				CloseStreamWriter();
				if (fileSize >= this.MaxFileSizeInBytes)
                {
                    if (LogFilePath.Delete())
                    {
                        LogFilePath.EnsureExists();
                        // This recursive call re-enters the lock, which a C# lock allows on the
                        // same thread. It bumps the counter, for example from 10 to 11, so it
                        // skips another size check.
                        WriteMessage(DateTime.Now, OutputLevel.Info, TextManager.Current["hso_FileLogger_LogFilePurgedDueToSizeLimit", GetMaximumFileSizeString()], 
                            WriteMessagePreference.MessageOnly);
                        return;
                    }
                }
			}
		}

		private bool OpenStreamWriter()
		{
			try
			{
				// AppendText creates the file if it is missing. Any failure returns false, and
				// callers then skip their write or size check.
				StreamWriter = System.IO.File.AppendText(LogFilePath.GetFullPath());
			}
			catch (Exception)
			{
				return false;
			}

			return true;
		}

		private void CloseStreamWriter()
		{
			if (StreamWriter != null)
			{
				try
				{
					StreamWriter.Close();
				}
				catch (Exception)
				{
				}
				finally
				{
					// Cleared in finally so a later close skips an already closed writer.
					StreamWriter = null;
				}
			}
		}

		private StreamWriter StreamWriter { get; set; }

        private ulong PurgeCheckCount { get; set; }
		#endregion

        #region Construction

        public FileLogger( FilePath logFilePath, int maxFileSizeInBytes )
        : base( logFilePath, maxFileSizeInBytes )
        {
        }

        public FileLogger( FilePath logFilePath, int maxFileSizeInBytes, bool shouldLogInitialization )
        : base( logFilePath, maxFileSizeInBytes, shouldLogInitialization )
        {           
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FileLogger"/> class.
        /// </summary>
        public FileLogger(FilePath logFilePath, int maxFileSizeInBytes, bool shouldLogInitialization, bool suppressTimeStamps )
        : base( logFilePath, maxFileSizeInBytes, shouldLogInitialization, suppressTimeStamps )
        {
            PurgeCheckCount = 0;
        }

        #endregion        
    }
}
