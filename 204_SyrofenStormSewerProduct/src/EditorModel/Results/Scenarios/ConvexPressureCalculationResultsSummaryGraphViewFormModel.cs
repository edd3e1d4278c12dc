/*
 * Supplies the storm-sewer graph model for the pressure calculation results summary graph form.
 */
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Water.Forms.Application.Scenarios;
using Syrofen.Water.Forms.EditorModel.Scenarios;


namespace Syrofen.StormSewerProduct.EditorModel.Results.Scenarios
    {
    /// <summary>
    /// Keeps the base form's behavior and changes only which graph model it builds.
    /// </summary>
    public class ConvexPressureCalculationResultsSummaryGraphViewFormModel : PressureCalculationResultsSummaryGraphViewFormModel
        {
        /// <summary>
        /// The subnetwork id goes to the base, which exposes it as SubnetworkID for the graph
        /// model.
        /// </summary>
        public ConvexPressureCalculationResultsSummaryGraphViewFormModel(IDomainApplicationModel applicationModel, IFeatureTransactionManager featureTransactionManager, int subnetworkID)
            : base(applicationModel, featureTransactionManager, subnetworkID)
            {
            }

        protected override PressureCalculationResultsSummaryGraphModel NewPressureCalculationResultsSummaryGraphModel()
            {
            // Builds the model from the current project's domain data set and presentation
            // manager, so a project must be open when this is called. The base's
            // GetAvailableFields supplies the field list.
            return new ConvexPressureCalculationResultsSummaryGraphModel(DomainApplicationModel, 
                ((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject).DomainDataSet, 
                GraphElement, 
                DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager, 
                GetAvailableFields(), 
                SubnetworkID);
            }
        }
    }
