/*
 * Carries settings across a schema upgrade in two phases. RunPreUpdate captures state from the old
 * data set, and RunPostUpdate writes it into the upgraded one, so both must run in that order on
 * the same instance. PressureMethodUpdater stores each calculation option's old friction method
 * and writes a renumbered value into a new field. The catch basin and catchment updaters hand the
 * capture and restore work to map objects, and they also adjust related fields around those steps.
 */
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using System.Collections.Generic;

namespace Syrofen.Domain.ModelingObjects.Dynamic.Ixsalio.SchemaUpdaters.Shared
{
    #region ModelingObjectsUpdateHelpers

    public class PressureMethodUpdater : SchemaUpdaterBase
    {
        /// <summary>
        /// Maps each calculation-options element ID to its old friction method value. It stays null
        /// until RunPreUpdate fills it, and GetNewPressureValue reads it, so RunPreUpdate has to
        /// come first.
        /// </summary>
        private IDictionary<int, int> _OldPressureFrictionMethodMap = null;

        public PressureMethodUpdater(SchemaVersion minVersion, SchemaVersion maxVersion, IDomainDataSetType dataSetType,
            IProgressIndicator progressIndicator)
            : base(minVersion, maxVersion, dataSetType, progressIndicator)
        { }

        public override void RunPreUpdate(IDomainDataSet dataSet)
        {
            ICalculationOptionsManager calcOptionsMan = dataSet.ScenarioManager.CalculationOptionsManager("IxsalioProductEngine");
            IField frictionMethodField = calcOptionsMan.CalculationOptionsField("HmPressureFrictionMethod");
            HmIDCollection calcElementIDs = calcOptionsMan.ElementIDs();
            _OldPressureFrictionMethodMap = new Dictionary<int, int>();
            foreach (int calcID in calcElementIDs)
            {
                // The old value is read here, before the update, because the post step writes a
                // differently named field. Add throws if ElementIDs yields the same ID twice.
                _OldPressureFrictionMethodMap.Add(calcID, (int)frictionMethodField.GetValue(calcID));
            }
        }

        public override void RunPostUpdate(IDomainDataSet dataSet)
        {
            ICalculationOptionsManager calcOptionsMan = dataSet.ScenarioManager.CalculationOptionsManager("IxsalioProductEngine");
            IEditField pressureFrictionMethodField = (IEditField)calcOptionsMan.CalculationOptionsField("PressureFrictionMethod");
            IField activeSubEngineField = calcOptionsMan.CalculationOptionsField("HmiActiveSubNumericalEngine");
            int pressureEngineType = DataSetType.NumericalEngineType("GVFPressureEngine").Id;
            int sewerEngineType = DataSetType.NumericalEngineType("GVFEngine").Id;
            HmIDCollection calcElementIDs = calcOptionsMan.ElementIDs();
            foreach (int calcID in calcElementIDs)
            {
                int engineType = (int)activeSubEngineField.GetValue(calcID);
                // Only options whose active sub-engine is one of the two GVF engines get a new
                // value. All other options keep whatever the update left in the field.
                if (engineType == pressureEngineType || engineType == sewerEngineType)
                {
                    pressureFrictionMethodField.SetValue(calcID, GetNewPressureValue(calcID));
                }
            }
        }

        /// <summary>
        /// Turns the stored enum value into the new numbering, so SewerOpenChannel becomes 0,
        /// PressureHeadloss 1 and SewerHydGradientLine 2. An ID missing from the map, or a value
        /// outside these three, falls back to 1, the same as PressureHeadloss.
        /// </summary>
        private int GetNewPressureValue(int calcID)
        {
            if (_OldPressureFrictionMethodMap.ContainsKey(calcID))
            {

                switch ((HmPressureFrictionMethodEnum)_OldPressureFrictionMethodMap[calcID])
                {
                    case HmPressureFrictionMethodEnum.SewerOpenChannel:
                        return 0;
                    case HmPressureFrictionMethodEnum.PressureHeadloss:
                        return 1;
                    case HmPressureFrictionMethodEnum.SewerHydGradientLine:
                        return 2;
                    default:
                        return 1;
                }
            }
            return 1;
        }
    }

    public class SharedCatchBasinUpdater : SchemaUpdaterBase
    {
        SharedCatchBasinMap _CatchBasinMap;

        public SharedCatchBasinUpdater(SchemaVersion minVersion, SchemaVersion maxVersion, IDomainDataSetType dataSetType, IProgressIndicator progressIndicator)
            : base(minVersion, maxVersion, dataSetType, progressIndicator)
        {
        }

        public override void RunPreUpdate(IDomainDataSet dataSet)
        {
            // A new map is built on each pre-update, and RunPostUpdate uses that same instance. A
            // post-update without a prior pre-update on this object would find the map null.
            _CatchBasinMap = new SharedCatchBasinMap(this.DataSetType, this.ProgressIndicator);
            _CatchBasinMap.RunPreUpdate(dataSet);
        }

        public override void RunPostUpdate(IDomainDataSet dataSet)
        {
            // The inlet type field is looked up only after the update, with support element type
            // 103. It is handed to the map before the map's post step runs.
            IField inletFlowField = dataSet.FieldManager.SupportElementField("InletType", 103);
            _CatchBasinMap.SetInletTypeField(inletFlowField);
            _CatchBasinMap.RunPostUpdate(dataSet);
        }
    }

    public class SharedCatchmentUpdater : SchemaUpdaterBase
    {
        SharedCatchmentMap _CatchmentMap;

        public SharedCatchmentUpdater(SchemaVersion minVersion, SchemaVersion maxVersion, IDomainDataSetType dataSetType, IProgressIndicator progressIndicator)
            : base(minVersion, maxVersion, dataSetType, progressIndicator)
        {
        }

        public override void RunPreUpdate(IDomainDataSet dataSet)
        {         
            _CatchmentMap = new SharedCatchmentMap(this.DataSetType, this.ProgressIndicator);
            _CatchmentMap.RunPreUpdate(dataSet);

            // These deletions come after the map's pre step, so anything that step reads from the
            // data set is captured before the three geometry field types are removed.
            this.DeleteFieldType(AlternativeType.HmiDataSetGeometryAlternative, "RationalMethodType_RationalCCoefficient");
            this.DeleteFieldType(AlternativeType.HmiDataSetGeometryAlternative, "CAreaCollectionCount");
            this.DeleteFieldType(AlternativeType.HmiDataSetGeometryAlternative, "CAreaCollection");
        }

        public override void RunPostUpdate(IDomainDataSet dataSet)
        {
            _CatchmentMap.RunPostUpdate(dataSet);
            // This runs after the map restores the catchment data. Every calculation option then
            // ends with a minimum Tc of 0.0, whatever value it held before.
            this.SetMinTcToZero(dataSet);
        }

        private void SetMinTcToZero(IDomainDataSet dataSet)
        {
            ICalculationOptionsManager calcOptionsMan = dataSet.ScenarioManager.CalculationOptionsManager("IxsalioProductEngine");
            HmIDCollection calcElementIDs = calcOptionsMan.ElementIDs();
            IEditField minTcField = (IEditField)calcOptionsMan.CalculationOptionsField("PondPackNumericalEngine_MiniumumTc");

            foreach (int calcID in calcElementIDs)
            {
                // No check is made on the previous value. Each option's field is overwritten, so
                // running the step twice gives the same result.
                minTcField.SetValue(calcID, 0.0);
            }
        }

    }
    #endregion ModelingObjectsUpdateHelpers

}
