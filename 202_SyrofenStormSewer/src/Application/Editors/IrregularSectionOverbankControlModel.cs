/*
 * Gives the overbank sub-editor access to its owning irregular-channel model. The domain editor
 * model is always read through that owner, while the domain data set comes from the current
 * project on each read.
 */
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;

namespace Syrofen.StormSewer.Application.Editors
{
    public class IrregularSectionOverbankControlModel : SyrofenUserControlModel
    {
        private IrregularChannelEditorUserControlModelBase m_formModel;

        public IrregularSectionOverbankControlModel(string astringName, IApplicationModel amodel, IrregularChannelEditorUserControlModelBase formModel)
            : base(astringName, amodel)
        {
            // The owner is kept so DomainEditorModel follows whatever DomainElementEditorModel
            // returns.
            m_formModel = formModel;
        }

        public IDomainElementEditorModel DomainEditorModel
        {
            get { return m_formModel.DomainElementEditorModel; }
        }


        public IrregularChannelEditorUserControlModelBase IrregularChannelEditorUserControlModel
        {
            get { return m_formModel; }
        }

        protected IDomainDataSet DomainDataSet
        {
            get { return ((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject).DomainDataSet; }
        }


    }
}
