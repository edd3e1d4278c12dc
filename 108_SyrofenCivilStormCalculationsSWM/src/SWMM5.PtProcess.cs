/*
 * Adapts the SWMM facade's run hooks (start, update, finish, failure) to progress reporting.
 * SWMMFacadeAsProcess presents the run itself as a process in progress. It computes progress and
 * description on read and forwards each hook as an event to its subscribers. SWMMFacadeWithProcess
 * instead writes progress into an external process object and polls a cancel callback each time
 * the base asks whether to stop. Both signal cancellation only by setting the shared CurrentResult
 * to Cancelled.
 */
using System;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Domain;
using Syrofen.Calculations.SWMM5.Domain;
using Syrofen.Framework;


namespace Syrofen.CivilStorm.Calculations.SWMM5.Domain
{
  public class SWMMFacadeAsProcess : SWMMFacade, IProcessInProgress, INamable, ILabeled
  {
    public SWMMFacadeAsProcess( ISwmmPuter swmmPuter )
      : base( swmmPuter )
    {
    }

    #region IProcessInProgress Members

    /// <summary>
    /// Computed from the engine's state on every read. Setting it throws, because progress cannot
    /// be assigned from outside.
    /// </summary>
    public int                          ProgressValue
    {
      get
      {
        return        GetPercentCompleted();
      }

      set
      {
        throw           new NotSupportedException();
      }
    }

    public string                       ProgressDescription
    {
      get
      {
        return        BuildOutputDescription();
      }

      set
      {
        throw           new NotSupportedException();
      }
    }

    /// <summary>
    /// Does not interrupt the run here. It only marks the shared result as Cancelled for the
    /// engine's stop checks to observe.
    /// </summary>
    public void                         CancelProcess( object sender, EventArgs e )
    {
      CurrentResult     = SWMMEngineResult.Cancelled;
    }

    /// <summary>
    /// Always reports that cancelling is allowed.
    /// </summary>
    public bool                         AllowCancel
    {
      get
      {
        return        true;
      }
    }

    public event ExceptionEventHandler  ProcessFailed;

    public event EventHandler           ProcessFinished;

    public event EventHandler           ProcessStarted;

    public event EventHandler           ProcessUpdated;

    #endregion IProcessInProgress Members

    #region INamable Members

    public string                       Name
    {
      get
      {
        return        TextManager.Current[ "swmmEngineCompute" ];
      }
    }

    #endregion INamable Members

    #region ILabeled Members

    public string                       Label
    {
      get
      {
        return        Name;
      }
    }

    #endregion ILabeled Members

    #region ISWMMFacade Members

    /// <summary>
    /// Only the exception's message reaches subscribers. With no subscribers, the failure is not
    /// reported.
    /// </summary>
    protected override void             FailProccess( Exception e )
    {
      if ( ProcessFailed != null )
      {
        ProcessFailed( this, new ExceptionEventArgs( e.Message ) );
      }
    }

    protected override void             StartProcess()
    {
      if ( ProcessStarted != null )
      {
        ProcessStarted( this, EventArgs.Empty );
      }
    }

    protected override void             UpdateProcess()
    {
      if ( ProcessUpdated != null )
      {
        // Update events carry the current simulation time in days along with the result and code.
        ProcessUpdated( this, new SWMMFacade.SwmmEngineArgs( CurrentTimeInDays, CurrentResult, CurrentCode ) );
      }
    }
    protected override void             FinishProcess()
    {
      if ( ProcessFinished != null )
      {
        // The finish event reports a time of 0.0 rather than the final simulation time.
        ProcessFinished( this, new SWMMFacade.SwmmEngineArgs( 0.0, CurrentResult, CurrentCode ) );
      }
    }

    #endregion ISWMMFacade Members
  }

  /// <summary>A SWMM calculation process that supports pseudo instanteous cancels
  /// </summary>
  public class                          SWMMFacadeWithProcess : SWMMFacade
  {
    /// <summary>
    /// A null CheckCancelled means the run is never treated as cancelled. The process must not be
    /// null, because the start and update hooks write to it.
    /// </summary>
    public                              SWMMFacadeWithProcess( ISwmmPuter puter, IProcessInProgress process, Func<bool> CheckCancelled )
      : base( puter )
    {
      _CheckCancelled       = CheckCancelled;
      _Process              = process;
    }
    #region ISWMMFacade Members

    /// <summary>
    /// Nothing is reported when the run finishes.
    /// </summary>
    protected override void             FinishProcess()
    {
    }

    protected override void             StartProcess()
    {
      _Process.ProgressDescription      = TextManager.Current[ "hccsd.info.CalculationStepProgressCalculateHydrologyOnly" ];
    }

    protected override void             UpdateProcess()
    {
      _Process.ProgressValue            = GetPercentCompleted();
    }

    #endregion ISWMMFacade Members

    /// <summary>
    /// Polls the cancel callback each time the base asks whether to stop, and records a
    /// cancellation in CurrentResult before the base check runs.
    /// </summary>
    protected override bool             ShouldStop()
    {
      if ( TestIsCancelled() )
      {
        CurrentResult                   = SWMMEngineResult.Cancelled;
      }

      return          base.ShouldStop();
    }

    private bool                        TestIsCancelled()
    {
      return          ( _CheckCancelled != null )
                        ? _CheckCancelled()
                        : false;
    }
    #region Private Member Variables
    private Func<bool>                  _CheckCancelled;
    private IProcessInProgress          _Process;
    #endregion Private Member Variables
  }
}
