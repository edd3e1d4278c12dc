/*
 * Backs the wizard page that edits a customer billing meter aggregation step. A
 * CustomerBillingMeterAggregationModel holds the values being edited. Validate first brings the
 * service area file proxy up to date, then checks the layer and ID field choices in a fixed order,
 * returning false at the first failure with ValidationMessage set. Commit copies the values onto
 * the step stored in the load builder manager at the list view's current position. Run skips the
 * base run whenever the context has a customer type, and Dispose releases the wrapped model before
 * the base.
 */
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.LoadBuilder.Adapting;
using Syrofen.LoadBuilder.Domain;
using Syrofen.LoadBuilder.Support;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.LoadBuilder.Application
{
    public class CustomerBillingMeterAggregationWizardPageControlModel : LoadBuilderPageControlModelBase
    {
        #region Fields (1) 

        /// <summary>
        /// Edit model owned by this page: created in each constructor, disposed and cleared in
        /// Dispose.
        /// </summary>
        CustomerBillingMeterAggregationModel m_customerBillingMeterAggregation;

        #endregion Fields 

        #region Constructors (2) 

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomerBillingMeterAggregationWizardPageControlModel"/> class.
        /// </summary>
        /// <param name="ahandler">The user interface handler.</param>
        /// <param name="alistviewmodel">The alistviewmodel.</param>
        /// <param name="acontext">The context.</param>
        /// <param name="amanager">The manager.</param>
        /// <param name="anpm">The numeric presentation manager.</param>
        public CustomerBillingMeterAggregationWizardPageControlModel(IMessageHandler ahandler, IListViewEditorModel alistviewmodel, InputDataContext acontext, IDisconnectedElementManager amanager, NumericPresentationManager anpm)
            : base(ahandler, alistviewmodel, acontext, amanager, anpm)
        {
            // Built from the base-class properties rather than the raw parameters; these can be
            // used here because the base constructor has already run. This form has no existing
            // step to load.
            m_customerBillingMeterAggregation = new CustomerBillingMeterAggregationModel(LoadBuilderManager, NumericPresentationManager, Context);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomerBillingMeterAggregationWizardPageControlModel"/> class.
        /// </summary>
        /// <param name="ahandler">The user interface handler.</param>
        /// <param name="adata">The aggregation to edit.</param>
        /// <param name="alistviewmodel">The alistviewmodel.</param>
        /// <param name="acontext">The context.</param>
        /// <param name="amanager">The manager.</param>
        /// <param name="anpm">The numeric presentation manager.</param>
        public CustomerBillingMeterAggregationWizardPageControlModel(IMessageHandler ahandler, CustomerBillingMeterAggregation adata, IListViewEditorModel alistviewmodel, InputDataContext acontext, IDisconnectedElementManager amanager, NumericPresentationManager anpm)
            : base(ahandler, alistviewmodel, acontext, amanager, anpm)
        {
            // Same as the other constructor, except that the model is given the existing
            // aggregation to edit.
            m_customerBillingMeterAggregation = new CustomerBillingMeterAggregationModel(adata, LoadBuilderManager, NumericPresentationManager, Context);
        }

        #endregion Constructors 

        #region Properties (4) 

        public CustomerBillingMeterAggregationModel BillingMeterAggregationModel
        {
            get { return m_customerBillingMeterAggregation; }
        }

        public override string Title
        {
            get { return TextManager.Current[LoadBuilderFieldNames.CustomerBillingMeterAggregationTitle]; }
        }

        /// <summary>
        /// Gets the description.
        /// </summary>
        /// <value>The description.</value>
        public override string Description
        {
            get { return TextManager.Current["GenericFormInstructions"]; }
        }

        private LoadBuilderManagerListViewModel LoadBuilderManagerListViewModel
        {
            // Casts the base list view model; this throws InvalidCastException if the page was
            // given a different IListViewEditorModel.
            get { return (LoadBuilderManagerListViewModel)LoadBuilderListViewEditorModel; }
        }

        #endregion Properties 

        #region Methods (3) 

        // Public Methods (3) 

        /// <summary>
        /// Commits this instance.
        /// </summary>
        public override void Commit()
        {
            // The step is fetched by the list view's current position, so Position must point at a
            // CustomerBillingMeterAggregation when Commit runs, or the cast throws.
            CustomerBillingMeterAggregation NearestNodeAggregation = (CustomerBillingMeterAggregation)LoadBuilderManager.ElementAt(LoadBuilderListViewEditorModel.Position);
            NearestNodeAggregation.Label = BillingMeterAggregationModel.Label;
            // The model exposes the layer and field choices as objects; these casts fail if
            // anything other than a string or null is held.
            NearestNodeAggregation.ServiceAreaLayerField = (string)BillingMeterAggregationModel.ServiceAreaLayerField;
            NearestNodeAggregation.ServiceAreaNodeIDField = (string)BillingMeterAggregationModel.ServiceAreaNodeIDField;
            NearestNodeAggregation.CustomerNodeLayerField = (string)BillingMeterAggregationModel.CustomerNodeLayerField;
            NearestNodeAggregation.CustomerNodeIDField = (string)BillingMeterAggregationModel.CustomerNodeIDField;
            NearestNodeAggregation.ProcessUnassignedCustomerOnly = BillingMeterAggregationModel.ProcessUnassignedCustomerOnly;
            // The serialized string is taken from the proxy; a null proxy, which Validate allows,
            // leaves it null.
            NearestNodeAggregation.ServiceAreaPWPersistenceString = BillingMeterAggregationModel.ServiceAreaFileProxy == null ? null : BillingMeterAggregationModel.ServiceAreaFileProxy.Serialize();
            // The live proxy is stored next to the serialized string taken from it just above.
            NearestNodeAggregation.ServiceAreaFileProxy = BillingMeterAggregationModel.ServiceAreaFileProxy;
        }

        /// <summary>
        /// Runs the specified aindicator.
        /// </summary>
        /// <param name="aindicator">The aindicator.</param>
        public override bool Run(IProgressIndicator aindicator)
        {
            // With a customer type in the context, the page reports success without calling the
            // base run. Only when CustomerType is null does base.Run decide the result.
            bool customerAggregation = Context.CustomerType != null;
            return (customerAggregation || base.Run(aindicator));
        }

        /// <summary>
        /// Validates this instance.
        /// </summary>
        public override bool Validate()
        {
            // Cleared first so that a message left by an earlier failed attempt is gone once the
            // checks pass; the proxy check below can also return false with the message still
            // empty.
            ValidationMessage = string.Empty;
            //Ensure hte latest version of the PW file proxy found in PW.
            if (
                BillingMeterAggregationModel.ServiceAreaFileProxy != null &&
                !BillingMeterAggregationModel.ServiceAreaFileProxy.EnsureFileIsUpToDate()
            )
                return false;
            //Validate the messages
            if (BillingMeterAggregationModel.ServiceAreaLayerField == string.Empty ||
                !Calculations.LoadBuilderLibrary.LayerExists(BillingMeterAggregationModel.ServiceAreaLayerField))
            {
                // Reached when the layer name is empty or LayerExists does not find it. The
                // message is looked up together with the localized caption of the field.
                ValidationMessage = TextManager.Current["ServiceAreaLayerField_NotProvided", TextManager.Current["ServiceAreaLayerField"]];
                return false;
            }
            else if (
                BillingMeterAggregationModel.ServiceAreaNodeIDField == null ||
                (BillingMeterAggregationModel.ServiceAreaNodeIDField != null && 
                 (BillingMeterAggregationModel.ServiceAreaNodeIDField == string.Empty ||
                 BillingMeterAggregationModel.ServiceAreaNodeIDField.ToLowerInvariant() == TextManager.Current["None"].ToLowerInvariant())))
            {
                // Reached when the node ID field is null, empty, or equal to the localized None
                // text ignoring case. For example, if that text is None, a chosen value of NONE
                // lowers to none on both sides and is rejected.
                ValidationMessage = TextManager.Current["ServiceAreaNodeIDField_NotProvided", TextManager.Current["ServiceAreaNodeIDField"]];
                return false;
            }
            else if (BillingMeterAggregationModel.CustomerNodeLayerField == string.Empty ||
                     !Calculations.LoadBuilderLibrary.LayerExists(BillingMeterAggregationModel.CustomerNodeLayerField))
            {
                // Same empty or missing layer test as the service area layer, applied to the
                // customer node layer.
                ValidationMessage = TextManager.Current["CustomerNodeLayerField_NotProvided", TextManager.Current["CustomerNodeLayer"]];
                return false;
            }
            else if (
                BillingMeterAggregationModel.CustomerNodeIDField == null ||
                (BillingMeterAggregationModel.CustomerNodeIDField != null && 
                 (BillingMeterAggregationModel.CustomerNodeIDField == string.Empty ||
                 BillingMeterAggregationModel.CustomerNodeIDField.ToLowerInvariant() == TextManager.Current["None"].ToLowerInvariant())))
            {
                // Same null, empty or None test as the service area node ID field.
                ValidationMessage = TextManager.Current["CustomerNodeIDField_NotProvided", TextManager.Current["CustomerNodeField"]];
                return false;
            }
            // Everything passed
            return true;
        }

        #endregion Methods 

        #region Other Members (1) 

        /// <summary>
        /// Disposes this instance.
        /// </summary>
        public override void Dispose()
        {
            // Releases the edit model, then nulls the field so a second Dispose skips it; the base
            // is disposed last.
            if (m_customerBillingMeterAggregation != null)
                m_customerBillingMeterAggregation.Dispose();
            m_customerBillingMeterAggregation = null;
            base.Dispose();
        }

        #endregion Other Members 
    }
}
