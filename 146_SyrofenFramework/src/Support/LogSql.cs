/*
 * Logs text, exceptions and assembly loads through an SqlLogWriter, either keeping one writer open
 * from construction or opening and closing one around each call. Each write method checks InError
 * and opens a writer if needed. It writes only when the writer exists and does not report its own
 * error, then closes the writer in per-call mode. Opening failures are discarded, and a successful
 * open replaces the stored path with the one the writer reports.
 */
using System;
using System.Reflection;
using Syrofen.Support.Library;

namespace Syrofen.Framework.Support
{
  public class LogSql : LogBase
  {
    private bool m_keepOpen;

    private string m_logPath;

    private SqlLogWriter m_sqlLogWriter;

    private bool m_boolDisposed;

    /// <summary>
    /// Shared by every writer this instance opens, so entries from separate open/close cycles carry
    /// the same session id.
    /// </summary>
    private readonly Guid m_session = Guid.NewGuid();

    public LogSql( string astring ) : this( astring, true )
    {
    }

    public LogSql( string astring, bool keepOpen )
    {
      m_logPath = astring;
      m_keepOpen = keepOpen;
      if( keepOpen )
      {
        OpenWriter();
      }
    }

    public SqlLogWriter Writer
    {
      get { return m_sqlLogWriter; }
    }

    public string Path
    {
      get { return m_logPath; }
    }

    protected bool KeepOpen
    {
      get { return m_keepOpen; }
    }

    public virtual void Delete()
    {
      CloseWriter();
      // Deletes the path reported by the last successful open, which may differ from the
      // constructor's argument.
      System.IO.File.Delete( Path );
    }

    public override void Flush()
    {
      if( Writer != null )
      {
        Writer.Flush();
      }
    }

    protected void OpenWriter()
    {
      if( Writer == null )
      {
        try
        {
          m_sqlLogWriter = new SqlLogWriter( Path, m_session );
          // The writer's own path replaces the stored one, so later opens, Path and Delete all use
          // it. On failure the previous path is kept.
          m_logPath = m_sqlLogWriter.Path;
        }
        catch( Exception )
        {
        }
      }
    }

    public override bool InError
    {
      // Always false when KeepOpen is false, so per-call mode never reports an error even if every
      // open fails.
      get { return KeepOpen && ( Writer == null ); }
    }

    public override void Write( string astring )
    {
      if( !InError )
      {
        if( !KeepOpen )
        {
          OpenWriter();
        }

        // Both checks are needed because the writer can exist yet report its own error state. In
        // that case the entry is dropped.
        if( Writer != null && !Writer.InError )
        {
          Writer.Write( astring, SqlLogWriter.EntryType.TRACE, SqlLogWriter.OutputLevel.Info );
        }

        if( !KeepOpen )
        {
          CloseWriter();
        }
      }
    }

    public override void WriteException( Exception aexception )
    {
      if( !InError )
      {
        if( !KeepOpen )
        {
          OpenWriter();
        }

        if( Writer != null && !Writer.InError )
        {
          Writer.WriteException( aexception );
        }

        if( !KeepOpen )
        {
          CloseWriter();
        }
      }
    }

    public override void WriteLine( string astring )
    {
      // Delegates unchanged, so a line is logged as the same TRACE entry at Info level that Write
      // produces.
      Write( astring );
    }

    protected void CloseWriter()
    {
      if( Writer != null )
      {
        Writer.Close();
        m_sqlLogWriter = null;
      }
    }

    protected override void Dispose( bool aboolDisposeManaged )
    {
      // The writer is closed at most once, and only on the managed path.
      if( !m_boolDisposed )
      {
        if( aboolDisposeManaged )
        {
          CloseWriter();
        }
        m_boolDisposed = true;
      }
    }

    /// <summary>
    /// Writes an assembly load to the log.
    /// </summary>
    public void WriteAssemblyLoad( Assembly loadedAssembly )
    {
      if( !InError )
      {
        if( !KeepOpen )
        {
          OpenWriter();
        }

        if( Writer != null && !Writer.InError )
        {
          Writer.WriteAssemblyLoad( loadedAssembly );
        }

        if( !KeepOpen )
        {
          CloseWriter();
        }
      }
    }
  }
}
