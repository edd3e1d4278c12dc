/*
 * Chooses the property-grid editor for an engineering library entry in the water library explorer.
 * NewElementEditorModel switches on the library's type name. Pattern and unit demand load
 * libraries get their own editors, built from the current project's numeric presentation manager,
 * undo manager and the library event channel. Pump definition libraries go through an overridable
 * factory that also receives the transient pump data given at construction, and every other type
 * is handed to the base explorer.
 */
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Adapting;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Support.Library;
using Syrofen.Water.Forms.EditorModel.EngineeringLibraries;
using Syrofen.Water.Forms.Support;
using Syrofen.Water.Forms.Support.Components.Curves.PumpDefinitions;

namespace Syrofen.Water.Forms.Application.EngineeringLibraries
{
	public class WaterEngineeringLibraryExplorerControlModel : EngineeringLibraryExplorerControlModel
	{
		private ITransientPumpDefinitionData m_itransientPumpDefinitionData;
		#region Constructors

        public WaterEngineeringLibraryExplorerControlModel(EngineeringLibraryExplorerTreeEditorModel treeEditorModel, IApplicationModel application, SupportElementEventChannel engineeringLibrariesEventChannel, ITransientPumpDefinitionData itransientPumpDefinitionData)
			:
			base(treeEditorModel, application, engineeringLibrariesEventChannel)
		{
            m_itransientPumpDefinitionData = itransientPumpDefinitionData;
		}
		#endregion

		#region Methods

        /// <summary>
        /// The current project is read on each call, so an editor is bound to whichever project is
        /// current when it is requested, not when this model was built.
        /// </summary>
        public override IElementEditorModel NewElementEditorModel(IEngineeringReference aReference, bool isPropertiesReadOnly)
        {
            IElementEditorModel aplugin;
            IProjectManager projectManager = AppModel.ProjectManager;
            switch (aReference.EngineeringLibrary.EngineeringLibraryTypeName)
            {
                case "PatternLibrary":
                    aplugin = new PatternLibraryPropertyGridEditorModel(aReference.EngineeringLibrary, projectManager.CurrentProject.NumericPresentationManager, EngineeringLibrariesEventChannel, projectManager.CurrentProject.UndoManager, projectManager.CurrentProject as IDomainProject, AppModel, isPropertiesReadOnly, aReference.Id);
                    break;
                // Only this branch passes the transient pump data held by this model; in that
                // editor's constructor the reference id comes before the read-only flag.
                case "PumpDefinitionLibrary":
                    aplugin = NewPumpDefinitionLibraryPropertyGridEditorModel(aReference, isPropertiesReadOnly, m_itransientPumpDefinitionData);
                    break;
                case "UnitDemandLoadLibrary":
                   aplugin = new UnitDemandLoadLibraryPropertyGridEditorModel(aReference.EngineeringLibrary, projectManager.CurrentProject.NumericPresentationManager, EngineeringLibrariesEventChannel, projectManager.CurrentProject.UndoManager, (IDomainProject)projectManager.CurrentProject, AppModel, isPropertiesReadOnly, aReference.Id);
                   break;
                default:
                    aplugin = base.NewElementEditorModel(aReference, isPropertiesReadOnly);
                    break;
            }

            return aplugin;
        }
        /// <summary>
        /// Protected and virtual so a subclass can supply a different pump definition editor while
        /// keeping the dispatch in NewElementEditorModel.
        /// </summary>
        protected virtual IElementEditorModel NewPumpDefinitionLibraryPropertyGridEditorModel(IEngineeringReference aReference, bool isPropertiesReadOnly, ITransientPumpDefinitionData itransientPumpDefinitionData)
        {
            IProjectManager projectManager = AppModel.ProjectManager;
            return new PumpDefinitionEngineeringLibraryPropertyGridEditorModel(aReference.EngineeringLibrary, projectManager.CurrentProject.NumericPresentationManager, EngineeringLibrariesEventChannel, projectManager.CurrentProject.UndoManager, (IDomainProject)projectManager.CurrentProject, AppModel, aReference.Id, isPropertiesReadOnly, itransientPumpDefinitionData);
        }
		#endregion
	}
}
