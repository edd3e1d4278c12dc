using Syrofen.Framework.Application;
using Syrofen.Mapping.Support;
using Syrofen.StormSewer.Application;
using Syrofen.StormSewer.Forms.Components;
using Syrofen.Support.Support;

namespace Syrofen.StormSewer.Support.Profiling
{
    /// <summary>
    /// The form model of the profile element editor, which the profiles window
    /// (ProfileManagerListViewControl) opens on the selected profile: it hands the editor the
    /// profile's editor model, the profiles window's model and the owner window, and keeps the
    /// shortest-path helper the editor's picks use. Its callers are the editor form model and
    /// editor model factories, ProfileElementEditorModel and ProfileManagerListViewControl.
    /// </summary>
    public class ProfileElementEditorFormModel : SyrofenFormModel
    {
        private readonly StormSewerParentFormUIModelBase m_parentFormUIModel;
        private readonly IProfileShortestPathHelper m_profileShortestPathHelper;
        private ProfileElementEditorModel m_profileElementEditorModel;

        public ProfileElementEditorFormModel(IDomainApplicationModel domainApplicationModel,
            StormSewerParentFormUIModelBase parentFormUIModel, IProfileShortestPathHelper profileShortestPathHelper)
            : base("ProfileElementEditorFormModel", domainApplicationModel)
        {
            m_parentFormUIModel = parentFormUIModel;
            m_profileShortestPathHelper = profileShortestPathHelper;
        }

        /// <summary>
        /// As above, with the ids of the element types that 204's factory hands on (the editor reads none of them).
        /// </summary>
        public ProfileElementEditorFormModel(IDomainApplicationModel domainApplicationModel,
            StormSewerParentFormUIModelBase parentFormUIModel, IProfileShortestPathHelper profileShortestPathHelper,
            HmIDCollection elementTypeIds)
            : this(domainApplicationModel, parentFormUIModel, profileShortestPathHelper)
        {
        }

        /// <summary>
        /// The editor model of the profile being edited; the profiles window sets it before it
        /// shows the editor.
        /// </summary>
        public ProfileElementEditorModel ProfileElementEditorModel
        {
            get { return m_profileElementEditorModel; }
            set { m_profileElementEditorModel = value; }
        }

        /// <summary>
        /// The model of the profiles window of the parent form.
        /// </summary>
        public ProfileManagerListViewControlModel ProfileManagerListViewControlModel
        {
            get
            {
                return (ProfileManagerListViewControlModel)((ProfileManagerListViewControl)m_parentFormUIModel.ProfilesProxy.WrappedControl).UserControlModel;
            }
        }

        public IProfileShortestPathHelper ProfileShortestPathHelper
        {
            get { return m_profileShortestPathHelper; }
        }

        /// <summary>
        /// The application's owner window, to be cast by the caller.
        /// </summary>
        public object OwnerWindow
        {
            get { return ApplicationModel.UserInterface.OwnerWindow; }
        }
    }
}
