/*
 * Backs the wizard page that maps customer fields for a meter-based load build method.
 * Construction wraps the method at the list view's current position in a
 * CustomerSchemaMappingModel, which holds the user's edits while the page is open. Validate checks
 * those edits. Commit copies them onto the method in the manager: the import flag, the customer ID
 * field and a rebuilt set of field mappings. Dispose releases the wrapped model, so Validate and
 * Commit must run before it.
 */
namespace Syrofen.LoadBuilder.Application
{
    #region Using Directives

    using System.Collections;

    using Syrofen.Framework.Adapting;
    using Syrofen.Framework.Application;
    using Syrofen.Framework.Manager;
    using Syrofen.LoadBuilder.Adapting;
    using Syrofen.LoadBuilder.Domain;
    using Syrofen.LoadBuilder.Support;
    using Syrofen.Support.Support;
    using Syrofen.Support.User;

    #endregion Using Directives

    public class CustomerSchemaMappingWizardPageControlModel : LoadBuilderPageControlModelBase
    {
        #region Member Variables

        CustomerSchemaMappingModel m_modelCustomerSchemaMappingModel;

        #endregion	Member Variables

        #region Constructor

        /// <summary>
        /// Looks up the method at the list view's position itself and passes it to the other
        /// constructor; the `as` cast yields null when that element is not a
        /// LoadBuildMeterMethodBase.
        /// </summary>
        public CustomerSchemaMappingWizardPageControlModel(IMessageHandler ahandler, IListViewEditorModel alistviewmodel, InputDataContext acontext, IDisconnectedElementManager amanager, NumericPresentationManager anpm)
            :this(ahandler, ((LoadBuilderManagerBase)amanager).ElementAt(alistviewmodel.Position) as LoadBuildMeterMethodBase, alistviewmodel, acontext, amanager, anpm)
        {
        }

        public CustomerSchemaMappingWizardPageControlModel(IMessageHandler ahandler, LoadBuildMeterMethodBase adata, IListViewEditorModel alistviewmodel, InputDataContext acontext, IDisconnectedElementManager amanager, NumericPresentationManager anpm)
            : base(ahandler, alistviewmodel, acontext, amanager, anpm)
        {
            m_modelCustomerSchemaMappingModel = new CustomerSchemaMappingModel(adata, this.LoadBuilderManager, NumericPresentationManager, this.Context);
        }

        #endregion	Constructor

        #region LoadBuilderPageControlModelBase Members

        public override string Title
        {
            get
            {
                return TextManager.Current[LoadBuilderFieldNames.CustomerMappingTitle];
            }
        }

        public override string Description
        {
            get
            {
                return TextManager.Current[LoadBuilderFieldNames.CustomerMappingDescription];
            }
        }

        #endregion LoadBuilderPageControlModelBase Member

        #region Properties

        public CustomerSchemaMappingModel CustomerSchemaMappingModel
        {
            get
            {
                return m_modelCustomerSchemaMappingModel;
            }
        }
        #endregion	Properties

        #region Public Interface

        public override void Dispose()
        {
            if(m_modelCustomerSchemaMappingModel != null)
            {
                m_modelCustomerSchemaMappingModel.Dispose();
            }

            m_modelCustomerSchemaMappingModel = null;

            base.Dispose();
        }

        /// <summary>
        /// Two cases: without customer import, the page passes only when the method at the current
        /// position already names a usage field; with import on, a customer ID field must be
        /// chosen.
        /// </summary>
        public override bool Validate()
        {
            if(!this.CustomerSchemaMappingModel.ImportCustomers)
            {
                LoadBuildMeterMethodBase lbm = this.LoadBuilderManager.ElementAt(this.LoadBuilderListViewEditorModel.Position) as LoadBuildMeterMethodBase;
                if(string.IsNullOrEmpty(lbm.UsageField))
                {
                    this.ValidationMessage = TextManager.Current["CISFieldMapping_MustImportCustomers"];
                    return false;
                }
                else
                {
                    return true;
                }
            }

            if(string.IsNullOrEmpty(this.CustomerSchemaMappingModel.CustomerIDField))
            {
                return false;
            }

            return true;
        }

        public override void Commit()
        {
            // The direct cast throws InvalidCastException if the element at this position is not a
            // meter method, unlike the `as` lookup in Validate.
            LoadBuildMeterMethodBase lbm = (LoadBuildMeterMethodBase)LoadBuilderManager.ElementAt(LoadBuilderListViewEditorModel.Position);

            //Configure lbm
            lbm.ImportMetersAsCustomers = CustomerSchemaMappingModel.ImportCustomers;
            lbm.CustomerIDField = CustomerSchemaMappingModel.CustomerIDField;

            //Delete old customer field mappings
            IList list = lbm.CustomerFieldMappingManager.Elements();
            // Counts down from the last index, so with three mappings it calls Delete(2),
            // Delete(1), Delete(0). Each index still refers to an entry when its turn comes, even
            // if removal shifts later entries.
            for(int i = list.Count - 1; i >= 0; i--)
            {
                lbm.CustomerFieldMappingManager.Delete(i);
            }

            FieldCollection availableCustomerFields = CustomerSchemaMappingModel.GetCustomerFields();
            //Cannot just grab customer field from mapping because we need a non-empty copy.
            foreach(CustomerFieldMapping mapping in this.CustomerSchemaMappingModel.CustomerFieldMappingManagerModel.Elements())
            {
                // Mappings without a resolved field are filled in here, and the fill-in is written
                // back onto the editor model's own mapping objects.
                if(mapping.CustomerField == null)
                {
                    // An ID of 0 means no field was chosen, so the shared NullCustomerField stands
                    // in.
                    if(mapping.CustomerFieldId == 0)
                    {
                        mapping.CustomerField = CustomerFieldMapping.NullCustomerField;
                    }
                    else
                    {
                        // Matches by Id against the fields the model reports as available; if no
                        // ID matches, CustomerField stays null and is added that way.
                        foreach(IField field in availableCustomerFields)
                        {
                            if(mapping.CustomerFieldId == field.Id)
                            {
                                mapping.CustomerField = field; break;
                            }
                        }
                    }
                }
                // Every mapping in the editor model is re-added, including ones pointing at
                // NullCustomerField, together with its external field name and unit index.
                lbm.CustomerFieldMappingManager.Add(mapping.ExternalFieldName, mapping.CustomerField, mapping.FieldUnitIndex);
            }
        }
        #endregion Public Interface
    }
}
