using System;

using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Storage;
using Syrofen.Framework.Adapting;

namespace Syrofen.Framework.Application
{
  /// <summary>
  /// Represents the data and behavior necessary to perform tasks with environments and interact with an <see cref="IApplicationModel"/>.  For example, it can listen to application events through its 
  /// ApplicationModel's ApplicationEventChannel and respond to application generated events by raising one of its own.
  /// This design is intended to make development of graphical user interfaces easier by encapsulating the functionality and data
  /// that is relevant to such interfaces.
  /// </summary>
  public class SyrofenContainerControlModel : INamable, ILabeled, IDisposable
  {
    /// <summary>
    /// Occurs when the application is locked (i.e. calculations occuring)
    /// </summary>
    public event ApplicationLockEventHandler ApplicationLock;
    /// <summary>
    /// Occurs when the application is unlocked (i.e. calculations complete)
    /// </summary>
    public event ApplicationLockEventHandler ApplicationUnlock;
    /// <summary>
    /// Occurs when the application quits
    /// </summary>
    public event EventHandler Quit;

    /// <summary>
    /// Null when the constructor receives no application model, so every member that dereferences
    /// it without a check (StorageWriteContext, ApplicationDescription, LicensedFeatureSet) throws
    /// in that case.
    /// </summary>
    private IApplicationModel m_iapplicationmodel;
    private string m_stringName;
    /// <summary>
    /// Captured once at construction and cleared only by HandleProjectClosing, so it keeps pointing
    /// at the project that was current then, even after another project becomes current.
    /// </summary>
    private IProject m_iprojectAssociated;

    /// <summary>
    /// Initializes a new instance of the SyrofenContainerControlModel class with a name and an ApplicationModel
    /// </summary>
    /// <param name="astringName"></param>
    /// <param name="amodel"></param>
    public SyrofenContainerControlModel( string astringName, IApplicationModel amodel )
    {
      m_stringName = astringName;
      m_iapplicationmodel = amodel;

      // A null application model leaves the instance detached: no lock, unlock or quit events will
      // ever be raised.
      if ( ApplicationModel != null )
      {
        ApplicationModel.ApplicationEventChannel.ApplicationChanged +=
            new ApplicationChangedHandler( ApplicationEventChannel_ApplicationChanged );

        // Only project application models expose a project manager, so only they get an associated
        // project and a quit signal on closing.
        if ( ApplicationModel is IProjectApplicationModel )
        {
          // If no project is open yet this is null, and a later closing of any project will not
          // match it.
          m_iprojectAssociated = ProjectApplicationModel.ProjectManager.CurrentProject;
          ProjectApplicationModel.ProjectManager.ProjectClosing +=
              new ProjectEventHandler( HandleProjectClosing );
        }
      }
    }
    /// <summary>
    /// The help file of the ApplicationModel
    /// </summary>
    public string HelpFile
    {
      get
      {
        // Returns an empty string rather than throwing when there is no application model, because
        // callers may ask for help before one exists.
        return ApplicationModel == null ? string.Empty : ApplicationModel.Description.HelpFile;
      }
    }
    /// <summary>
    /// Returns the text the Text Manager holds for the name of this control model.
    /// </summary>
    public virtual string Label
    {
      get
      {
        // The name is used as the lookup key, so renaming a model changes which text is shown.
        return TextManager.Current[Name];
      }
    }
    /// <summary>
    /// the user options of the ProjectApplicationModel if it is a ProjectApplicationModel
    /// </summary>
    public IGlobalUserOptions LazyGlobalUserOptions
    {
      get
      {
        // A new wrapper is built on every read; callers that compare instances will never see the
        // same object twice.
        return
            ProjectApplicationModel == null
                ? null
                : new LazyGlobalUserOptions( ProjectApplicationModel );
      }
    }
    /// <summary>
    /// Gets the name of this SyrofenContainerControlModel as specified in a constructor call
    /// </summary>
    public string Name
    {
      get
      {
        return m_stringName;
      }
    }
    /// <summary>
    /// Context to write out data through
    /// </summary>
    public IStorageWriteContext StorageWriteContext
    {
      get
      {
        return ApplicationModel.StorageWriteContext;
      }
    }
    /// <summary>
    /// the application description from the ApplicationModel
    /// </summary>
    public IApplicationDescription ApplicationDescription
    {
      get
      {
        return ApplicationModel.Description;
      }
    }
    /// <summary>
    /// Gets the licensed feature set.
    /// </summary>
    /// <value>The licensed feature set.</value>
    public ILicensedFeatureSet LicensedFeatureSet
    {
      get
      {
        return ApplicationModel.LicensedFeatureSet;
      }
    }
    /// <summary>
    /// A method that acts to cancel and content generated by this instance.
    /// </summary>
    public virtual void Cancel()
    {
    }
    /// <summary>
    /// A method that, in a sub-class will 'ok' the output produced by this instance (for example, <see cref="SyrofenFormModel"/> might set a result to DialogResult.Ok).
    /// </summary>
    public virtual void Ok()
    {
    }

