/*
 * Serves a single demand-element form. It records whether the form edits unit demands. On first
 * read, it builds a demand editor model or a unit-demand editor model from the project that is
 * current at that moment. The two getters are independent, so either or both may be created, and
 * the flag does not choose between them here; it is only exposed to callers. Dispose releases
 * whichever editor models exist before the base class is disposed.
 */
using Syrofen.Framework.Application;
using Syrofen.Water.Forms.EditorModel.DemandControlCenter;

namespace Syrofen.Water.Forms.Application.DemandControlCenter
{
    public class DemandElementFormModel : SyrofenFormModel
    {
        /// <summary>
        /// Null until DemandElementEditorModel is first read; released and cleared again in
        /// Dispose.
        /// </summary>
        private DemandElementEditorModel m_demandEditorModel;
        private UnitDemandElementEditorModel m_unitDemandEditorModel;
        private bool m_boolIsUnitDemand = false;
        IParentFormUIModel m_parentFormUIModel;

        #region Construction
        public DemandElementFormModel(IApplicationModel aapplicationModel, bool isUnitDemand, IParentFormUIModel parentFormUIModel)
            : base("DemandElementFormModel", aapplicationModel)
        {
            m_boolIsUnitDemand = isUnitDemand;
            m_parentFormUIModel = parentFormUIModel;
        }
        #endregion

        public override void Dispose()
        {
            // Each editor model is disposed only if it was built, then set to null so a repeated
            // Dispose call skips it.
            if (m_demandEditorModel != null)
            {
                m_demandEditorModel.Dispose();
            }
            m_demandEditorModel = null;

            if (m_unitDemandEditorModel != null)
            {
                m_unitDemandEditorModel.Dispose();
            }
            m_unitDemandEditorModel = null;

            base.Dispose();
        }

        public DemandElementEditorModel DemandElementEditorModel
        {
            get
            {
                if (m_demandEditorModel == null)
                {
                    // Takes the data set, element identifier format and numeric presentation
                    // manager from the current project at this first access. Unlike the
                    // unit-demand editor, it also receives the parent form UI model.
                    m_demandEditorModel = new DemandElementEditorModel(this.DomainApplicationModel,
                        (this.DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject).DomainDataSet,
                        DomainApplicationModel.ProjectManager.CurrentProject.Options.ElementIdentifierFormat,
                        this.DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager,
                        this.ParentFormUIModel);
                }

                return m_demandEditorModel;
            }
        }

        public UnitDemandElementEditorModel UnitDemandElementEditorModel
        {
            get
            {
                if (m_unitDemandEditorModel == null)
                {
                    m_unitDemandEditorModel = new UnitDemandElementEditorModel(this.DomainApplicationModel,
                        (this.DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject).DomainDataSet,
                        DomainApplicationModel.ProjectManager.CurrentProject.Options.ElementIdentifierFormat,
                        this.DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager);
                }

                return m_unitDemandEditorModel;
            }
        }

        public bool IsUnitDemand
        {
            get { return m_boolIsUnitDemand; }
        }

        private IParentFormUIModel ParentFormUIModel
        {
            get { return m_parentFormUIModel; }
        }
    }
}
