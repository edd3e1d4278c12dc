using System;
using System.Diagnostics;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Support
{
   /// <summary>
   /// Manages the generation of the official Syrofen log file.
   /// </summary>
   public class SyrofenLog : LogCsv
   {
      /// <summary>
      /// The preferred extension for log files.
      /// </summary>
      public static readonly String LOG_FILE_EXTENSION = ".log.csv";

      /// <summary>
      /// The name of the main log file for the application.
      /// </summary>
      public static readonly String LOG_FILE = "Syrofen.log.csv";

      private bool m_boolDisposed;
      private TraceListener m_tracelistener;

      /// <summary>
      /// Initializes a new instance of the <see cref="SyrofenLog"/> class.
      /// </summary>
      public SyrofenLog() : this(LOG_FILE) { }

      /// <summary>
      /// Initializes a new instance of the <see cref="SyrofenLog"/> class.
      /// </summary>
      /// <param name="astringPath">A string containing the file path for the underlying log file</param>
      public SyrofenLog(String astringPath) : this(astringPath, true) { }

      /// <summary>
      /// Initializes a new instance of the <see cref="SyrofenLog"/> class.
      /// </summary>
      /// <param name="astringPath">A string containing the file path for the underlying log file</param>
      /// <param name="aboolKeepOpen">A value indicating whether the underlying log file is kept open between writes;
      /// if false, each write will open, write to, and close the underlying log file</param>
      public SyrofenLog(String astringPath, bool aboolKeepOpen) : base(astringPath, aboolKeepOpen)
      {
         InitializeListener();
         // Trace.AutoFlush is process-wide, so after any SyrofenLog is built every Trace write by
         // any listener flushes at once.
         Trace.AutoFlush = true;
      }

      /// <summary>
      /// Reopens the underlying writer and reinitializes the trace listener.
      /// </summary>
      public void Reopen()
      {
         if (m_tracelistener != null)
         {
            Trace.Listeners.Remove(m_tracelistener);
            m_tracelistener.Close();
            m_tracelistener = null;
         }

         OpenWriter();
         // Must follow OpenWriter so that InError and Writer reflect the reopened file. OpenWriter
         // keeps an existing writer and opens nothing new.
         InitializeListener();
      }

      /// <summary>
      /// Flushes any data currently buffered within the internal log to disk.
      /// </summary>
      public override void Flush()
      {
         // Force flush of any remaining trace backup buffer to disk
         Trace.Flush();

         // Trace is flushed first so text still buffered in listeners reaches the writer before
         // the writer itself is flushed.
         base.Flush();
      }

      /// <summary>
      /// Writes the specified string to the trace listeners.
      /// </summary>
      /// <param name="astring">The string to write.</param>
      public override void Write(String astring)
      {
         Trace.Write(astring);
      }

      /// <summary>
      /// Releases the unmanaged resources used by the <see cref="SyrofenLog"/> class and optionally releases the managed resources.
      /// </summary>
      /// <param name="aboolDisposeManaged">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
      protected override void Dispose(bool aboolDisposeManaged)
      {
         if (!m_boolDisposed)
         {
            try
            {
               if (aboolDisposeManaged)
               {
                  // Only on explicit disposal; the finalizer path leaves the shared
                  // Trace.Listeners collection alone.
                  RemoveListener();
               }

               m_boolDisposed = true;
            }
            finally
            {
               // Runs even if removing the listener throws, so the file writer is still closed,
               // and only after the listener has been closed.
               base.Dispose(aboolDisposeManaged);
            }
         }
      }

      /// <summary>
      /// Handles a trace event.
      /// </summary>
      /// <param name="astring">The string.</param>
      private void HandleTrace(String astring)
      {
         // Must call base.Write, not Write. The override sends text back to Trace, so the listener
         // would call itself again without end.
         base.Write(astring);
      }

      /// <summary>
      /// Initializes the listener to which all trace information is directed.
      /// </summary>
      private void InitializeListener()
      {
         // If the held file failed to open, no listener is added and trace text never reaches this
         // file.
         if (!InError)
         {
            if (KeepOpen)
            {
               m_tracelistener = new CsvTraceListener(Writer);
            }
            else
            {
               // In per-write mode Writer is null between writes, so this listener goes through
               // HandleTrace, which opens, writes and closes the file for each piece of text.
               m_tracelistener = new DelegatedTraceCsvListener(HandleTrace);
            }

            // Trace.Listeners is shared by the whole process, so this listener also gets trace
            // output from code that never sees this log.
            Trace.Listeners.Add(m_tracelistener);
         }
      }

      /// <summary>
      /// Removes the trace listener.
      /// </summary>
      private void RemoveListener()
      {
         if (!InError)
         {
            Trace.Listeners.Remove(m_tracelistener);

            // Force close otherwise flush is not called and end-of-trace messages are lost
            m_tracelistener.Close();
            m_tracelistener = null;
         }
      }
   }
}