    /// <summary>
    /// Creates a form model of the given type.
    /// </summary>
    /// <returns></returns>
    /// <remarks>
    /// <param name="astringName" type="string">
    /// <para>
    /// Name passed to the form model.
    /// </para>
    /// </param>
    /// <param name="atypeFormModel" type="System.Type">
    /// <para>
    /// Type of form model to be created.
    /// </para>
    /// </param>
    /// <param name="aarrayArgs" type="object[]">
    /// <para>
    /// The array of arguments need by the form model.
    /// </para>
    /// </param>
    /// </remarks>
    public virtual SyrofenFormModel NewFormModel( string astringName, Type atypeFormModel, object[] aarrayArgs )
    {
      if ( atypeFormModel == typeof( NumericFormatterFormModel ) )
      {
        // Without a project application model the formatter still needs an undo manager, so a
        // private one is created (the argument is 1) instead of sharing the project's undo
        // history.
        UndoManager aundomanager = ProjectApplicationModel == null
                                       ? new UndoManager( 1 )
                                       : ProjectApplicationModel.ProjectManager.CurrentProject.UndoManager;

        // The first argument must be a NumericFormatterEditorModel; an empty array or another type
        // throws here.
        return new NumericFormatterFormModel( ApplicationModel, ( (Adapting.NumericFormatterEditorModel)aarrayArgs[ 0 ] ), aundomanager );
      }
      // Every other requested type falls back to a plain SyrofenFormModel, so atypeFormModel is
      // ignored and subclasses must override to build anything else.
      return new SyrofenFormModel( astringName, ApplicationModel );
    }
    /// <summary>
    /// Detaches this instance from the application and project events.
    /// </summary>
    public virtual void Dispose()
    {
      if ( ApplicationModel != null )
      {
        // Removing a new delegate instance works because delegate equality compares target and
        // method; it must match the subscription in the constructor exactly.
        ApplicationModel.ApplicationEventChannel.ApplicationChanged -=
            new ApplicationChangedHandler( ApplicationEventChannel_ApplicationChanged );

        // Mirrors the constructor's condition so that only subscriptions actually made are
        // removed.
        if ( ApplicationModel is IProjectApplicationModel )
        {
          ProjectApplicationModel.ProjectManager.ProjectClosing -=
              new ProjectEventHandler( HandleProjectClosing );
        }
      }
    }
    /// <summary>
    /// a method that checks if this SyrofenContainerControlModel is associated with a model
    /// </summary>
    /// <param name="aproject"></param>
    public bool IsAssociatedProject( IProject aproject )
    {
      // Reference comparison; with no associated project, passing null returns true.
      return AssociatedProject == aproject;
    }
    /// <summary>
    /// invoked when an ApplicationModel raises an ApplicationEvent
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="aaea"></param>
    protected virtual void ApplicationEventChannel_ApplicationChanged( object sender, ApplicationChangedArgs aaea )
    {
      // Change types not listed here are ignored. Note the unlock-only cases below: a matching
      // lock is not required before an unlock is raised.
      switch ( aaea.ChangeType )
      {
        case ApplicationChangeType.StartSkeletonization:
          OnApplicationLock( sender, ApplicationLockType.Skeletonize );
          break;

        case ApplicationChangeType.EndSkeletonization:
          OnApplicationUnlock( sender, ApplicationLockType.Skeletonize );
          break;

        case ApplicationChangeType.StartDrawingSelection:
          OnApplicationLock( sender, ApplicationLockType.DrawingSelection );
          break;

        case ApplicationChangeType.StartAnimation:
          OnApplicationLock( sender, ApplicationLockType.ScenarioAnimation );
          break;

        case ApplicationChangeType.StartFileOpenCreate:
          OnApplicationLock( sender, ApplicationLockType.FileOperations );
          break;

        case ApplicationChangeType.StartCompute:
          OnApplicationLock( sender, ApplicationLockType.ComputeModel );
          break;

        case ApplicationChangeType.EndDrawingSelection:
          OnApplicationUnlock( sender, ApplicationLockType.DrawingSelection );
          break;
        case ApplicationChangeType.EndAnimation:
          OnApplicationUnlock( sender, ApplicationLockType.ScenarioAnimation );
          break;

        case ApplicationChangeType.EndFileOpenCreate:
          // Only the file operation unlock forwards the change data, so listeners reading Data get
          // null for every other lock type.
          OnApplicationUnlock( sender, ApplicationLockType.FileOperations, aaea.Data );
          break;

        case ApplicationChangeType.EndCompute:
        // These changes report a ComputeModel unlock even though no ComputeModel lock was raised
        // for them, so listeners must tolerate unlocks without a preceding lock.
        case ApplicationChangeType.AddBackgroundFile:
        case ApplicationChangeType.DefaultUnitSystem:
        case ApplicationChangeType.DisplayOptions:
          OnApplicationUnlock( sender, ApplicationLockType.ComputeModel );
          break;
      }
    }
    /// <summary>
    /// Raises the ApplicationLock event and sends the SyrofenContainerControlModel as the source, and and ApplicationLockEventArgs with the LockType as args
    /// </summary>
    /// <param name="originalSender"></param>
    /// <param name="aapplicationLockType"></param>
    private void OnApplicationLock( object originalSender, ApplicationLockType aapplicationLockType )
    {
      // The handler list is read twice here; a listener removed between the null check and the
      // call would lead to a null invocation if this runs on another thread.
      if ( ApplicationLock != null )
      {
        ApplicationLockEventArgs args = new ApplicationLockEventArgs( aapplicationLockType );
        // The model itself is the event sender, so the channel's sender travels in the arguments
        // for listeners that need the real source.
        args.OriginalSender = originalSender;
        ApplicationLock( this, args );
      }
    }
    /// <summary>
    /// Raises the ApplicationUnlock event and sends the SyrofenContainerControlModel as the source, and and ApplicationLockEventArgs with the LockType as args, and data is null
    /// </summary>
    /// <param name="originalSender"></param>
    /// <param name="aapplicationLockType"></param>
    private void OnApplicationUnlock( object originalSender, ApplicationLockType aapplicationLockType )
    {
      OnApplicationUnlock( originalSender, aapplicationLockType, null );
    }
    /// <summary>
    /// Raises the ApplicationUnlock event and sends the SyrofenContainerControlModel as the source, and and ApplicationLockEventArgs with aapplicationLockType and data as aobjectData
    /// </summary>
    /// <param name="originalSender"></param>
    /// <param name="aapplicationLockType"></param>
    /// <param name="aobjectData"></param>
    private void OnApplicationUnlock( object originalSender, ApplicationLockType aapplicationLockType, object aobjectData )
    {
      if ( ApplicationUnlock != null )
      {
        ApplicationLockEventArgs args = new ApplicationLockEventArgs( aapplicationLockType, aobjectData );
        args.OriginalSender = originalSender;
        ApplicationUnlock( this, args );
      }
    }
    /// <summary>
    /// Handles the associated project being closed, which calls the Quit event and sets the associated project to null
    /// </summary>
    /// <param name="aoSource"></param>
    /// <param name="apea"></param>
    private void HandleProjectClosing( object aoSource, ProjectEventArgs apea )
    {
      // Projects other than the associated one are ignored, so each model quits only with its own
      // project.
      if ( apea.Project == AssociatedProject )
      {
        // Quit is raised before the association is cleared, so handlers can still read
        // AssociatedProject.
        OnQuit();
        // After clearing, a later close of any project will not raise Quit again.
        m_iprojectAssociated = null;
      }
    }
    /// <summary>
    /// a protected method that raises the Quit event
    /// </summary>
    protected void OnQuit()
    {
      if ( Quit != null )
      {
        Quit( this, EventArgs.Empty );
      }
    }
    /// <summary>
    /// Gets the ApplicationModel
    /// </summary>
    protected IApplicationModel ApplicationModel
    {
      get
      {
        return m_iapplicationmodel;
      }
    }
    /// <summary>
    /// Gets the CurrentNumericPresentation Manager
    /// </summary>
    protected NumericPresentationManager CurrentNumericPresentationManager
    {
      get
      {
        // Valid only for a project application model with an open project; otherwise this throws.
        return ProjectApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager;
      }
    }
    /// <summary>
    /// Gets The ApplicationModel if it is cast-able to a DomainApplicationModel
    /// </summary>
    protected IDomainApplicationModel DomainApplicationModel
    {
      get
      {
        return m_iapplicationmodel as IDomainApplicationModel;
      }
    }
    /// <summary>
    /// Gets The ApplicationModel if it is cast-able to a ProjectApplicationModel
    /// </summary>
    protected IProjectApplicationModel ProjectApplicationModel
    {
      get
      {
        return m_iapplicationmodel as IProjectApplicationModel;
      }
    }
    /// <summary>
    /// Gets the Associated Project.  Associated projects are only associated if the ApplicationModel is cast-able to a ProjectApplicationModel.  If this is not true, it returns null.
    /// </summary>
    protected IProject AssociatedProject
    {
      get
      {
        return m_iprojectAssociated;
      }
    }
  }
}
