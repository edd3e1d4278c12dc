/*
 * Supplies the calculation-options comparison table for one numerical engine type, building a new
 * table editor model from the comparison's two scenarios on each request.
 */
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;

using Syrofen.ScenarioComparison.Domain;

using Syrofen.ScenarioComparison.EditorModel;
using Syrofen.Domain;

namespace Syrofen.ScenarioComparison.Application
{
    public class CalculationOptionsPropertyComparisonUserControlModel : PropertyComparisonUserControlModelBase
    {
        #region Fields

        private string engineTypeName;

        #endregion

        #region PropertyComparisonUserControlModelBase Members

        /// <summary>
        /// Each call looks up both scenarios afresh, and an element that is not an IScenario is
        /// passed on as null. The engine type name given at construction goes to the table as well.
        /// </summary>
        public override ITableEditorModel GetTableEditorModel()
        {
            IScenario scenario1 = DomainDataSet.ScenarioManager.Element(ScenarioComparison.ScenarioID1) as IScenario;
            IScenario scenario2 = DomainDataSet.ScenarioManager.Element(ScenarioComparison.ScenarioID2) as IScenario;
            return new CalculationOptionsPropertyComparisonTableEditorModel(scenario1, scenario2, this.EngineTypeName, ScenarioComparison, this.Project.NumericPresentationManager, ApplicationModel);
        }

        #endregion

        #region Constructors

        /// <summary>
        /// The engine type name stays fixed for the lifetime of this model, and the base class
        /// always receives the same fixed name.
        /// </summary>
        public CalculationOptionsPropertyComparisonUserControlModel(IApplicationModel applicationModel, IDomainProject project, string engineTypeName)
            : base("CalculationOptionsPropertyComparisonUserControlModel", applicationModel, project)
        {
            this.engineTypeName = engineTypeName;
        }


        #endregion

        #region Properties

        protected string EngineTypeName
        {
            get { return engineTypeName; }
        }


        #endregion


    }
}
