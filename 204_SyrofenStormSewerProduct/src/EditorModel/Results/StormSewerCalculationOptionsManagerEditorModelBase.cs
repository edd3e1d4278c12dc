/*
 * Abstract base for storm-sewer calculation-options editor models. It keeps the calculation
 * options manager passed to its constructor and offers helpers that reset two tabular options of a
 * calculation-options element to fixed default tables. Each helper reads the collection field's
 * list manager for the element and fetches its column fields. It then clears all rows, adds the
 * new rows one by one and writes the list manager back to the element through the field's
 * SetValue. Any rows the element held in these tables are discarded.
 */
using System.ComponentModel;

using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.StormSewerProduct.Support.Results;
using Syrofen.Support.Support;

namespace Syrofen.StormSewerProduct.EditorModel.Results
{
    public abstract class StormSewerCalculationOptionsManagerEditorModelBase : CalculationOptionsManagerEditorModel
    {
        /// <summary>
        /// Held here rather than passed to the base constructor, which does not receive the
        /// manager. Subclasses reach it through CalculationOptionsManager.
        /// </summary>
        private ICalculationOptionsManager m_calcOptionsManager;
        #region Construction
        [TypeConverter(typeof(ElementEditorModelTypeConverter))]
        public StormSewerCalculationOptionsManagerEditorModelBase(
            string numericalEngineTypeName,
            int engineTypeID,
            ICalculationOptionsManager manager,
            NumericPresentationManager anpm,
            DomainElementEventChannel achannel,
            UndoManager aundomanager,
            IApplicationModel applicationmodel)
            : base(numericalEngineTypeName, engineTypeID, anpm, achannel, aundomanager, (IDomainProject)((IDomainApplicationModel)applicationmodel).ProjectManager.CurrentProject)
        {
            m_calcOptionsManager = manager;
        }
        #endregion //Construction

        /// <summary>
        /// Replaces the bend angle / bend loss coefficient curve with seven rows. Angles run from 0
        /// to 90 in steps of 15, and coefficients rise from 0 to 0.7; for example, the row for 30
        /// holds 0.35.
        /// </summary>
        protected void InitializeBendAngleCollection(int calcOptionsElementId)
        {
            IField field = m_calcOptionsManager.CalculationOptionsField("BendAngleBendLossCurve");

            ICollectionFieldListManager fieldMgr = (ICollectionFieldListManager)field.GetValue(calcOptionsElementId);
            // The column handles come from the list manager itself. Each SetValue below writes to
            // the row index returned by the preceding Add.
            IEditField bendAngleField = (IEditField)fieldMgr.Field("BendAngleBendLossCurve_BendAngle");
            IEditField bendLossField = (IEditField)fieldMgr.Field("BendAngleBendLossCurve_BendLossCoefficient");

            // Clearing first gives the same result whatever the element held before; calling the
            // helper twice still leaves exactly seven rows.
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

            ((IEditField)field).SetValue(calcOptionsElementId, fieldMgr);
        }

        /// <summary>
        /// Replaces the UK grating parameter table with five rows, pairing grating types 0 through
        /// 4 with parameters 30, 45, 60, 80 and 110. The field is looked up through the
        /// CalculationOptionsManager property, which returns the same manager the bend-angle helper
        /// uses.
        /// </summary>
        protected void InitializeGratingParametersUKCollection(int calcOptionsElementId)
        {
            IField field = CalculationOptionsManager.CalculationOptionsField("GratingParametersUK");

            ICollectionFieldListManager fieldMgr = (ICollectionFieldListManager)field.GetValue(calcOptionsElementId);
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

            ((IEditField)field).SetValue(calcOptionsElementId, fieldMgr);
        }

        /// <summary>
        /// Returns the manager given to the constructor.
        /// </summary>
        protected ICalculationOptionsManager CalculationOptionsManager
        {
            get
            { return (m_calcOptionsManager); }
        }
    }
}
