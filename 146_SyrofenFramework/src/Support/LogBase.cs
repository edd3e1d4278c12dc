using Syrofen.Support.Library;
using System;

namespace Syrofen.Framework.Support
{
   /// <summary>
   /// Provides partial default implementation for initial <see cref="ILog"/> interface.
   /// </summary>
   public abstract class LogBase : ILog, IDisposable
   {
      #region ILog Members

      /// <summary>
      /// Flushes this instance.
      /// </summary>
      public abstract void Flush();

      /// <summary>
      /// Gets a value indicating whether any operation which has occurred has put this log
      /// into an error state.
      /// </summary>
      /// <value><c>true</c> if in error; otherwise, <c>false</c>.</value>
      public abstract bool InError { get; }
      /// <summary>
      /// Writes the specified string.
      /// </summary>
      /// <param name="astring">The string.</param>
      public abstract void Write(String astring);
      /// <summary>
      /// Releases the unmanaged resources used by the <see cref="LogBase"/> class and optionally releases the managed resources.
      /// </summary>
      /// <param name="aboolDisposeManaged">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
      protected abstract void Dispose(bool aboolDisposeManaged);

      /// <summary>
      /// Closes this instance.
      /// </summary>
      public void Close()
      {
         // Close is the same as Dispose, so a closed log cannot be used again.
         Dispose();
      }

      /// <summary>
      /// Disposes this instance.
      /// </summary>
      public void Dispose()
      {
         // Dispose(true) and SuppressFinalize go together: after explicit disposal the finalizer
         // never runs, and otherwise it calls Dispose(false), which must not touch other managed
         // objects.
         Dispose(true);
         // Take this object off the finalization queue and prevent finalization of it from occurring.
         GC.SuppressFinalize(this);
      }

      /// <summary>
      /// Writes the exception.
      /// </summary>
      /// <param name="aexception">The exception.</param>
      public virtual void WriteException(Exception aexception)
      {
         // A null exception throws here. ToString includes the message, the stack trace and any
         // inner exceptions.
         WriteTimeStampLine(aexception.ToString());
      }
      /// <summary>
      /// Writes the line.
      /// </summary>
      /// <param name="astring">The string.</param>
      public virtual void WriteLine(String astring)
      {
         Write(astring);
         // The terminator is always CRLF and is a separate Write. In per-write mode one line
         // therefore opens and closes the file twice.
         Write("\r\n");
      }
      /// <summary>
      /// Writes the time stamp line.
      /// </summary>
      /// <param name="astring">The string.</param>
      public virtual void WriteTimeStampLine(String astring)
      {
         // Each line is the formatted current time, one space, then the message.
         WriteLine(TraceLibrary.FormatDateTimeNow() + " " + astring);
      }
      #endregion ILog Members
      #region Object Members
      /// <summary>
      /// Releases unmanaged resources and performs other cleanup operations before the
      /// <see cref="LogBase"/> is reclaimed by garbage collection.
      /// </summary>
      ~LogBase()
      {
         Dispose(false);
      }
      #endregion Object Members
   }
}
