/*
 * Holds the state behind a cross-section form for one element: the selected element id, the parent
 * storm sewer form model, and a CrossSectionPlotter built from both in the constructor. The other
 * properties forward to the domain application model for the scenario and project event channels
 * and the current project. They also lazily create the animation options model and a nested form
 * model of the same type. Dispose tears down that nested instance only if it was created, then
 * disposes the base form model.
 */
using Syrofen.Domain;
using Syrofen.Drawing.Control.Application;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.StormSewer.Library;
using Syrofen.StormSewer.Support;
using Syrofen.StormSewer.Support.EditorModel.Collections;

namespace Syrofen.StormSewer.Application
{
    public class CrossSectionFormModel : SyrofenFormModel
    {
        #region Fields (4)

        private CrossSectionFormModel m_crossSectionViewControl;
        private Syrofen.Framework.Application.ScenarioAnimationOptionsControlModel m_animationControlModel;
        private string astring = string.Empty;
        private string aerrorString = string.Empty;

        #endregion Fields

        #region Constructors (1)

        public CrossSectionFormModel(
            IApplicationModel aapplicationModel,
            StormSewerParentFormUIModelBase parentFormModel,
            int elementID)
            :
            base("CrossSectionFormModel", aapplicationModel)
        {
            SelectedElementId = elementID;
            ParentFormModel = parentFormModel;
            // The plotter is built after both properties are set because its constructor reads the
            // parent form model's project to find the active scenario.
            CrossSectionPlotter = new CrossSectionPlotter(SelectedElementId, ParentFormModel);

        }
        #endregion Constructors

        #region Properties (8)

        public CrossSectionFormModel CrossSectionModel
        {
            get
            {
                // Created on first read with the same application model, parent and element id as
                // this instance, then cached. The constructor never builds it, so it exists only
                // after something reads this property.
                if (m_crossSectionViewControl == null)
                {
                    m_crossSectionViewControl = new CrossSectionFormModel(DomainApplicationModel, ParentFormModel, SelectedElementId);
                }
                return m_crossSectionViewControl;
            }
        }

        public ScenarioEventChannel ScenarioEventChannel
        {
            get
            {
                return DomainApplicationModel.ScenarioEventChannel;
            }
        }

        public int SelectedElementId { get; set; }

        public StormSewerParentFormUIModelBase ParentFormModel { get; set; }

        public ScenarioAnimationOptionsControlModel ScenarioAnimationOptionsControlModel
        {
            get
            {
            // Built from the domain application model on first use and reused afterwards.
            if (m_animationControlModel == null)
            {
                m_animationControlModel = new ScenarioAnimationOptionsControlModel(DomainApplicationModel);
            }
            return m_animationControlModel;
            }
        }

        public IProjectEventChannel ProjectEventChannel
        {
            get
            {
                return DomainApplicationModel.ProjectManager;
            }
        }

        public IDomainProject CurrentProject
        {
            get
            {
                // The as cast yields null rather than throwing when the current project is not an
                // IDomainProject.
                return DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject;
            }
        }
        public CrossSectionPlotter CrossSectionPlotter { get; set; }

        #endregion Properties

        #region Methods (1)

        // Public Methods (1) 
        public override void Dispose()
        {
            // Checking the field instead of the getter keeps Dispose from creating a nested model
            // just to dispose it. Clearing the field afterwards means a second Dispose skips it.
            if (m_crossSectionViewControl != null)
            {
                CrossSectionModel.Dispose();
            }

            m_crossSectionViewControl = null;
            base.Dispose();
        }
    
        #endregion Methods
    }
}
