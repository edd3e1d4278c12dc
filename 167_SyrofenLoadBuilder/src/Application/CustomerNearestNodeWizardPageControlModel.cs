/*
 * Backs the wizard page that edits a customer nearest node step. A CustomerNearestNodeModel holds
 * the values being edited. Validate checks the node layer, node ID field, customer node layer and
 * customer node ID field in that order, stopping at the first failure with ValidationMessage set
 * to its text. Commit copies the values onto the step stored in the load builder manager at the
 * list view's current position. Run returns true without the base run when the context has a
 * customer type, and Dispose releases the wrapped model before the base.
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
    public class CustomerNearestNodeWizardPageControlModel : LoadBuilderPageControlModelBase
    {
        #region Fields (1) 

        /// <summary>
        /// Edit model owned by this page: created in each constructor, disposed and set to null in
        /// Dispose.
        /// </summary>
        CustomerNearestNodeModel m_customerNearestNodeModel;

        #endregion Fields 

        #region Constructors (2) 

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomerNearestNodeWizardPageControlModel"/> class.
        /// </summary>
        /// <param name="ahandler">The user interface handler.</param>
        /// <param name="alistviewmodel">The alistviewmodel.</param>
        /// <param name="acontext">The context.</param>
        /// <param name="amanager">The manager.</param>
        /// <param name="anpm">The numeric presentation manager.</param>
        public CustomerNearestNodeWizardPageControlModel(IMessageHandler ahandler, IListViewEditorModel alistviewmodel, InputDataContext acontext, IDisconnectedElementManager amanager, NumericPresentationManager anpm)
            : base(ahandler, alistviewmodel, acontext, amanager, anpm)
        {
            // Uses the base-class properties, which are already set because the base constructor
            // runs first. This form has no existing step to load.
            m_customerNearestNodeModel = new CustomerNearestNodeModel(LoadBuilderManager, NumericPresentationManager, Context);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomerNearestNodeWizardPageControlModel"/> class.
        /// </summary>
        /// <param name="ahandler">The user interface handler.</param>
        /// <param name="adata">The nearest node assignment to edit.</param>
        /// <param name="alistviewmodel">The alistviewmodel.</param>
        /// <param name="acontext">The context.</param>
        /// <param name="amanager">The manager.</param>
        /// <param name="anpm">The numeric presentation manager.</param>
        public CustomerNearestNodeWizardPageControlModel(IMessageHandler ahandler, CustomerNearestNode adata, IListViewEditorModel alistviewmodel, InputDataContext acontext, IDisconnectedElementManager amanager, NumericPresentationManager anpm)
            : base(ahandler, alistviewmodel, acontext, amanager, anpm)
        {
            // Same as above, except that the model starts from the existing nearest node step
            // being edited.
            m_customerNearestNodeModel = new CustomerNearestNodeModel(adata, LoadBuilderManager, NumericPresentationManager, Context);
        }

        #endregion Constructors 

        #region Properties (4) 

        public CustomerNearestNodeModel CustomerNearestNodeModel
        {
            get { return m_customerNearestNodeModel; }
        }

        public override string Title
        {
            get { return TextManager.Current[LoadBuilderFieldNames.CustomerNearestNodeTitle]; }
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
            // Casts the base list view model; an IListViewEditorModel of another type makes this
            // throw InvalidCastException.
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
            // Position selects which stored step is overwritten, so it must point at a
            // CustomerNearestNode when Commit runs, or the cast throws.
            CustomerNearestNode NearestNodeAggregation = (CustomerNearestNode)LoadBuilderManager.ElementAt(LoadBuilderListViewEditorModel.Position);
            NearestNodeAggregation.Label = CustomerNearestNodeModel.Label;
            NearestNodeAggregation.NodesLayerField = CustomerNearestNodeModel.NodesLayerField;
            NearestNodeAggregation.NodesIDField = CustomerNearestNodeModel.NodesIDField;
            NearestNodeAggregation.CustomerNodeLayerField = CustomerNearestNodeModel.CustomerNodeLayerField;
            NearestNodeAggregation.CustomerNodeIDField = CustomerNearestNodeModel.CustomerNodeIDField;
            NearestNodeAggregation.ProcessUnassignedCustomerOnly = CustomerNearestNodeModel.ProcessUnassignedCustomerOnly;
        }

        /// <summary>
        /// Runs the specified aindicator.
        /// </summary>
        /// <param name="aindicator">The aindicator.</param>
        public override bool Run(IProgressIndicator aindicator)
        {
            // A non-null customer type short-circuits to true, so base.Run is called only when the
            // context has no customer type.
            bool customerAggregation = Context.CustomerType != null;
            return (customerAggregation || base.Run(aindicator));
        }

        /// <summary>
        /// Validates this instance.
        /// </summary>
        public override bool Validate()
        {
            // Reset first so that a passing Validate leaves no message from an earlier failure.
            ValidationMessage = string.Empty;
            //Validate the messages
            if (CustomerNearestNodeModel.NodesLayerField == string.Empty ||
                !Calculations.LoadBuilderLibrary.LayerExists(CustomerNearestNodeModel.NodesLayerField))
            {
                // Reached when the node layer name is empty or LayerExists does not find it. The
                // localized caption of the field is looked up along with the message.
                ValidationMessage = TextManager.Current["NodesLayerField_NotProvided", TextManager.Current["NodeLayer"]];
                return false;
            }
            else if (
                CustomerNearestNodeModel.NodesIDField == null ||
                (CustomerNearestNodeModel.NodesIDField != null && 
                 (CustomerNearestNodeModel.NodesIDField == string.Empty ||
                 CustomerNearestNodeModel.NodesIDField.ToLowerInvariant() == TextManager.Current["None"].ToLowerInvariant())))
            {
                // Reached when the node ID field is null, empty, or matches the localized None
                // text after both sides are lowered with the invariant culture. If that text is
                // None, a value of none or NONE fails here.
                ValidationMessage = TextManager.Current["NodesIDField_NotProvided", TextManager.Current["NodeField"]];
                return false;
            }
            else if (CustomerNearestNodeModel.CustomerNodeLayerField == string.Empty ||
                     !Calculations.LoadBuilderLibrary.LayerExists(CustomerNearestNodeModel.CustomerNodeLayerField))
            {
                // The customer node layer gets the same empty or missing layer test as the node
                // layer above.
                ValidationMessage = TextManager.Current["CustomerNodeLayerField_NotProvided", TextManager.Current["CustomerNodeLayer"]];
                return false;
            }
            else if (
                CustomerNearestNodeModel.CustomerNodeIDField == null ||
                (CustomerNearestNodeModel.CustomerNodeIDField != null && 
                 (CustomerNearestNodeModel.CustomerNodeIDField == string.Empty ||
                 CustomerNearestNodeModel.CustomerNodeIDField.ToLowerInvariant() == TextManager.Current["None"].ToLowerInvariant())))
            {
                // The customer node ID field gets the same null, empty or None test as the node ID
                // field.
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
            // The edit model is disposed and cleared before the base, so a repeated Dispose does
            // not touch it again.
            if (m_customerNearestNodeModel != null)
                m_customerNearestNodeModel.Dispose();
            m_customerNearestNodeModel = null;
            base.Dispose();
        }

        #endregion Other Members 
    }
}
