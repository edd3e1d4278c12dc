/*
 * Exports one pollutograph support element into the SWMM input file as a time series, and checks
 * that element's data, reporting problems as warnings. InitalizeMapsAndFields resolves the curve,
 * inflow-type and mass-conversion fields for the pollutograph element type. BuildSwmmInputSections
 * and Validate then read the element's constituent inflow type and branch on it: the mass type
 * uses the time/mass-rate curve and the concentration type uses the time/concentration curve.
 * Every warning is added to Notifications with the element id and the active scenario id, and the
 * fields must be resolved before either method runs because both use them.
 */
using System.Globalization;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.SwmmInputBuilder;

namespace Syrofen.Garvivik.Tools.SwmmInputBuilder
{
    /// <summary>
    /// Adapter for a single pollutograph support element, reached through the SupportElement,
    /// DynamicDomainDataSet, InputFile and Notifications members of its base class.
    /// </summary>
    public class PollutographSwmmInputAdapter : GarvivikSupportElementInputAdapter
    {
        #region Fields (4) 

        /// <summary>
        /// Field holding the time/concentration curve collection, read when the inflow type is
        /// ConcentrationType.
        /// </summary>
        private IField m_TimeConcField;
        /// <summary>
        /// Field holding the time/mass-rate curve collection, read when the inflow type is
        /// MassType.
        /// </summary>
        private IField m_TimeMassField;
        /// <summary>
        /// Field whose value, cast to ConstituentInflowTypeEnum, decides which curve is exported
        /// and validated.
        /// </summary>
        private IField m_ConcInflowTypeField;
        /// <summary>
        /// Field holding the mass-units conversion factor as a double; only the mass-type branches
        /// read it, to warn when it is negative.
        /// </summary>
        private IField m_MassConverterField;

        #endregion Fields 

        ///<summary>
        /// Constructor
        ///</summary>
        ///<param name="domainDataSet">The <see cref="DynamicDomainDataSet"/> that contains the <see cref="IModelingElement"/>.</param>
        ///<param name="file">The <see cref="SwmmInputFile"/>.</param>
        public PollutographSwmmInputAdapter(DynamicDomainDataSet domainDataSet, SwmmInputFile file, GarvivikSwmmInputBuilder builder)
            : base(domainDataSet, file, builder)
        {           
        }

        /// <summary>
        /// Pollutograph element-manager type id, passed as the element type to every field lookup
        /// in InitalizeMapsAndFields.
        /// </summary>
        protected override int ElementType
        {
            get { return (int)SupportElementType.PollutographElementManager; }
        }

        #region Methods (4) 


        protected override void InitalizeMapsAndFields()
        {
            // Each lookup pairs a field name with ElementType, so all four fields are resolved for
            // the pollutograph element type.
            m_TimeConcField = DynamicDomainDataSet.FieldManager.SupportElementField("TimeConcentrationCurve", ElementType);
            m_TimeMassField = DynamicDomainDataSet.FieldManager.SupportElementField("TimeMassCurve", ElementType);
            m_ConcInflowTypeField = DynamicDomainDataSet.FieldManager.SupportElementField("ConstituentInflowType", ElementType);
            m_MassConverterField = DynamicDomainDataSet.FieldManager.SupportElementField("MassType_MassUnitsConversionFactor", ElementType);
        }


