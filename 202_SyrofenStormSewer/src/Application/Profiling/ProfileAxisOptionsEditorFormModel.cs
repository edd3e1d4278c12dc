using Syrofen.Framework.Application;
using Syrofen.StormSewer.EditorModel.Profiling;
using Syrofen.Support.User;
using Syrofen.Framework.Windows.Forms.Steema.Tools.Profiling;


namespace Syrofen.StormSewer.Application.Profiling
{
    /// <summary>
    /// This class is the model for the Profile Axis Options form.
    /// </summary>
    public class ProfileAxisOptionsEditorFormModel : SyrofenFormModel
    {
		#region fields
		/// <summary>
		/// Settings are supplied by the caller and not owned here, so Dispose leaves them alone.
		/// </summary>
		ProfileSettingsElement m_profileSettings;
        private ProfileAxisOptionsEditorModel m_editorModelAxisOptions;
		#endregion

		#region Constructors (1)

		/// <summary>
		/// this constructor uses a two parameter base class constructor
		/// </summary>
		/// <param name="aapplicationModel">the application model</param>
		/// <param name="profileSettings">the profile settings </param>
        public ProfileAxisOptionsEditorFormModel(IApplicationModel aapplicationModel, ProfileSettingsElement profileSettings)
            : base("ProfileAxisOptionsEditorFormModel", aapplicationModel)
        {
			m_profileSettings = profileSettings;
        }

        #endregion Constructors 

		#region PublicMethods (2)
        /// <summary>
        /// this function disposes of the resources used
        /// </summary>
        public override void Dispose()
        {
            // Only the lazily built editor model is disposed; clearing the field lets a later
            // access rebuild it.
            if (m_editorModelAxisOptions != null)
            {
                m_editorModelAxisOptions.Dispose();
            }
            m_editorModelAxisOptions = null;
            base.Dispose();
        }


		/// <summary>
		/// This function tells whether the current numeric display is US, which means do not convert
		/// </summary>
		/// <returns></returns>
		public bool IsUnitSystemUS()
		{
			// When this is true the values are shown without unit conversion.
			return ProfileSettingsElement.IsUnitSystemUS(CurrentNumericPresentationManager);
		}
		#endregion

		#region Properties

		/// <summary>
		/// This property gets the editor model for the Profile Axis Options form
		/// </summary>
        public ProfileAxisOptionsEditorModel ProfileAxisOptionsEditorModel
        {
            get
            {
                if (m_editorModelAxisOptions == null)
                {
                    // The editor model works directly on the caller's settings object, so edits
                    // land there.
                    m_editorModelAxisOptions = new ProfileAxisOptionsEditorModel(((IProjectApplicationModel)ApplicationModel).ProjectManager.CurrentProject.NumericPresentationManager, ProfileSettingsElement);
                }

                return m_editorModelAxisOptions;
            }
        }
		#endregion Properties 

		#region privateproperties
		/// <summary>
		/// This property returns the profile settings
		/// </summary>
		private ProfileSettingsElement ProfileSettingsElement
		{
			get
			{
				return m_profileSettings;
			}
		}
		#endregion
    }
}
