/*
 * Root tree node model for storm-sewer calculation options that fills each newly created options
 * element with default tables. Before the base initialisation runs, it replaces the UK grating
 * parameter table (five rows) and the bend angle / bend loss curve (seven rows). After the base
 * initialisation, it appends one row to the reporting time steps collection. Each table helper
 * reads the collection field's list manager for the element and fetches the column fields. It then
 * clears, adds rows and writes the manager back with SetValue. The frequency factor helper fills a
 * four-row table in the same way.
 */
using System.Windows.Forms;

using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Support;
using Syrofen.Support;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;

using DomainFieldDef = Syrofen.Framework.Adapting.DomainFieldDefinition;

namespace Syrofen.StormSewerProduct.EditorModel.Scenarios.CalculationOptions
{
    public class StormSewerCalculationOptionsRootTreeNodeModel : CalculationOptionsRootTreeNodeModel
    {
        #region Construction

        public StormSewerCalculationOptionsRootTreeNodeModel(
            int identifier,
            string numericalEngineTypeName,
            ICalculationOptionsManager calculationOptionsManager,
            DomainElementEventChannel achannel,
            IDomainProject domainProject)
            : base(identifier, numericalEngineTypeName, calculationOptionsManager, achannel, domainProject)
        { }

        #endregion //Construcion

        /// <summary>
        /// The two tables are filled before base.InitializeNewElement. The reporting time step row
        /// is added afterwards, so it goes into whatever that base call leaves in the collection.
        /// </summary>
        protected override void InitializeNewElement(int id)
        {
            InitializeGratingParametersUKCollection(id);
            InitializeBendAngleBendLossCollection(id);
            base.InitializeNewElement(id);
            IEditField scenarioTimeSteps = CalculationOptionsManager.CalculationOptionsField("ReportingTimeSteps") as IEditField;
            ICollectionFieldListManager listMgr = scenarioTimeSteps.GetValue(id) as ICollectionFieldListManager;
            // Adds a single row with default values. The list is then written back with SetValue
            // so the element keeps the change.
            listMgr.Add();
            scenarioTimeSteps.SetValue(id, listMgr);
        }

        /// <summary>
        /// Five rows pairing grating types 0 to 4 with parameters 30, 45, 60, 80 and 110; any
        /// existing rows are cleared first.
        /// </summary>
        void InitializeGratingParametersUKCollection(int calcOptionsElementID)
        {
            IField field = CalculationOptionsManager.CalculationOptionsField("GratingParametersUK");

            ICollectionFieldListManager fieldMgr = (ICollectionFieldListManager)field.GetValue(calcOptionsElementID);
            IEditField gratingParameter = (IEditField)fieldMgr.Field("GratingParametersUK_GratingParameter");
            IEditField gratingType = (IEditField)fieldMgr.Field("GratingParametersUK_GratingType");

            fieldMgr.Clear();

            int row = fieldMgr.Add();
            gratingType.SetValue(row, 0);
            gratingParameter.SetValue(row, 30.0);

            row = fieldMgr.Add();
            gratingType.SetValue(row, 1);
            gratingParameter.SetValue(row, 45.0);

            row = fieldMgr.Add();
            gratingType.SetValue(row, 2);
            gratingParameter.SetValue(row, 60.0);

            row = fieldMgr.Add();
            gratingType.SetValue(row, 3);
            gratingParameter.SetValue(row, 80.0);

            row = fieldMgr.Add();
            gratingType.SetValue(row, 4);
            gratingParameter.SetValue(row, 110.0);

            ((IEditField)field).SetValue(calcOptionsElementID, fieldMgr);
        }

        /// <summary>
        /// Seven rows of bend angle and loss coefficient, from 0 with 0 up to 90 with 0.7 in steps
        /// of 15; for example, 45 pairs with 0.47.
        /// </summary>
        void InitializeBendAngleBendLossCollection(int calcOptionsElementID)
        {
            IField field = CalculationOptionsManager.CalculationOptionsField("BendAngleBendLossCurve");

            ICollectionFieldListManager fieldMgr = (ICollectionFieldListManager)field.GetValue(calcOptionsElementID);
            IEditField bendAngleField = (IEditField)fieldMgr.Field("BendAngleBendLossCurve_BendAngle");
            IEditField bendLossField = (IEditField)fieldMgr.Field("BendAngleBendLossCurve_BendLossCoefficient");

            fieldMgr.Clear();

            int row = fieldMgr.Add();
            bendAngleField.SetValue(row, 0.0);
            bendLossField.SetValue(row, 0.0);

            row = fieldMgr.Add();
            bendAngleField.SetValue(row, 15.0);
            bendLossField.SetValue(row, 0.19);

            row = fieldMgr.Add();
            bendAngleField.SetValue(row, 30.0);
            bendLossField.SetValue(row, 0.35);

            row = fieldMgr.Add();
            bendAngleField.SetValue(row, 45.0);
            bendLossField.SetValue(row, 0.47);

            row = fieldMgr.Add();
            bendAngleField.SetValue(row, 60.0);
            bendLossField.SetValue(row, 0.56);

            row = fieldMgr.Add();
            bendAngleField.SetValue(row, 75.0);
            bendLossField.SetValue(row, 0.64);

            row = fieldMgr.Add();
            bendAngleField.SetValue(row, 90.0);
            bendLossField.SetValue(row, 0.7);

            ((IEditField)field).SetValue(calcOptionsElementID, fieldMgr);
        }

        /// <summary>
        /// Replaces the frequency factor table with four rows: T values 10, 25, 50 and 100 with
        /// multipliers 1.0, 1.1, 1.2 and 1.25. The multiplier never decreases as T grows.
        /// </summary>
        void InitializeFrequencyFactorsCollection(int calcOptionsElementID)
        {
            IField field = CalculationOptionsManager.CalculationOptionsField("FrequencyFactorsCollection");

            ICollectionFieldListManager fieldMgr = (ICollectionFieldListManager)field.GetValue(calcOptionsElementID);
            IEditField frequencyField = (IEditField)fieldMgr.Field("FrequencyFactorsCollection_T");
            IEditField multiplierField = (IEditField)fieldMgr.Field("FrequencyFactorsCollection_Multiplier");

            fieldMgr.Clear();

            // Each Add returns the new row's index, which the two SetValue calls that follow write
            // into.
            int row = fieldMgr.Add();
            frequencyField.SetValue(row, 10.0);
            multiplierField.SetValue(row, 1.0);

            row = fieldMgr.Add();
            frequencyField.SetValue(row, 25.0);
            multiplierField.SetValue(row, 1.1);

            row = fieldMgr.Add();
            frequencyField.SetValue(row, 50.0);
            multiplierField.SetValue(row, 1.2);

            row = fieldMgr.Add();
            frequencyField.SetValue(row, 100.0);
            multiplierField.SetValue(row, 1.25);

            ((IEditField)field).SetValue(calcOptionsElementID, fieldMgr);
        }
    }
}