        public override void BuildSwmmInputSections()
        {
            // The section is cast to SwmmTimeSeriesInputSection, so an InvalidCastException
            // results if the TIMESERIES section is of another type.
            var file = (SwmmTimeSeriesInputSection)InputFile.GetSection(SwmmSectionNames.TIMESERIES);
            SwmmInputRow row = file.NewInputRow();

            // The stored inflow-type value selects which curve is written below.
            var inflowType = (ConstituentInflowTypeEnum)m_ConcInflowTypeField.GetValue(SupportElement.Id);

            switch (inflowType)
            {
                case ConstituentInflowTypeEnum.MassType:
                    // The mass-rate curve is written as a time series under the element's SWMM
                    // label, using the two column names to pick the time and value fields of the
                    // collection.
                    SwmmExportLibrary.MapCollectionFieldManagerToTimeSeries((ICollectionFieldListManager)m_TimeMassField.GetValue(SupportElement.Id),
                        "TimeMassCurve_Time", "TimeMassCurve_MassRate", InputFile, GetSwmmElementLabel());
                    {
                        // The negative-factor warning is raised after the series has been mapped,
                        // so a negative factor still leaves the curve exported.
                        var converter = (double)m_MassConverterField.GetValue(SupportElement.Id);
                        if (converter < 0)
                        {
                            var negNotice = new StandardUserNotification(SupportElement.SupportElementTypeID,
                                                                 NotificationLevel.Warning,
                                                                 MessageKeys.PollutographMassConverterNegativeValue.ToString(),
                                                                 "SwmmValidationSource",
                                                                 SupportElement.Id,
                                                                 ((int)MessageKeys.PollutographMassConverterNegativeValue).ToString(CultureInfo.InvariantCulture),
                                                                 DynamicDomainDataSet.ScenarioManager.ActiveScenarioID);
                            Notifications.Add(negNotice);
                        }
                    }                    
                    break;
                case ConstituentInflowTypeEnum.ConcentrationType:
                    SwmmExportLibrary.MapCollectionFieldManagerToTimeSeries((ICollectionFieldListManager)m_TimeConcField.GetValue(SupportElement.Id),
                        "TimeConcentrationCurve_Time", "TimeConcentrationCurve_Concentration", InputFile, GetSwmmElementLabel());
                    break;
                // Any other inflow type writes no time series for this element.
                default:
                    break;
            }
        }

        public void Validate()
        {
            // This field is looked up on each call rather than cached in InitalizeMapsAndFields.
            var pollutantIDField = DynamicDomainDataSet.FieldManager.SupportElementField("Pollutograph_PollutantID", (int)SupportElementType.PollutographElementManager);
            var pollutantID = pollutantIDField.GetValue(SupportElement.Id);
            
            // The null test comes first, so a missing id short-circuits before the cast to int; a
            // warning follows either when no id is set or when no pollutant element with that id
            // exists.
            if (pollutantID == null || !DynamicDomainDataSet.SupportElementManager((int)SupportElementType.PollutantElementManager).Exists(((int)pollutantID)))
            {
                // The trailing arguments, the word pollutograph and the element label, accompany
                // the message key so the notice can name the offending element.
                var missingPollutantNotice = new StandardUserNotification(SupportElement.SupportElementTypeID,
                                                                 NotificationLevel.Warning,
                                                                 MessageKeys.NoPollutantAssigned.ToString(),
                                                                 "SwmmValidationSource",
                                                                 SupportElement.Id,
                                                                 ((int)MessageKeys.NoPollutantAssigned).ToString(CultureInfo.InvariantCulture),
                                                                 DynamicDomainDataSet.ScenarioManager.ActiveScenarioID,
                                                                 new object[] { "pollutograph",
                                                                 SupportElement.Label });
                Notifications.Add(missingPollutantNotice);
            }
            
            // Same branching as BuildSwmmInputSections, so the curve that is validated is the one
            // that would be exported.
            var inflowType = (ConstituentInflowTypeEnum)m_ConcInflowTypeField.GetValue(SupportElement.Id);

            switch (inflowType)
            {
                case ConstituentInflowTypeEnum.MassType:
                    // The mass-rate message key and its numeric id, written in invariant culture,
                    // are passed in so TestCurve reports negative values under the mass-specific
                    // message.
                    TestCurve((ICollectionFieldListManager)m_TimeMassField.GetValue(SupportElement.Id), 
                        "TimeMassCurve_Time", "TimeMassCurve_MassRate",
                        MessageKeys.PollutographMassRateNegativeValue.ToString(), ((int)MessageKeys.PollutographMassRateNegativeValue).ToString(CultureInfo.InvariantCulture));
                    {
                        // Mirrors the conversion-factor check in BuildSwmmInputSections.
                        var converter = (double) m_MassConverterField.GetValue(SupportElement.Id);
                        if (converter < 0)
                        {
                            var negNotice = new StandardUserNotification(SupportElement.SupportElementTypeID,
                                                                 NotificationLevel.Warning,
                                                                 MessageKeys.PollutographMassConverterNegativeValue.ToString(),
                                                                 "SwmmValidationSource",
                                                                 SupportElement.Id,
                                                                 ((int)MessageKeys.PollutographMassConverterNegativeValue).ToString(CultureInfo.InvariantCulture),
                                                                 DynamicDomainDataSet.ScenarioManager.ActiveScenarioID);
                            Notifications.Add(negNotice);                    }
                    }
                    break;

                case ConstituentInflowTypeEnum.ConcentrationType:
                    // The concentration curve is checked the same way, with the
                    // concentration-specific negative-value message.
                    TestCurve((ICollectionFieldListManager)m_TimeConcField.GetValue(SupportElement.Id), 
                        "TimeConcentrationCurve_Time", "TimeConcentrationCurve_Concentration",
                        MessageKeys.PollutographConcentrationNegativeValue.ToString(), ((int)MessageKeys.PollutographConcentrationNegativeValue).ToString(CultureInfo.InvariantCulture));
                    break;
                // Other inflow types get no curve checks; only the pollutant check above applies
                // to them.
                default:
                    break;
            }
        }

