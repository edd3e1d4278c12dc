/*
 * Sends log text through System.Diagnostics.Trace into the file kept by CalculationLogFile. The
 * constructor registers one listener. With KeepOpen it is a TextWriterTraceListener on the base
 * Writer; otherwise a delegated listener hands each text to HandleTrace. Because Write goes
 * through Trace, text reaches every registered listener, not just this file.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Diagnostics;

using Syrofen.Support.Support;

namespace Syrofen.Calculations.HHSolver.Domain.Support
{
  [ExcludeFromCodeCoverage]
  public class CalculationTraceLog : CalculationLogFile
  {
    public CalculationTraceLog()
      : this( LOG_FILE, true, FileMode.Create )
    {
    }

    public CalculationTraceLog( string astringPath )
      : this( astringPath, true )
    {
    }

    public CalculationTraceLog( string astringPath, bool keepOpen )
      : this( astringPath, keepOpen, FileMode.Append )
    {
    }

    public CalculationTraceLog( string astringPath, bool aboolKeepOpen, FileMode fileMode )
      : base( astringPath, aboolKeepOpen, fileMode )
    {
      InitializeListener();
      // AutoFlush is a process-wide Trace setting that flushes the listeners after each write.
      Trace.AutoFlush = true;
    }

    public void Reopen()
    {
      Trace.Listeners.Remove( m_tracelistener );
      // The old listener is removed before the writer is reopened, and a new one is built
      // afterwards, since a KeepOpen listener holds the Writer it was created with.
      OpenWriter( FileMode.Append );
      InitializeListener();
    }

    public override void Flush()
    {
      Trace.Flush();
      base.Flush();
    }

    #region Overrides

    public override void Write( string astring )
    {
      Trace.Write( astring );
    }

    protected override void Dispose( bool aboolDisposeManaged )
    {
      if ( !m_boolDisposed )
      {
        try
        {
          if ( aboolDisposeManaged )
          {
            RemoveListener();
          }

          m_boolDisposed = true;
        }
        finally
        {
          base.Dispose( aboolDisposeManaged );
        }
      }
    }

    #endregion

  #region Non-Public Members

    private void HandleTrace( string astring )
    {
      // This calls base.Write rather than this.Write, which would send the text back through Trace
      // and recurse.
      base.Write( astring );
    }

    private void InitializeListener()
    {
      // If the base log is in error, no listener is added and m_tracelistener stays null, so
      // RemoveListener does nothing.
      if ( !InError )
      {
        if ( KeepOpen )
          m_tracelistener = new TextWriterTraceListener( Writer );
        else
          m_tracelistener = new DelegatedTraceListener( new TraceListenerDelegate( HandleTrace ) );

        Trace.Listeners.Add( m_tracelistener );
      }
    }

    private void RemoveListener()
    {
      // Only a listener that was registered is removed.
      if ( m_tracelistener != null )
      {
        Trace.Listeners.Remove( m_tracelistener );
        m_tracelistener.Close();
        m_tracelistener = null;
      }
    }

    private bool m_boolDisposed;
    private TraceListener m_tracelistener;

    public static readonly string LOG_FILE = @"Results.log";

  #endregion
  }
}
