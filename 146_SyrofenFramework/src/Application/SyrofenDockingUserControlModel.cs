namespace Syrofen.Framework.Application
{
    using System.Windows.Forms;
    using Syrofen.Framework.Adapting;


    /// <summary>
	/// Container control model that manages a user interface container control.  
	/// The model should be registered with StorageService.
	/// </summary>
	/// <remarks>Our models are almost always associated with a user interface control or form. The model will be registered 
	/// with the StorageService which will read and write the xml of settings associated with the model.
	///<para>
	///When subclassing a Model to support a user interface control, there are a few things to keep in mind.
	///
	///<list type="bullet">
	///<item>
	/// Add a constructor with an SyrofenApplicationModel.
	///</item>
	///<item>
	/// Override the Begin to do additional work when starting if needed.
	///</item>
	///
	///<item>
	/// The container::control instance variable is open to the user interface for the model for whichever use it intends.
	///</item>
	///
	///<item>
	/// Override Begin to use the SyrofenContainerControl model by doing additional work.
	/// <code>public override void Begin( Control control )
    /// {
	///		// Do your thing
    ///     base.Begin(control);
    /// }
	///</code>
	/// </item>
	/// </list>
	///
	/// </para>
	/// </remarks>
	public abstract class SyrofenDockingUserControlModel : SyrofenUserControlModel
	{
        #region Construction

        /// <summary>
        /// Initializes a new instance of the <see cref="SyrofenDockingUserControlModel"/> class.
        /// </summary>
        /// <param name="astringName">Key attribute name to access model in the registry.</param>
        /// <param name="amodel">SyrofenProjectApplicationModel</param>
        public SyrofenDockingUserControlModel(string astringName, IProjectApplicationModel amodel) : base(astringName, amodel) { }


        /// <summary>
        /// Initializes a new instance of the <see cref="SyrofenDockingUserControlModel"/> class.
        /// </summary>
        /// <param name="astringName">Key attribute name to access model in the registry.</param>
        /// <param name="amodel">IDomainApplicationModel</param>
        public SyrofenDockingUserControlModel(string astringName, IDomainApplicationModel amodel) : base(astringName, amodel) { }

        #endregion


        /// <summary>
        /// The project manager itself serves as the project event channel, so panels subscribe to
        /// the same object that opens and closes projects.
        /// </summary>
        public IProjectEventChannel ProjectEventChannel
        {
            get
            {
                return ProjectApplicationModel.ProjectManager;
            }
        }

        #region Event Passing

        public Syrofen.Framework.Support.IShowFormRequestedEventChannel ShowFormRequestedEventChannel
        {
            get { return ProjectApplicationModel.ShowFormRequestedEventChannel; }
        }


        /// <summary>
        /// This comes from ApplicationModel rather than ProjectApplicationModel, unlike the two
        /// channels above.
        /// </summary>
        public Syrofen.Framework.Support.ActiveSelectionEventChannel ActiveSelectionEventChannel
        {
            get { return ApplicationModel.ActiveSelectionEventChannel; }
        }

        #endregion


        /// <summary>
        /// This reads ProjectApplicationModel.ProjectManager directly, with no check that a project
        /// application model is present.
        /// </summary>
        public bool HasCurrentProject()
        {
            return (ProjectApplicationModel.ProjectManager.CurrentProject != null);
        }

        #region Event Handling

        /// <summary>
        /// Every concrete panel must implement all three project handlers, even if a handler does
        /// nothing.
        /// </summary>
        public abstract void HandleProjectChanged(ProjectEventArgs e);

        public abstract void HandleProjectOpened(ProjectEventArgs e);

        public abstract void HandleProjectClosed(ProjectEventArgs e);

        #endregion

        /// <summary>
        /// Each panel supplies the editor model that shows its current selection.
        /// </summary>
        public abstract IPropertyGridEditorModel GetActiveSelectionEditorModel();
    }

    
}
