using System;
using System.IO;

namespace Syrofen.Framework.Support
{
   /// <summary>
   /// Defines an implementation of a connection between any of the Syrofen messaging mechanisms
   /// and a log file on disk.  If the log file is not configured to remain open, written strings will
   /// first open, write, then close the log file.
   /// </summary>
   public class LogFile : LogBase
   {
      private bool m_boolDisposed;
      private bool m_boolKeepOpen;
      private StreamWriter m_streamwriter;
      private string m_stringPath;
      /// <summary>
      /// Initializes a new instance of the <see cref="LogFile"/> class.
      /// </summary>
      /// <param name="astring">The string.</param>
      public LogFile(string astring) : this(astring, true) { }

      /// <summary>
      /// Initializes a new instance of the <see cref="LogFile"/> class.
      /// </summary>
      /// <param name="astring">The string.</param>
      /// <param name="aboolKeepOpen">if set to <c>true</c> [aboolkeepopen].</param>
      public LogFile(string astring, bool aboolKeepOpen)
      {
         m_stringPath = astring;
         m_boolKeepOpen = aboolKeepOpen;

         // In per-write mode the file is not touched until the first write.
         if (KeepOpen)
         {
            OpenWriter();
         }
      }

      /// <summary>
      /// Gets the path.
      /// </summary>
      /// <value>The path.</value>
      public String Path
      {
         get
         {
            return m_stringPath;
         }
      }
      #region LogBase Members

      /// <summary>
      /// Deletes this instance.
      /// </summary>
      public virtual void Delete()
      {
         CloseWriter();
         // The writer is closed first so its open handle does not block the delete. In keep-open
         // mode Writer then stays null, so InError is true and writes are dropped until OpenWriter
         // runs again.
         File.Delete(Path);
      }
      #endregion LogBase Members
      #region ILog Members
      public override void Flush()
      {
         if (Writer != null)
         {
            Writer.Flush();
         }
      }
      /// <summary>
      /// Gets a value indicating whether [in error].
      /// </summary>
      /// <value><c>true</c> if [in error]; otherwise, <c>false</c>.</value>
      public override bool InError
      {
         get
         {
            // Only keep-open mode records an error. In per-write mode a failed open just drops
            // that write, and the next write tries to open again.
            return (KeepOpen && (Writer == null));
         }
      }
      /// <summary>
      /// Writes the specified string.
      /// </summary>
      /// <param name="astring">The string.</param>
      public override void Write(String astring)
      {
         if (!InError)
         {
            if (!KeepOpen)
            {
               OpenWriter();
            }
            // Null when the open just failed; the text is then dropped without an error.
            if (Writer != null)
            {
               Writer.Write(astring);
            }
            if (!KeepOpen)
            {
               CloseWriter();
            }
         }
      }
      #endregion ILog Members
      /// <summary>
      /// Gets the writer.
      /// </summary>
      /// <value>The writer.</value>
      protected StreamWriter Writer
      {
         get
         {
            return m_streamwriter;
         }
      }
      /// <summary>
      /// Closes the writer.
      /// </summary>
      protected void CloseWriter()
      {
         if (Writer != null)
         {
            Writer.Close();
            // Clearing the field lets OpenWriter open a new writer later.
            m_streamwriter = null;
         }
      }
      /// <summary>
      /// Releases the unmanaged resources used by the <see cref="LogFile"/> class and optionally releases the managed resources.
      /// </summary>
      /// <param name="aboolDisposeManaged">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
      protected override void Dispose(bool aboolDisposeManaged)
      {
         // The flag makes repeated Dispose and Close calls do nothing.
         if (!m_boolDisposed)
         {
            if (aboolDisposeManaged)
            {
               // Release managed resources
               CloseWriter();
            }
            // Release unmanaged resources. If disposing is false,
            // only the following code is executed.

            m_boolDisposed = true;
         }
      }
      /// <summary>
      /// Gets a value indicating whether [keep open].
      /// </summary>
      /// <value><c>true</c> if [keep open]; otherwise, <c>false</c>.</value>
      protected Boolean KeepOpen
      {
         get
         {
            return m_boolKeepOpen;
         }
      }
      /// <summary>
      /// Opens the writer.
      /// </summary>
      protected void OpenWriter()
      {
         // An open writer is kept, so a second handle is never opened on the same file.
         if (Writer == null)
         {
            try
            {
               // AppendText creates the file if it is missing and appends UTF-8 text. Any failure
               // leaves Writer null.
               m_streamwriter = File.AppendText(Path);
            }
            catch (System.Exception) { }
         }
      }
   }
}
