/*
 * Abstract log that leaves Write, Flush, InError and Dispose(bool) to subclasses and builds
 * WriteLine, WriteTimeStampLine and WriteException on Write. Close, Dispose and the finalizer all
 * end in Dispose(bool).
 */
using System;

using Syrofen.Support.Library;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.HHSolver.Domain.Support
{
  public abstract class CalculationLogBase : ICalculationLog, IDisposable
  {
    public abstract void Flush();

    public abstract bool InError { get; }

    public abstract void Write( string astring );

    protected abstract void Dispose( bool aboolDisposeManaged );

    public void Close()
    {
      Dispose();
    }

    public void Dispose()
    {
      Dispose( true );
      // Dispose(true) has already released resources, so the finalizer's Dispose(false) need not
      // run later.
      GC.SuppressFinalize( this );
    }

    public virtual void WriteException( Exception aexception )
    {
      WriteTimeStampLine( aexception.ToString() );
    }

    public virtual void WriteLine( string astring )
    {
      Write( astring );
      Write( "\r\n" );
    }

    public virtual void WriteTimeStampLine( string astring )
    {
      WriteLine( TraceLibrary.FormatDateTimeNow() + " " + astring );
    }

  #region Non-Public Members

    ~CalculationLogBase()
    {
      Dispose( false );
    }

  #endregion
  }
}
