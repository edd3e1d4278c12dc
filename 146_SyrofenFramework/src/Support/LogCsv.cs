/*
 * Logs text, exceptions and assembly loads to a CSV file through a CsvLogWriter. It either keeps
 * one writer open for the object's lifetime or opens and closes one around each call. Every write
 * method follows the same sequence: check InError, open if needed, write only if a writer exists,
 * then close if not kept open. OpenWriter discards construction failures, so a failed open leaves
 * the writer null instead of throwing.
 */
using System;
using System.IO;
using System.Reflection;
using Syrofen.Support.Library;

namespace Syrofen.Framework.Support
{
  public class LogCsv : LogBase
  {
    /// <summary>
    /// Created once per instance and passed to every writer it opens, so entries written across
    /// repeated open/close cycles share one session id.
    /// </summary>
    private readonly System.Guid m_session = System.Guid.NewGuid();

    public LogCsv( string astring ) : this( astring, true )
    {
    }

    public LogCsv( string astring, bool aboolKeepOpen )
    {
      m_stringPath = astring;
      m_boolKeepOpen = aboolKeepOpen;
      // In kept-open mode the writer is created here only once. If that fails, InError stays true
      // and every later write is skipped.
      if( KeepOpen )
      {
        OpenWriter();
      }
    }

    public string Path
    {
      get 
      {
        return m_stringPath;
      }
    }

    public virtual void Delete()
    {
      CloseWriter();
      // Closing first also nulls the writer, so in kept-open mode any later call sees InError as
      // true and writes nothing.
      File.Delete( Path );
    }

    protected bool KeepOpen
    {
      get
      {
        return m_boolKeepOpen;
      }
    }

    public override void Write( string astring )
    {
      if( !InError )
      {
        if( !KeepOpen )
        {
          OpenWriter();
        }

        if( Writer != null )
        {
          Writer.Write( astring );
        }

        if( !KeepOpen )
        {
          CloseWriter();
        }
      }
    }

    public override void WriteLine( string astring )
    {
      // Delegates unchanged, so WriteLine and Write produce identical output from this class.
      Write( astring );
    }

    /// <summary>
    /// Writes an assembly load to the log.
    /// </summary>
    public void WriteAssemblyLoad( Assembly loadedAssembly )
    {
      // Null and dynamic assemblies are ignored before any writer is opened.
      if( loadedAssembly == null || ReflectionLibrary.IsDynamicAssembly( loadedAssembly ) )
      {
        return;
      }

      if( !InError )
      {
        if( !KeepOpen )
        {
          OpenWriter();
        }

        if( Writer != null )
        {
          Writer.WriteAssembly( loadedAssembly );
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

        if( Writer != null )
        {
          Writer.WriteException( aexception );
        }

        if( !KeepOpen )
        {
          CloseWriter();
        }
      }
    }

    protected CsvLogWriter Writer
    {
      get
      {
        return m_csvWriter;
      }
    }

    public override bool InError
    {
      get
      {
        // Only kept-open mode can report an error. With KeepOpen false, a failed open leaves
        // Writer null for that one call, and the write is skipped silently.
        return KeepOpen && ( Writer == null );
      }
    }

    protected void CloseWriter()
    {
      if( Writer != null )
      {
        Writer.Close();
        m_csvWriter = null;
      }
    }

    protected override void Dispose( bool aboolDisposeManaged )
    {
      // Guarded so repeated Dispose calls close the writer at most once. The unmanaged path only
      // marks the object disposed.
      if( !m_boolDisposed )
      {
        if( aboolDisposeManaged )
        {
          CloseWriter();
        }
        m_boolDisposed = true;
      }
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
          // Any exception from the writer's constructor is discarded, leaving m_csvWriter null.
          // Callers see the failure only as a null Writer or as InError.
          m_csvWriter = new CsvLogWriter( m_stringPath, m_session );
        }
        catch( Exception )
        {
        }
      }
    }

    private string m_stringPath;

    private bool m_boolKeepOpen;

    private bool m_boolDisposed;

    private CsvLogWriter m_csvWriter;
  }
}
