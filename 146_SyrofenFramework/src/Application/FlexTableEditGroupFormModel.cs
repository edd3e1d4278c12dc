#region


using Syrofen.Framework.Manager;

#endregion

namespace Syrofen.Framework.Application
{
    /// <summary>
    /// Layer to display detailed flex table definition.
    /// </summary>
    public class FlexTableEditGroupFormModel : SyrofenFormModel
    {
        #region data members
        /// <summary>
        /// Model of the associated properties window group.
        /// </summary>
        private FlexTableEditGroupUserControlModel m_controlModelFlexTableEditGroup;

        /// <summary>
        /// Provides TableEditorModel to this form.
        /// </summary>
        private object m_tableEditorModelProvider;
        /// <summary>
        /// The flex table manager element that is to be edited.
        /// </summary>
        private FlexTableManagerElement m_flexTableManagerElement;
        #endregion
        #region constructors

        /// <summary>
        /// Initializes FlexTableEditGroupFormModel object with FlexTableEditGroup.
        /// </summary>
        /// <param name="aapplicationModel">
        /// Model of the container window.
        /// </param>
        /// <param name="tableEditorModelProvider">
        /// Provides table editor model to this form.
        /// </param>
        public FlexTableEditGroupFormModel(IDomainApplicationModel aapplicationModel, object tableEditorModelProvider) :
            base("FlexTableEditGroupFormModel", aapplicationModel)
        {
            // The provider is stored untyped and passed on only when the edit group control model
            // is first built.
            m_tableEditorModelProvider = tableEditorModelProvider;
        }

        /// <summary>
        /// Initializes the form model for choosers that also know the selected elements.
        /// </summary>
        public FlexTableEditGroupFormModel(IDomainApplicationModel aapplicationModel, object tableEditorModelProvider, Syrofen.Framework.Support.ISelectedElementsProvider selectionProvider) :
            this(aapplicationModel, tableEditorModelProvider)
        {
            m_selectionProvider = selectionProvider;
        }

        /// <summary>
        /// The selected elements the chooser was opened for (null when none was given).
        /// </summary>
        public Syrofen.Framework.Support.ISelectedElementsProvider SelectionProvider
        {
            get { return m_selectionProvider; }
        }

        private Syrofen.Framework.Support.ISelectedElementsProvider m_selectionProvider;
        #endregion
        #region IDisposable

        public override void Dispose()
        {
            // The control model is disposed here but the field is not cleared, so a later read
            // returns the disposed instance.
            if (m_controlModelFlexTableEditGroup != null)
            {
                m_controlModelFlexTableEditGroup.Dispose();
            }
            base.Dispose();
        }
        #endregion
        #region properties

        /// <summary>
        /// Returns the control model instance of FlexTableEditGroupUserControlModel.
        /// </summary>
        public FlexTableEditGroupUserControlModel FlexTableEditGroupControlModel
        {
            get
            {
                if (m_controlModelFlexTableEditGroup == null)
                {
                    // Built on first read from the provider given at construction.
                    m_controlModelFlexTableEditGroup = CreateUserControlModel();
                }
                return m_controlModelFlexTableEditGroup;
            }
        }

        /// <summary>
        /// Builds the edit group control model; derived choosers supply their own.
        /// </summary>
        protected virtual FlexTableEditGroupUserControlModel CreateUserControlModel()
        {
            return new FlexTableEditGroupUserControlModel("FlexTableEditGroupUserControlModel", DomainApplicationModel, TableEditorModelProvider);
        }

        /// <summary>
        /// Gets or sets the flex table definition which is being edited by this form.
        /// </summary>
        public FlexTableManagerElement SelectedFlexTable
        {
            get
            {
                return m_flexTableManagerElement;
            }
            set
            {
                // Nothing else is updated when this is set; the control model is not told about
                // the new table.
                m_flexTableManagerElement = value;
            }
        }

        /// <summary>
        /// Returns the table editor model provider
        /// </summary>
        private object TableEditorModelProvider
        {
            get { return m_tableEditorModelProvider; }
        }


        #endregion
    }
}
