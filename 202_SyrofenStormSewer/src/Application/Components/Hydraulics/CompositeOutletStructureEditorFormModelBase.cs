/*
 * Abstract form model for the composite outlet structure editor. It holds the user control model,
 * the owner window, a form object and the selected outlet structure id. The control model is
 * created on the first read of its property, through the factory method each subclass supplies.
 * The same instance is then returned until Dispose releases it and clears the field.
 */
using Syrofen.Framework.Application;

namespace Syrofen.StormSewer.Application.Components.Hydraulics
{
    public abstract class CompositeOutletStructureEditorFormModelBase : SyrofenFormModel
    {
        #region Constructors

        /// <summary>
        /// Passes the fixed model name to the base form model and initialises nothing else.
        /// </summary>
        public CompositeOutletStructureEditorFormModelBase(IApplicationModel aapplicationModel) : base("CompositeOutletStructureEditorFormModel", aapplicationModel) { }

        #endregion //Constructors

        #region Methods

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        public override void Dispose()
        {
            // Disposes the control model only if it was ever created, then nulls the field so that
            // a later property read builds a fresh one.
            if (m_controlModel != null)
            {
                m_controlModel.Dispose();
            }
            m_controlModel = null;

            base.Dispose();
        }
        #endregion //Methods

        #region Properties

        public CompositeOutletStructureUserControlModelBase CompositeOutletStructureUserControlModel
        {
            get
            {
                if (m_controlModel == null)
                {
                    m_controlModel = NewCompositeOutletStructureUserControlModel();
                }
                return m_controlModel;
            }
        }

        public object OwnerWindow
        {
            get { return m_ownerWindow; }
            set { m_ownerWindow = value; }
        }

        public object CompositeOutletStructureForm { get; set; }

        public int SelectedOutletStructureId
        {
            get { return m_intSelectedOutletStructureId; }
            set { m_intSelectedOutletStructureId = value; }
        }
        #endregion //Properties

        #region Fields

        /// <summary>
        /// Each subclass supplies the concrete control model here; it is called at most once for
        /// each lifetime of the field.
        /// </summary>
        protected abstract CompositeOutletStructureUserControlModelBase NewCompositeOutletStructureUserControlModel();

        private CompositeOutletStructureUserControlModelBase m_controlModel;

        private object m_ownerWindow;
        private int m_intSelectedOutletStructureId;
        #endregion //Fields
    }
}
