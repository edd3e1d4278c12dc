/*
 * Upgrades pattern data to the IdahoPattern element type. RunPreUpdate builds a PatternMap and
 * runs its pre-update, then renames the pattern element type, gives it the IdahoPattern ID, and
 * renames its starting multiplier field and curve multiplier field. RunPostUpdate runs the map's
 * post-update and then reads the analysis start time of the active scenario's engine options. It
 * writes that time into every pattern's start time field and multiplies each curve's
 * time-from-start values by 3600. RunPreUpdate must run first because it creates the map that
 * RunPostUpdate uses.
 */
using System;

using Syrofen.Support.User;
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters;
using Syrofen.Support.Support;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Domain.ModelingObjects;

namespace Syrofen.Ixsalio.ModelingObjects.Dynamic.SchemaUpdaters
{
    public class PatternSchemaUpdater : SchemaUpdaterBase
    {
        public PatternSchemaUpdater(IDomainDataSetType dataSetType, IProgressIndicator progressIndicator)
            : base(new SchemaVersion(2, 4, 0, 4), dataSetType, progressIndicator) { }

        /// <summary>
        /// Filled by InitializeActiveStartTime and then written to every pattern by
        /// FixPatternTimes, so those two steps must run in that order.
        /// </summary>
        private DateTime _ActiveDateTime;
        private PatternMap _PatternMap;

        public override void RunPreUpdate(IDomainDataSet dataSet)
        {
            _PatternMap = new PatternMap();
            // The map's pre-update runs before the element type gets its new name and ID.
            _PatternMap.RunPreUpdate(dataSet);

            ISupportElementType patternType = DataSetType.SupportElementType((int)SupportElementType.PatternElementManager);

            ((IElementTypeUpdatable)patternType).SetName("IdahoPattern");
            ((IElementTypeUpdatable)patternType).SetId((int)SupportElementType.IdahoPatternElementManager);

            ISupportElementFieldType patternTypeStartingMult = patternType.FieldType("Pattern_StartingMultiplier");
            ((IElementTypeUpdatable)patternTypeStartingMult).SetName("IdahoPattern_PatternStartingMultiplier");

            ISupportElementFieldType pcFieldType = patternType.FieldType("PatternCurve");
            IFieldType pcMultiplierFieldType = pcFieldType.CollectionFieldType("PatternCurve_PatternMultiplier");
            ((IElementTypeUpdatable)pcMultiplierFieldType).SetName("PatternCurve_Multiplier");
        }

        public override void RunPostUpdate(IDomainDataSet dataSet)
        {
            _PatternMap.RunPostUpdate(dataSet);
            InitializeActiveStartTime(dataSet);
            FixPatternTimes(dataSet);
        }

        /// <summary>
        /// Looks up the active scenario, takes the ID of its "IxsalioProductEngine" calculation
        /// options, and reads AnalysisStartTime from them.
        /// </summary>
        private void InitializeActiveStartTime(IDomainDataSet dataSet)
        {
            int activeScenario = dataSet.ScenarioManager.ActiveScenarioID;
            IScenario scenario = (IScenario)dataSet.ScenarioManager.Element(activeScenario);
            int id = scenario.CalculationOptionsID("IxsalioProductEngine");
            IField field = dataSet.ScenarioManager.CalculationOptionsManager("IxsalioProductEngine").CalculationOptionsField("AnalysisStartTime");
            _ActiveDateTime = (DateTime)field.GetValue(id);
        }

        private void FixPatternTimes(IDomainDataSet dataSet)
        {
            HmIDCollection elementIDs = dataSet.SupportElementManager((int)SupportElementType.IdahoPatternElementManager).ElementIDs();
            IEditField pcField = (IEditField)dataSet.FieldManager.SupportElementField("PatternCurve",
                (int)SupportElementType.IdahoPatternElementManager);
            IEditField patternStartTimeField = (IEditField)dataSet.FieldManager.SupportElementField("IdahoPattern_PatternStartTime",
                (int)SupportElementType.IdahoPatternElementManager);

            // Every pattern gets the same start time, taken from the active scenario only.
            foreach (int elementID in elementIDs)
            {
                patternStartTimeField.SetValue(elementID, _ActiveDateTime);

                ICollectionFieldListManager collectionManager = (ICollectionFieldListManager)pcField.GetValue(elementID);
                int colCount = collectionManager.Count;

                // Empty curves are skipped and not written back.
                if (colCount > 0)
                {
                    IEditField timeFromStartField = (IEditField)collectionManager.Field("PatternCurve_TimeFromStart");

                    for (int colIndex = 0; colIndex < colCount; colIndex++)
                    {
                        double val = (double)timeFromStartField.GetValue(colIndex);
                        // For example, a curve point stored as 2.5 becomes 9000.
                        val = val * 3600;

                        timeFromStartField.SetValue(colIndex, val);
                    }

                    // The changed values are stored by setting the edited collection back on the
                    // element.
                    pcField.SetValue(elementID, collectionManager);
                }
            }
        }
    }
}
