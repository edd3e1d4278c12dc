/*
 * Carries each product-engine options element's start date, start time and duration into the
 * BaseDate, AnalysisStartTime and EpsType_Duration fields. RunPreUpdate reads the three values
 * from the GVFPressureEngine fields when that is the element's active sub-engine, otherwise from
 * the CivilStormDynamicEngine fields, and caches them by element id. RunPostUpdate writes the
 * cached values for every element. Durations are read and written with hours as the working unit,
 * and RunPreUpdate must run first on the same instance.
 */
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Ixsalio.ModelingObjects.Dynamic.SchemaUpdaters.Support;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters;
using Syrofen.Support.Support;
namespace Syrofen.Ixsalio.ModelingObjects.Dynamic.SchemaUpdaters.NanjingII
{
    public class PangeaToNanjingIIEngineUpdater : SchemaUpdaterBase
    {
        public PangeaToNanjingIIEngineUpdater(IDomainDataSetType dataSetType, Syrofen.Support.User.IProgressIndicator progressIndicator)
            : base(new SchemaVersion(8,10,0,7), new SchemaVersion(8,10,0,65), dataSetType, progressIndicator)
        {
        }

        /// <summary>
        /// Read-only holder for one element's cached values; start date and time stay as the raw
        /// objects the fields returned, and DurationInSeconds holds the value read in hours, so a
        /// six-hour run is stored as 6.
        /// </summary>
        class CachedCalcOptionData
        {
            object _StartDate;
            object _StartTime;
            double _DurationInSeconds;

            public CachedCalcOptionData(object startDate, object startTime, double durationInSeconds)
            {
                _StartDate = startDate;
                _StartTime = startTime;
                _DurationInSeconds = durationInSeconds;
            }

            public object StartDate
            {
                get { return _StartDate; }
            }

            public object StartTime
            {
                get { return _StartTime; }
            }

            public double DurationInSeconds
            {
                get { return _DurationInSeconds; }
            }
        }
        /// <summary>
        /// Filled by RunPreUpdate and read by RunPostUpdate, keyed by options element id.
        /// </summary>
        Dictionary<int, CachedCalcOptionData> _CalcOptionDataMap = new Dictionary<int, CachedCalcOptionData>();
        public override void RunPostUpdate(IDomainDataSet dataSet)
        {
            ICalculationOptionsManager engines = dataSet.ScenarioManager.CalculationOptionsManager("IxsalioProductEngine");
            IEditField startDateField = (IEditField)engines.CalculationOptionsField("BaseDate");
            IEditField startTimeField = (IEditField)engines.CalculationOptionsField("AnalysisStartTime");
            IEditField durationField = (IEditField)engines.CalculationOptionsField("EpsType_Duration");
            ((IUnitizedField)durationField).WorkingUnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex.Hours;

            HmIDCollection elementIds = engines.ElementIDs();
            foreach (int elementId in elementIds)
            {
                // Throws KeyNotFoundException for any element RunPreUpdate did not cache.
                CachedCalcOptionData cachedData = _CalcOptionDataMap[elementId];
                startDateField.SetValue(elementId, cachedData.StartDate);
                startTimeField.SetValue(elementId,cachedData.StartTime);
                durationField.SetValue(elementId, cachedData.DurationInSeconds);
            }
        }
        public override void RunPreUpdate(IDomainDataSet dataSet)
        {
            ICalculationOptionsManager engines = dataSet.ScenarioManager.CalculationOptionsManager("IxsalioProductEngine");
            IEditField hydStartDateField = (IEditField)engines.CalculationOptionsField("CivilStormDynamicEngine_BaseDate");
            IEditField hydStartTimeField = (IEditField)engines.CalculationOptionsField("CivilStormDynamicEngine_AnalysisStartTime");
            IEditField hydDurationField = (IEditField)engines.CalculationOptionsField("CivilStormDynamicEngine_TotalSimulationTime");
            ((IUnitizedField)hydDurationField).WorkingUnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex.Hours;

            // On the GVF side the duration source is EpsType_Duration itself, which also gets
            // hours as its working unit.
            IEditField hydGvfStartDateField = (IEditField)engines.CalculationOptionsField("GVFPressureEngine_BaseDate");
            IEditField hydGvfStartTimeField = (IEditField)engines.CalculationOptionsField("GVFPressureEngine_AnalysisStartTime");
            IEditField hydGvfDurationField = (IEditField)engines.CalculationOptionsField("EpsType_Duration");
            ((IUnitizedField)hydGvfDurationField).WorkingUnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex.Hours;

            IField engineTypeIdField = engines.CalculationOptionsField("HmiActiveSubNumericalEngine");

            HmIDCollection elementIds = engines.ElementIDs();
            int gvfEngineTypeId = dataSet.DomainDataSetType().NumericalEngineType("GVFPressureEngine").Id;
            foreach (int elementId in elementIds)
            {
                CachedCalcOptionData cachedData = null;
                // The active sub-engine id picks the source: the GVFPressureEngine id means the
                // GVF fields, any other id means the CivilStormDynamicEngine fields. The (int)
                // unboxing throws if the value is null.
                if (gvfEngineTypeId == (int) engineTypeIdField.GetValue(elementId))
                {
                    cachedData = new CachedCalcOptionData(hydGvfStartDateField.GetValue(elementId), hydGvfStartTimeField.GetValue(elementId), (double) hydGvfDurationField.GetValue(elementId));
                }
                else
                {
                    cachedData = new CachedCalcOptionData(hydStartDateField.GetValue(elementId), hydStartTimeField.GetValue(elementId), (double) hydDurationField.GetValue(elementId));
                }
                // Dictionary.Add throws on a repeated id, so RunPreUpdate can fill the map only
                // once per instance.
                _CalcOptionDataMap.Add(elementId, cachedData);
            }
        }
    }
}
