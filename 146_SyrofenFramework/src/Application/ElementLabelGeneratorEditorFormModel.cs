/*
 * Form model for the element label generator editor that delegates its work to one user control
 * model built from the DomainApplicationModel. That control model is created on first access and
 * reused after. Ok forwards to it, and Dispose releases it before the base form model.
 */
#region Using Directives

using Syrofen.Domain;

#endregion

namespace Syrofen.Framework.Application
{
    /// <summary>
    /// Summary description for ElementLabelGeneratorEditorFormModel.
    /// </summary>
    public class ElementLabelGeneratorEditorFormModel : SyrofenFormModel
    {
        #region Construction

        public ElementLabelGeneratorEditorFormModel(IApplicationModel amodel)
    : 
    base("ElementLabelGeneratorEditorFormModel",amodel)
        {
        }
        #endregion

        #region SyrofenFormModel Overrides
        public override void Dispose()
        {
            // The check reads the lazy property, so if the control model was never requested,
            // Dispose creates one and then disposes it.
            if (ElementLabelGeneratorManagerUserControlModel != null)
            {
                ElementLabelGeneratorManagerUserControlModel.Dispose();
            }
	    
            base.Dispose();
        }
        #endregion

        #region Form Interface Overrides
        public override void Ok()
        {
            // The control model's own Ok commits table edits and records undo.
            ElementLabelGeneratorManagerUserControlModel.Ok();
        }
        #endregion

        #region Properties
        public ElementLabelGeneratorManagerUserControlModel ElementLabelGeneratorManagerUserControlModel
        {
            get
            {
                // The control model is built on the first request and the same instance is
                // returned afterwards.
                if (m_elementcontrolmodel == null)
                {
                    m_elementcontrolmodel = NewEleemntControlModel();
                }
	    
                return m_elementcontrolmodel;
            }
        }
        #endregion

        #region Private Methods
        private ElementLabelGeneratorManagerUserControlModel NewEleemntControlModel()
        {
            return new ElementLabelGeneratorManagerUserControlModel(
                DomainApplicationModel);
        }
        #endregion

        #region Member Variables
        /// <summary>
        /// Stays null until the property is first read.
        /// </summary>
        private ElementLabelGeneratorManagerUserControlModel m_elementcontrolmodel = null;
        #endregion
    }
}
