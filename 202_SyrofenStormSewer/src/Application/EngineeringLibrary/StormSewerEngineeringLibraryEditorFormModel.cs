/*
 * Configures the storm sewer version of the engineering library editor form model. Each
 * constructor narrows down to the last one. That constructor passes the read-only state, the
 * library type names and the node types to select to the base class, then turns tree check boxes
 * on or off from the batch-import flag. The explorer control model is built lazily as a storm
 * sewer specific type and cached.
 */
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Support.Support;
using Syrofen.Framework.Windows.Forms.Adapting;

namespace Syrofen.StormSewer.Application.EngineeringLibrary
{
    public class StormSewerEngineeringLibraryEditorFormModel : EngineeringLibraryEditorFormModel
    {
        /// <summary>
        /// Opens an editable form with a null library type name, which reaches the base as a
        /// one-element array holding null, with no node types to select.
        /// </summary>
        public StormSewerEngineeringLibraryEditorFormModel(IApplicationModel aapplicationmodel, bool supportsBatchLibraryImport)
            : this(aapplicationmodel, false, null, supportsBatchLibraryImport)
        {
        }

        public StormSewerEngineeringLibraryEditorFormModel(IApplicationModel aapplicationmodel, bool aboolIsReadOnly, string astringEngineeringLibraryTypeName, bool supportsBatchLibraryImport)
            : this(aapplicationmodel, aboolIsReadOnly, new string[] { astringEngineeringLibraryTypeName }, new EngineeringLibraryExplorerTreeNodeType[0], supportsBatchLibraryImport)
        {
        }

        public StormSewerEngineeringLibraryEditorFormModel(IApplicationModel aapplicationmodel, bool aboolIsReadOnly,
            string astringEngineeringLibraryTypeName, EngineeringLibraryExplorerTreeNodeType[] aarrayNodeTypesToSelect, bool supportsBatchLibraryImport)
            : this(aapplicationmodel, aboolIsReadOnly, new string[] { astringEngineeringLibraryTypeName }, aarrayNodeTypesToSelect, supportsBatchLibraryImport)
        {
        }

        public StormSewerEngineeringLibraryEditorFormModel(IApplicationModel aapplicationmodel, bool aboolIsReadOnly,
            string[] astringEngineeringLibraryTypeNames, EngineeringLibraryExplorerTreeNodeType[] aarrayNodeTypesToSelect, bool supportsBatchLibraryImport)
            : base(aapplicationmodel, aboolIsReadOnly, astringEngineeringLibraryTypeNames, aarrayNodeTypesToSelect)
        {
            // Reading the property here runs the override below, so the storm sewer explorer model
            // exists before check-box support is set on its tree editor model.
            this.EngineeringLibraryControlModel.TreeEditorModel.SetSupportsCheckBoxes(supportsBatchLibraryImport);
        }

        public override EngineeringLibraryExplorerControlModel EngineeringLibraryControlModel
        {
            get
            {
                // Created on first read only; later reads return the same instance, so the
                // check-box setting made in the constructor stays on the model in use.
                if (m_controlmodelEngineeringLibraryTree == null)
                {
                    m_controlmodelEngineeringLibraryTree = new StormSewerEngineeringLibraryExplorerControlModel(NewEngineeringLibraryExplorerTreeEditorModel(), DomainApplicationModel, SupportElementEventChannel);
                }

                return m_controlmodelEngineeringLibraryTree;
            }
        }
    }
}
