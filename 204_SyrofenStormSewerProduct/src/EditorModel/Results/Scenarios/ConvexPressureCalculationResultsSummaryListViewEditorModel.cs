using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Water.Forms.EditorModel.Scenarios;


namespace Syrofen.StormSewerProduct.EditorModel.Results.Scenarios
	{
	/// <summary>
	/// Summary list view of pressure calculation results for one scenario and subnetwork, reading
	/// the GVFPressureEngine results.
	/// </summary>
	public class ConvexPressureCalculationResultsSummaryListViewEditorModel : PressureCalculationResultsSummaryListViewEditorModel
        {
        /// <summary>
        /// Initializes a new instance of the <see cref="ConvexPressureCalculationResultsSummaryListViewEditorModel"/> class.
        /// </summary>
        /// <param name="scenarioId">The scenario id.</param>
        /// <param name="domainapplicationModel">The application.</param>
        /// <param name="listManager">The list manager.</param>
        /// <param name="stringName">Name of the string.</param>
        /// <param name="anpm">The ANPM.</param>
        /// <param name="scenarioManager">The scenario manager.</param>
        /// <param name="subnetworkID">The subnetwork id.</param>
        public ConvexPressureCalculationResultsSummaryListViewEditorModel(int scenarioId, 
                                                                            IDomainApplicationModel domainapplicationModel, 
                                                                            TimeStepElementListManager listManager, 
                                                                            string stringName, 
                                                                            NumericPresentationManager anpm, 
                                                                            IScenarioManager scenarioManager,
                                                                            int subnetworkID)
            : base(scenarioId, domainapplicationModel, listManager, stringName, anpm, scenarioManager, subnetworkID)
            {
            }

        /// <summary>
        /// This engine name selects which numerical engine's results the base list reads, and it
        /// must match the engine name the tables use.
        /// </summary>
        protected override string NumericalEngineTypeName => "GVFPressureEngine";
        }
	}