        /// <summary>
        /// Scans the curve rows once, setting three flags, then adds at most one warning of each
        /// kind, so a curve with many bad rows still yields no more than three notices. For
        /// example, times 0, 5, 5, -1 set the non-increasing flag twice, at the second 5 and at -1,
        /// and the negative-time flag at -1, giving two warnings.
        /// </summary>
        private void TestCurve(ICollectionFieldListManager manager, string timeLabel, string valueLabel, string negativeValueMessageKey, string negativeMessageKeyMapID)
        {
            IField timeField = manager.Field(timeLabel);
            IField valueField = manager.Field(valueLabel);

            bool isNotIncreasingTimePoint = false;
            bool hasNegativeValue = false;
            bool hasNegativeTimePoint = false;
            int count = manager.Count;
            // The very low starting value keeps the first row from being flagged unless its time
            // is at or below it; an empty curve never enters the loop and raises no notice.
            double lastTimePoint = -1e17;
            for (int i = 0; i < count; i++)
            {
                var timeValue = (double)timeField.GetValue(i);
                
                // Using less-than-or-equal means a repeated time counts as not increasing, so
                // times must be strictly increasing.
                if (timeValue <= lastTimePoint)
                {
                    isNotIncreasingTimePoint = true;
                }
                // Each row is compared only with the row just before it, not with the largest time
                // seen so far.
                lastTimePoint = timeValue;

                if (timeValue < 0)
                {
                    hasNegativeTimePoint = true;
                }

                // The value column is read by the same row index as the time column, so both
                // fields are taken from the same collection row.
                var value = (double)valueField.GetValue(i);

                if (value < 0)
                {
                    hasNegativeValue = true;
                }
            }

            // The non-increasing-time and negative-time warnings use fixed pollutograph message
            // keys, whichever curve is being tested.
            if (isNotIncreasingTimePoint)
            {
                var incTimeNotice = new StandardUserNotification(SupportElement.SupportElementTypeID,
                                                                 NotificationLevel.Warning,
                                                                 MessageKeys.PollutographNonIncreasingTime.ToString(),
                                                                 "SwmmValidationSource",
                                                                 SupportElement.Id,
                                                                 ((int)MessageKeys.PollutographNonIncreasingTime).ToString(CultureInfo.InvariantCulture),
                                                                 DynamicDomainDataSet.ScenarioManager.ActiveScenarioID);
                Notifications.Add(incTimeNotice);
            }

            if (hasNegativeTimePoint)
            {
                var negTimeNotice = new StandardUserNotification(SupportElement.SupportElementTypeID,
                                                                 NotificationLevel.Warning,
                                                                 MessageKeys.PollutographNegativeTimePoint.ToString(),
                                                                 "SwmmValidationSource",
                                                                 SupportElement.Id,
                                                                 ((int)MessageKeys.PollutographNegativeTimePoint).ToString(CultureInfo.InvariantCulture),
                                                                 DynamicDomainDataSet.ScenarioManager.ActiveScenarioID);
                Notifications.Add(negTimeNotice);
            }

            if (hasNegativeValue)
            {
                // Only this warning uses the caller's key and id, which is what lets one scan
                // serve both the mass-rate and the concentration curves.
                var negNotice = new StandardUserNotification(SupportElement.SupportElementTypeID,
                                                             NotificationLevel.Warning,
                                                             negativeValueMessageKey,
                                                             "SwmmValidationSource",
                                                             SupportElement.Id,
                                                             negativeMessageKeyMapID,
                                                             DynamicDomainDataSet.ScenarioManager.ActiveScenarioID);
                Notifications.Add(negNotice);
            }
        }

        #endregion Methods 
    }
}
