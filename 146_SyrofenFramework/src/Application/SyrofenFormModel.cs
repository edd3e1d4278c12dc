namespace Syrofen.Framework.Application
{
	#region Using Directives

	using System;
    using System.IO;
    using System.Windows.Forms;

	using Syrofen.Support;
    using Syrofen.Support.Storage;
    using Syrofen.Support.Library;

	#endregion


    /// <summary>
    /// Form that contains a Model.  The Model is registered with the StorageService.
    /// <para>
    /// Save the size and location of the form, just in case the user opens and closes it.
    /// </para>
    /// <para>
    /// (This is different that maximized or minimized or restored, since that behaviour is already handled by Winforms.)
    /// </para>
    /// <para>
    /// Forms can be non-modal, modal or simply shown.
    /// </para>
    /// <para>
    /// Typically a form will have a property for each of its values.  In some sense it provides a working model
    /// consistent with the underlying DomainModel for a real view of its underlying hydraulic model.  The form deconstructs
    /// the underlying application model (passed into its constructor) and provides a field for the user to change various properties.  
    /// </para>
    /// <para>
    /// Typically a form will provide a function for reconstructing a new underlying application model based on the settings of the form.
    /// </para>
    /// </summary>

    public class SyrofenFormModel : SyrofenContainerControlModel
    {
        /// <summary>
        /// Begin sets this false, and Ok or Cancel set it true. End reads it so that Cancel runs
        /// only when neither Ok nor Cancel has run since Begin.
        /// </summary>
        private Boolean m_boolDone;

        

        /// <summary>
        /// The manager, element and file below start null. InitializeFormSettings and SettingsFile
        /// create them on first use, and after that they are reused.
        /// </summary>
        protected IStorageManager m_istoragemanagerFormSettings;

        protected FormSettingsStorageElement m_istorageelementFormSettings;

        protected IStorageFile m_istoragefileFormSettings;

		/// <summary>
		/// Initializes a new instance of the <see cref="SyrofenFormModel"/> class.
		/// </summary>
		/// <param name="astringName">Key attribute name to access model in registry.</param>
		/// <param name="amodel">SyrofenApplicationModel</param>
 		public SyrofenFormModel(string astringName, IApplicationModel amodel) : base(astringName, amodel) { }


        /// <summary>
        /// Start the form by doing whatever it takes to reconstruct the saved situation.  
        /// Override base method for the target Form class.  Call base.Begin() when finished 
        /// or instead of work that reconstructs the target Form class.
        /// </summary>
        public virtual void Begin()
		{
			// This resets the flag so a model that was closed before is cancelled again by End if
			// it is not confirmed this time.
			m_boolDone = false;
		}

        /// <summary>
        /// Cancel the form by doing whatever it takes to undo what's just beginning.
        /// Override base method for the target Form class.  Call base.Cancel() when finished
        /// or instead of work that cancels the target Form class.
        /// </summary>
        public override void Cancel()
		{
			// The flag is set before the base call, so End will not cancel a second time even if
			// base.Cancel throws.
			m_boolDone = true;
			
			base.Cancel();
		}


        /// <summary>
        /// End the form by doing whatever it takes to stop the Form from responding to user input 
        /// or handling required data.
        /// Override base method for the target Form class.  Call base.End() when finished
        /// or instead of work that ends the target Form class.
        /// </summary>
		public virtual void End()
		{
			// Closing without Ok or Cancel counts as a cancel.
			if (!m_boolDone)
			{
				Cancel();
			}
		}

        /// <summary>
        /// OK the form by doing whatever it takes to clean up and get the work of the form done.
        /// Override base method for the target Form class.  Call base.Ok() when finished.
        /// </summary>
        public override void Ok()
		{
			m_boolDone = true;
			
			base.Ok();
		}

        /// <summary>
        /// Release allocated resources.
        /// </summary>
        public override void Dispose()
		{
			base.Dispose();
		}

		/// <summary>
		/// Formally close our modeless forms.
		/// </summary>
		public void ModelessFormClosing()
		{
			ModelessFormClosing(null);
		}

        /// <summary>
        /// Formally close a modeless form.
        /// </summary>
        /// <param name="parent">The parent widow that owns the modeless form.</param>
        public void ModelessFormClosing(object parent)
        {
            // A null parent, or a parent that is the same reference as the user interface's owner
            // window, closes through the user interface. Any other parent does nothing.
            if (ApplicationModel != null && ApplicationModel.UserInterface != null && parent == null)
            {
                // If we're just trying to remove a modeless window from the UI's list
                ApplicationModel.UserInterface.ModelessFormClosing();
            }
            else if (ApplicationModel != null && ApplicationModel.UserInterface != null && parent != null
                && parent == ApplicationModel.UserInterface.OwnerWindow)
            {
                // Or we're trying to remove a modeless window from the parent's list
                ApplicationModel.UserInterface.ModelessFormClosing();
            }

            
        }

        public TActionFactoryType GetActionFactory<TActionFactoryType>() where TActionFactoryType : Syrofen.Framework.Support.Actions.ActionFactory
        {
            return this.ApplicationModel.GetActionFactory<TActionFactoryType>();
        } 

        #region Public: Form Settings

        /// <summary>
        /// The default is empty. Forms with help pages override this.
        /// </summary>
        public virtual String HelpId
        {
            get { return String.Empty; }
        }


        /// <summary>
        /// The first read creates and registers the settings element, so callers never need to call
        /// InitializeFormSettings themselves.
        /// </summary>
        public FormSettingsStorageElement FormSettings
        {
            get
            {
                InitializeFormSettings();

                return m_istorageelementFormSettings;
            }
        }

        /// <summary>
        /// Any read failure is swallowed, and the caller still gets the element back. The manager
        /// is closed on every path.
        /// </summary>
        public FormSettingsStorageElement LoadFormSettings()
         {
             try
             {
                 InitializeFormSettings();
                 // Read fills the element that was registered with the manager, in place.
                 FormSettingsManager.Read(FormSettings);
             }
             catch
             {
                 // This does nothing once the manager exists, so it only has an effect if the
                 // first initialization failed before the manager was assigned.
                 InitializeFormSettings();
             }
             finally
             {
                 FormSettingsManager.Close();
             }
             
             return FormSettings;
         }


         /// <summary>
         /// The status pane is saved as shown.
         /// </summary>
         public void SaveFormSettings(int left, int top, int width, int height, bool maximized)
         {
             SaveFormSettings(left, top, width, height, maximized, true);
         }


         /// <summary>
         /// IOException and NullReferenceException are traced and swallowed, and the manager is
         /// closed. Any other exception propagates.
         /// </summary>
         public void SaveFormSettings(int left, int top, int width, int height, bool maximized, bool showstatuspane)
         {
             try
             {
                 InitializeFormSettings();

                 FormSettings.Left = left;
                 FormSettings.Top = top;
                 FormSettings.Height = height;
                 FormSettings.Width = width;
                 FormSettings.ShowStatusPane = showstatuspane;
                 FormSettings.Maximized = maximized;

                 // WriteFormSettings closes the manager both before and after writing.
                 WriteFormSettings();

             }
             catch (IOException ioexception)
             {
                 TraceLibrary.WriteLine( HmTraceLevel.Release, this, "SaveFormSettings", ioexception,
                                               "Unable to save form settings.");
                 FormSettingsManager.Close();
             }
             catch (NullReferenceException nullexception)
             {
                 TraceLibrary.WriteLine( HmTraceLevel.Release, this, "SaveFormSettings", nullexception,
                                               "Unable to save form settings.");
                 FormSettingsManager.Close();
             }
             
         }


		#endregion

        #region Protected: Form Settings

		protected IStorageManager FormSettingsManager
		{
			get { return m_istoragemanagerFormSettings; }
		}


		/// <summary>
		/// The order matters: the manager is created first, then the element, and registration ties
		/// the element to the manager so Read and Write act on it. This runs only while the manager
		/// field is null.
		/// </summary>
		protected void InitializeFormSettings()
		{
			if (m_istoragemanagerFormSettings == null)
			{
				m_istoragemanagerFormSettings = NewFormSettingsManager();


				m_istorageelementFormSettings = new FormSettingsStorageElement();

				FormSettingsManager.Register(FormSettings);
			}
		}


		protected IStorageManager NewFormSettingsManager()
		{

			// The field is assigned here as well as by the caller, so it is already non-null when
			// the write below runs.
			m_istoragemanagerFormSettings = new StorageManagerBase( SettingsFile );

			// When no settings file exists yet, one is written at once. This happens before the
			// element is registered.
			if ( !File.Exists( SettingsFile.FullPath ) )
			{
				m_istoragemanagerFormSettings.Write(ApplicationModel.StorageWriteContext);
			}

			return m_istoragemanagerFormSettings;
		}


		private IStorageFile SettingsFile
		{
			get
			{
				if ( m_istoragefileFormSettings == null )
				{
					// For example, SyrofenParentFormModel gives
					// "Syrofen.Framework.Application.SyrofenParentFormModel.FormSettings.bin" in
					// LocalUserSettingsDirectory. That file matches the mask
					// ResetDefaultWindowLocations deletes. The path is fixed on first use.
					m_istoragefileFormSettings = new BinaryStorageFileBase("FormSettings", Path.Combine(this.ApplicationModel.Description.LocalUserSettingsDirectory ,this.SettingsFilenamePrefix + ".FormSettings.bin"));
				}

				return m_istoragefileFormSettings;
			}
		}


		/// <summary>
		/// The manager is closed first so an open reader does not hold the file, and closed again
		/// afterwards even if Write throws.
		/// </summary>
		protected void WriteFormSettings()
		{
			// Close any existing reader.
			this.FormSettingsManager.Close();

			try
			{
				this.FormSettingsManager.Write( this.ApplicationModel.StorageWriteContext );
			}
			finally
			{
				this.FormSettingsManager.Close();
			}
		}


		/// <summary>
		/// The full type name gives each form type its own file. All instances of one type share
		/// that file.
		/// </summary>
		protected virtual String SettingsFilenamePrefix
		{
			get { return this.GetType().FullName; }
		}

		#endregion

        #region Protected

        /// <summary>
        /// True after Ok or Cancel, until the next Begin.
        /// </summary>
        protected Boolean Done
        {
            get { return m_boolDone; }
        }

        #endregion

		
	}
}
