/*
 * Backs the wizard page that edits a customer nearest pipe step. A CustomerNearestPipeModel holds
 * the values being edited. Validate checks three layer and ID field pairs in order: pipes, nodes,
 * then customer nodes. It returns false at the first failure with ValidationMessage set. Commit
 * copies the values, including the pipe assignment strategy and the taps and laterals flag, onto
 * the step stored in the load builder manager at the list view's current position. Run returns
 * true without the base run when the context has a customer type, and Dispose releases the wrapped
 * model before the base.
 */
using System;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.LoadBuilder.Adapting;
using Syrofen.LoadBuilder.Calculations;
using Syrofen.LoadBuilder.Domain;
using Syrofen.LoadBuilder.Support;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.LoadBuilder.Application
{
    public class CustomerNearestPipeWizardPageControlModel : LoadBuilderPageControlModelBase
    {
        #region Fields (1) 

        /// <summary>
        /// Edit model owned by this page: created by either constructor, disposed and nulled in
        /// Dispose.
        /// </summary>
        CustomerNearestPipeModel m_customerNearestPipeModel;

        #endregion Fields 

        #region Constructors (2) 

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomerNearestPipeWizardPageControlModel"/> class.
        /// </summary>
        /// <param name="ahandler">The user interface handler.</param>
        /// <param name="alistviewmodel">The alistviewmodel.</param>
        /// <param name="acontext">The context.</param>
        /// <param name="amanager">The manager.</param>
        /// <param name="anpm">The numeric presentation manager.</param>
        public CustomerNearestPipeWizardPageControlModel(IMessageHandler ahandler, IListViewEditorModel alistviewmodel, InputDataContext acontext, IDisconnectedElementManager amanager, NumericPresentationManager anpm)
            : base(ahandler, alistviewmodel, acontext, amanager, anpm)
        {
            // Relies on the base-class properties, which the base constructor has already set by
            // this point. This form has no existing step to load.
            m_customerNearestPipeModel = new CustomerNearestPipeModel(LoadBuilderManager, NumericPresentationManager, Context);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomerNearestPipeWizardPageControlModel"/> class.
        /// </summary>
        /// <param name="ahandler">The user interface handler.</param>
        /// <param name="adata">The nearest pipe assignment to edit.</param>
        /// <param name="alistviewmodel">The alistviewmodel.</param>
        /// <param name="acontext">The context.</param>
        /// <param name="amanager">The manager.</param>
        /// <param name="anpm">The numeric presentation manager.</param>
        public CustomerNearestPipeWizardPageControlModel(IMessageHandler ahandler, CustomerNearestPipe adata, IListViewEditorModel alistviewmodel, InputDataContext acontext, IDisconnectedElementManager amanager, NumericPresentationManager anpm)
            : base(ahandler, alistviewmodel, acontext, amanager, anpm)
        {
            // Same as above, except that the model is given the existing nearest pipe step to
            // edit.
            m_customerNearestPipeModel = new CustomerNearestPipeModel(adata, LoadBuilderManager, NumericPresentationManager, Context);
        }

        #endregion Constructors 

        #region Properties (4) 

        public CustomerNearestPipeModel CustomerNearestPipeModel
        {
            get { return m_customerNearestPipeModel; }
        }

        public override string Title
        {
            get { return TextManager.Current[LoadBuilderFieldNames.CustomerNearestPipeTitle]; }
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
            // The cast throws InvalidCastException if the list view model passed to the base is of
            // a different type.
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
            // Overwrites whichever stored step sits at the list view's current position, which
            // must be a CustomerNearestPipe or the cast throws.
            CustomerNearestPipe nearestPipeAggregation = (CustomerNearestPipe)LoadBuilderManager.ElementAt(LoadBuilderListViewEditorModel.Position);
            nearestPipeAggregation.Label = CustomerNearestPipeModel.Label;
            nearestPipeAggregation.Label = CustomerNearestPipeModel.Label;
            nearestPipeAggregation.PipesLayerField = CustomerNearestPipeModel.PipesLayerField;
            nearestPipeAggregation.PipesIDField = CustomerNearestPipeModel.PipesIDField;
            // The model holds the strategy as another type; the explicit cast converts it to
            // DemandAssignmentStrategy for the step.
            nearestPipeAggregation.PipeAssignmentStrategy = (DemandAssignmentStrategy)CustomerNearestPipeModel.PipeAssignmentStrategy;
            nearestPipeAggregation.NodesLayerField = CustomerNearestPipeModel.NodesLayerField;
            nearestPipeAggregation.NodesIDField = CustomerNearestPipeModel.NodesIDField;
            // The customer node layer and ID choices are held as objects in the model; these casts
            // fail if a non-string value is present.
            nearestPipeAggregation.CustomerNodeLayerField = (string)CustomerNearestPipeModel.CustomerNodeLayerField;
            nearestPipeAggregation.CustomerNodeIDField = (string)CustomerNearestPipeModel.CustomerNodeIDField;
            nearestPipeAggregation.ProcessUnassignedCustomerOnly = CustomerNearestPipeModel.ProcessUnassignedCustomerOnly;
            nearestPipeAggregation.ShouldCreateTapsAndLaterals = CustomerNearestPipeModel.ShouldCreateTapsAndLaterals;
        }

        /// <summary>
        /// Runs the specified aindicator.
        /// </summary>
        /// <param name="aindicator">The aindicator.</param>
        public override bool Run(IProgressIndicator aindicator)
        {
            // A context with a customer type makes Run return true without calling base.Run. With
            // no customer type, the base result is returned.
            bool customerAggregation = Context.CustomerType != null;
            return (customerAggregation || base.Run(aindicator));
        }

        /// <summary>
        /// Validates this instance.
        /// </summary>
        public override bool Validate()
        {
            // Reset first so a passing Validate clears any message left by an earlier failed
            // attempt.
            ValidationMessage = String.Empty;
            //Validate the messages
            if (CustomerNearestPipeModel.PipesLayerField == String.Empty ||
                !Calculations.LoadBuilderLibrary.LayerExists(CustomerNearestPipeModel.PipesLayerField))
            {
                // Reached when the pipes layer name is empty or LayerExists does not find it.
                // Unlike the similar pages, the message key is looked up without a field caption.
                ValidationMessage = TextManager.Current["PipesLayerField_NotProvided"];
                return false;
            }
            else if (
                CustomerNearestPipeModel.PipesIDField == null ||
                (CustomerNearestPipeModel.PipesIDField != null && 
                 (CustomerNearestPipeModel.PipesIDField == String.Empty || 
                 CustomerNearestPipeModel.PipesIDField.ToLowerInvariant() == TextManager.Current["None"].ToLowerInvariant())))
            {
                // Reached when the pipes ID field is null, empty, or equal to the localized None
                // text ignoring case. For example, if that text is None, a chosen value of NONE
                // lowers to none and is rejected.
                ValidationMessage = TextManager.Current["PipesIDField_NotProvided"];
                return false;
            }
            else if (CustomerNearestPipeModel.NodesLayerField == String.Empty ||
                     !Calculations.LoadBuilderLibrary.LayerExists(CustomerNearestPipeModel.NodesLayerField))
            {
                // The nodes layer gets the same empty or missing test as the pipes layer.
                ValidationMessage = TextManager.Current["NodesLayerField_NotProvided"];
                return false;
            }
            else if (
                CustomerNearestPipeModel.NodesIDField == null ||
                (CustomerNearestPipeModel.NodesIDField != null &&
                 (CustomerNearestPipeModel.NodesIDField == String.Empty ||
                 CustomerNearestPipeModel.NodesIDField.ToLowerInvariant() == TextManager.Current["None"].ToLowerInvariant())))
            {
                // The nodes ID field gets the same null, empty or None test as the pipes ID field.
                ValidationMessage = TextManager.Current["NodesIDField_NotProvided"];
                return false;
            }
            else if (CustomerNearestPipeModel.CustomerNodeLayerField == String.Empty ||
                     !Calculations.LoadBuilderLibrary.LayerExists(CustomerNearestPipeModel.CustomerNodeLayerField))
            {
                // The customer node layer gets the same empty or missing layer test.
                ValidationMessage = TextManager.Current["CustomerNodeLayerField_NotProvided"];
                return false;
            }
            else if (
                CustomerNearestPipeModel.CustomerNodeIDField == null ||
                (CustomerNearestPipeModel.CustomerNodeIDField != null &&
                 (CustomerNearestPipeModel.CustomerNodeIDField == String.Empty ||
                 CustomerNearestPipeModel.CustomerNodeIDField.ToLowerInvariant() == TextManager.Current["None"].ToLowerInvariant())))
            {
                // The last check is the same null, empty or None test, applied to the customer
                // node ID field; passing it means every field was accepted.
                ValidationMessage = TextManager.Current["CustomerNodeIDField_NotProvided"];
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
            // Disposes the edit model, then nulls the field so a second Dispose skips it; the base
            // is disposed last.
            if (m_customerNearestPipeModel != null)
                m_customerNearestPipeModel.Dispose();
            m_customerNearestPipeModel = null;
            base.Dispose();
        }

        #endregion Other Members 
    }
}
