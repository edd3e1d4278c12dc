/*
 * Form model for the RTK unit hydrograph editor. It keeps the id of the element that opened it and
 * lazily builds one RTKUnitHydrographListViewControlModel from the application model and that id.
 * It also exposes the current project's domain data set and a fixed help id. Dispose releases the
 * list model and clears the field, so a later read of the property would build a new one from the
 * current SelectedElementId.
 */
using System.Windows.Forms;

using Syrofen.Calculations.StormSewer.Domain;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Reporting.Application;
using Syrofen.StormSewerProduct.EditorModel.Components.SWMM;
using Syrofen.StormSewerProduct.Support;
using Syrofen.Support.Support;

namespace Syrofen.StormSewerProduct.Application.Components.SWMM
{
    #region Class RTKUnitHydrographEditorFormModel

    public class RTKUnitHydrographEditorFormModel : SyrofenFormModel
    {
        #region Constructors
        public RTKUnitHydrographEditorFormModel(IApplicationModel appModel, int elementID)
            : base("SWMMRTKUnitHydrographEditorFormModel", appModel)
        {
            SelectedElementId = elementID;
        }

        #endregion  // Constructors

        #region Methods

        public override void Dispose()
        {
            if (m_listViewControlModel != null)
            {
                m_listViewControlModel.Dispose();
            }

            // Clearing the field means a second Dispose does not dispose the same list model
            // again.
            m_listViewControlModel = null;
            base.Dispose();
        }

        #endregion  // Methods

        #region Properties

        #region HelpId
        public override string HelpId
        {
            get
            {
                return "60074";
            }
        }
        #endregion

        public RTKUnitHydrographListViewControlModel SWMMRTKUnitHydrographListViewControlModel
        {
            get
            {
                if (m_listViewControlModel == null)
                {
                    // Built from ApplicationModel and not DomainApplicationModel. It is cached
                    // until Dispose clears the field.
                    m_listViewControlModel = new RTKUnitHydrographListViewControlModel(ApplicationModel, SelectedElementId);
                }

                return m_listViewControlModel;
            }
        }

        public IDomainDataSet DomainDataSet
        {
            get
            {
                // Looked up on every read and never cached, so it follows whichever project is
                // current. The application model must be an IProjectApplicationModel and the
                // current project an IDomainProject, or the casts throw.
                return ((IDomainProject)((IProjectApplicationModel)ApplicationModel).ProjectManager.CurrentProject).DomainDataSet;
            }
        }

        public int SelectedElementId { get; set; }
        #endregion  // Properties

        #region Fields

        private RTKUnitHydrographListViewControlModel m_listViewControlModel = null;

        #endregion  // Fields
    }

    #endregion  // Class RTKUnitHydrographEditorFormModel
}
