using System;
using Syrofen.DesignSynchronizer.Support;
using Bentley.DesignSync.Interfaces;
using Bentley.EC.Persistence;

namespace Syrofen.DesignSynchronizer.Application
{
  /// <summary>
  /// The Model that represents the data presented by the DifferencingForm.
  /// </summary>
  public class DifferencingFormModel : IDisposable
  {
    #region Constructors

    /// <summary>
    /// Holds the data shared between the differencing form and the driver for one comparison
    /// session.
    /// </summary>
    public DifferencingFormModel(HostAppDifferencingControl hostAppDiffControl, ISourceObjectSet sourceObjectSet, 
      DifferencingControlDisplayMode displayMode)
    {
      // The value stays null unless the form accepts changes; the driver reads null as a cancel.
      this.AcceptedChangeSet = null;
      this.HostAppDifferencingControl = hostAppDiffControl;
      this.SourceObjectSet = sourceObjectSet;
      this.DisplayMode = displayMode;
    }

    #endregion Constructors

    #region Properties

    /// <summary>
    /// A place for capturing the first ChangeSet representing all Property Writeback that we'll eventually
    /// apply to the ConsensusRepository.
    /// </summary>
    public ChangeSet AcceptedChangeSet { get; internal set; }

    /// <summary>
    /// Access to the DifferencingControl's newly defined ECOperations
    /// </summary>
    public IHostAppDifferencingControl HostAppDifferencingControl { get; private set; }

    public ISourceObjectSet SourceObjectSet { get; private set; }

    public DifferencingControlDisplayMode DisplayMode { get; private set; }

    #endregion Properties

    #region IDisposable Members

    /// <summary>
    /// Dispose the data
    /// </summary>
    public void Dispose()
    {
      // Only the accepted change set is released here; the source object set is not disposed by
      // this model.
      if (AcceptedChangeSet != null)
      {
        AcceptedChangeSet.Dispose();
        // Clearing the property makes a second Dispose call do nothing.
        AcceptedChangeSet = null;
      }
    }

    #endregion IDisposable Members
  }
}
