/*
 * Lists the fields a CustomerExtDElementManager supports as this editor model's field definitions.
 * The constructor stores the manager, then builds the definitions from it, one per supported
 * field.
 */
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;

using Syrofen.Domain.ModelingObjects;

namespace Syrofen.ModelBuilder
{
    public class CustomerExtDEditorModel : ListManagerEditorModelBase
    {
        private IDomainApplicationModel m_domainApplicationModel;
        CustomerExtDElementManager m_manager;

        public CustomerExtDEditorModel(IElementListManager listManager, string name, IDomainApplicationModel domainApplicationModel)
            : base(listManager, name, domainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager)
        {

            m_domainApplicationModel = domainApplicationModel;
            // The cast throws InvalidCastException if the list manager passed in is not a
            // CustomerExtDElementManager.
            m_manager = (CustomerExtDElementManager)listManager;
            // This call must come after m_manager is assigned, because InitializeFieldDefinitions
            // reads the supported fields from it.
            InitializeFieldDefinitions(); //sets FieldDefinitions

        }

        protected override void InitializeFieldDefinitions()
        {
            // Clearing first means a repeated call rebuilds the list instead of adding the fields
            // a second time.
            FieldDefinitions.Clear();

            FieldCollection customerExtDFields = m_manager.SupportedFields();
            for (int i = 0; i < customerExtDFields.Count; i++)
            {
                // Every supported field must be a CustomerExtDListManagerField, or this cast
                // throws.
                CustomerExtDListManagerField lmField = (CustomerExtDListManagerField)customerExtDFields[i];
                FieldDefinitions.Add(new FieldDefinition(this, lmField, lmField.Name));
            }
        }

        #region Public Members
        public CustomerExtDElementManager CustomerElementManager
        {
            get { return m_manager; }
            // Replacing the manager does not rebuild FieldDefinitions, which still describe the
            // previous manager until InitializeFieldDefinitions runs again.
            set { m_manager = value; }
        }

        public override int ElementTypeID
        {
            get { return 0; }
        }
        #endregion

    }
}
