/*
 * Writes a rainfall-runoff alternative's evaporation settings into a SWMM input file. The
 * constructor resolves the alternative's system fields once. The caller must then set Alternative
 * before calling BuildSwmmInputSections, because every read goes through AltID. That method reads
 * the evaporation type and, unless it is NoEvaporationType, adds an EVAPORATION row whose other
 * values depend on the type. As needed it also adds TIMESERIES rows, a RECOVERY row with its
 * PATTERNS rows, and a dry-only row; these rows are tied together by the fixed labels
 * TimeSeriesLabel and SoilRecoveryPattern, and numbers are formatted with the invariant culture.
 */
using System;
using System.Globalization;
using System.Linq;

using Syrofen.Framework;
using Syrofen.SwmmInputBuilder;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Domain.StormSewer;
using Syrofen.Domain.ModelingObjects;

namespace Syrofen.Garvivik.Tools.SwmmInputBuilder
{
    /// <summary>
    /// Each instance works on one alternative at a time. The field handles resolved in the
    /// constructor are reused across calls, while the pattern multiplier fields are resolved only
    /// when a recovery pattern is written.
    /// </summary>
    public class EvaporationSwmmInputAdapter : GarvivikSwmmInputAdapter
    {
        #region Private members

        /// <summary>
        /// Stays null until the Alternative setter runs; AltID dereferences it, so calling
        /// BuildSwmmInputSections or CurrentID before then throws a NullReferenceException.
        /// </summary>
        private IAlternative m_alternative;

        #region Evaporation Fields

        /// <summary>
        /// Holds the evaporation type per alternative; it selects which of the field groups below
        /// BuildSwmmInputSections reads.
        /// </summary>
        private IField m_EvapType;

        /// <summary>
        /// Read through ApplyFieldValToSection, so it must be a unitized field whose value is a
        /// boxed double.
        /// </summary>
        private IField m_ConstantEvapRate;

        /// <summary>
        /// Collection field; its value is cast to ICollectionFieldListManager, whose columns hold
        /// the times and rates of the series.
        /// </summary>
        private IField m_EvapTimeSeries;
        /// <summary>
        /// Number of series rows to write; zero or less produces a single placeholder row instead.
        /// </summary>
        private IField m_TimeSeriesCount;

        /// <summary>
        /// Monthly rates for the MONTHLY type, written in calendar order; like the constant rate,
        /// each must be unitized and hold a double.
        /// </summary>
        private IField m_Jan;
        private IField m_Feb;
        private IField m_March;
        private IField m_April;
        private IField m_May;
        private IField m_June;
        private IField m_July;
        private IField m_August;
        private IField m_Sept;
        private IField m_Oct;
        private IField m_Nov;
        private IField m_Dec;

        /// <summary>
        /// Multipliers of the recovery pattern element. They stay null until
        /// InitializeSoilRecoveryPatternFields runs and are read with a pattern ID, not with AltID.
        /// </summary>
        private IField m_patternJan;
        private IField m_patternFeb;
        private IField m_patternMar;
        private IField m_patternApr;
        private IField m_patternMay;
        private IField m_patternJun;
        private IField m_patternJul;
        private IField m_patternAug;
        private IField m_patternSep;
        private IField m_patternOct;
        private IField m_patternNov;
        private IField m_patternDec;

        /// <summary>
        /// Pan coefficients for the FILE type, written as invariant-culture strings with no unit
        /// conversion.
        /// </summary>
        private IField m_panJan;
        private IField m_panFeb;
        private IField m_panMar;
        private IField m_panApr;
        private IField m_panMay;
        private IField m_panJun;
        private IField m_panJul;
        private IField m_panAug;
        private IField m_panSep;
        private IField m_panOct;
        private IField m_panNov;
        private IField m_panDec;

        /// <summary>
        /// Read and cast straight to bool, so a null or non-boolean stored value throws.
        /// </summary>
        private IField m_DryOnlyField;

        #endregion

        #endregion

        #region Class Methods

        /// <summary>
        /// Passes null as the base class's third argument and resolves the field handles at once,
        /// so the data set's field manager must be ready at construction.
        /// </summary>
        public EvaporationSwmmInputAdapter(DynamicDomainDataSet domainDataSet, SwmmInputFile file)
            : base(domainDataSet, file, null)
        { 
            InitalizeFields();
        }

        #region Private

        /// <summary>
        /// Field names must match the stored system field names exactly, including the spelling
        /// "Feburary", or the lookup will not find the field. They are the RainfallRunoff
        /// alternative's system fields (ElementType is the notices' element type).
        /// </summary>
        private void InitalizeFields()
        {
            // Every lookup below is keyed by the rainfall-runoff alternative type, unlike the
            // recovery pattern ID lookup in BuildSwmmInputSections, which is keyed by ElementType.
            int alternativeType = (int)AlternativeType.RainfallRunoffAlternative;
            m_EvapType = DynamicDomainDataSet.FieldManager.SystemRecordField("EvaporationType", alternativeType);
            m_ConstantEvapRate = DynamicDomainDataSet.FieldManager.SystemRecordField("ConstantEvaporationType_ConstantEvaporation", alternativeType);
            m_EvapTimeSeries = DynamicDomainDataSet.FieldManager.SystemRecordField("TimeEvaporationCurve", alternativeType);
            m_TimeSeriesCount = DynamicDomainDataSet.FieldManager.SystemRecordField("TimeEvaporationCurveCount", alternativeType);

            m_Jan = DynamicDomainDataSet.FieldManager.SystemRecordField("MonthlyEvaporationType_January", alternativeType);
            m_Feb = DynamicDomainDataSet.FieldManager.SystemRecordField("MonthlyEvaporationType_Feburary", alternativeType);
            m_March = DynamicDomainDataSet.FieldManager.SystemRecordField("MonthlyEvaporationType_March", alternativeType);
            m_April = DynamicDomainDataSet.FieldManager.SystemRecordField("MonthlyEvaporationType_April", alternativeType);
            m_May = DynamicDomainDataSet.FieldManager.SystemRecordField("MonthlyEvaporationType_May", alternativeType);
            m_June = DynamicDomainDataSet.FieldManager.SystemRecordField("MonthlyEvaporationType_June", alternativeType);
            m_July = DynamicDomainDataSet.FieldManager.SystemRecordField("MonthlyEvaporationType_July", alternativeType);
            m_August = DynamicDomainDataSet.FieldManager.SystemRecordField("MonthlyEvaporationType_August", alternativeType);
            m_Sept = DynamicDomainDataSet.FieldManager.SystemRecordField("MonthlyEvaporationType_September", alternativeType);
            m_Oct = DynamicDomainDataSet.FieldManager.SystemRecordField("MonthlyEvaporationType_October", alternativeType);
            m_Nov = DynamicDomainDataSet.FieldManager.SystemRecordField("MonthlyEvaporationType_November", alternativeType);
            m_Dec = DynamicDomainDataSet.FieldManager.SystemRecordField("MonthlyEvaporationType_December", alternativeType);

            m_panJan = DynamicDomainDataSet.FieldManager.SystemRecordField("ClimateFileType_JanPanCoefficient", alternativeType);
            m_panFeb = DynamicDomainDataSet.FieldManager.SystemRecordField("ClimateFileType_FebPanCoefficient", alternativeType);
            m_panMar = DynamicDomainDataSet.FieldManager.SystemRecordField("ClimateFileType_MarPanCoefficient", alternativeType);
            m_panApr = DynamicDomainDataSet.FieldManager.SystemRecordField("ClimateFileType_AprPanCoefficient", alternativeType);
            m_panMay = DynamicDomainDataSet.FieldManager.SystemRecordField("ClimateFileType_MayPanCoefficient", alternativeType);
            m_panJun = DynamicDomainDataSet.FieldManager.SystemRecordField("ClimateFileType_JunPanCoefficient", alternativeType);
            m_panJul = DynamicDomainDataSet.FieldManager.SystemRecordField("ClimateFileType_JulPanCoefficient", alternativeType);
            m_panAug = DynamicDomainDataSet.FieldManager.SystemRecordField("ClimateFileType_AugPanCoefficient", alternativeType);
            m_panSep = DynamicDomainDataSet.FieldManager.SystemRecordField("ClimateFileType_SepPanCoefficient", alternativeType);
            m_panOct = DynamicDomainDataSet.FieldManager.SystemRecordField("ClimateFileType_OctPanCoefficient", alternativeType);
            m_panNov = DynamicDomainDataSet.FieldManager.SystemRecordField("ClimateFileType_NovPanCoefficient", alternativeType);
            m_panDec = DynamicDomainDataSet.FieldManager.SystemRecordField("ClimateFileType_DecPanCoefficient", alternativeType);

            m_DryOnlyField = DynamicDomainDataSet.FieldManager.SystemRecordField("RainfallRunoff_EvapDuringDryPeriods", alternativeType);
        }

        #endregion

        #region Overides

        /// <summary>
        /// Reports the alternative's ID, so it also needs Alternative to be set first.
        /// </summary>
        public override int CurrentID
        {
            get { return AltID; }
        }

        /// <summary>
        /// Used as the key when the recovery pattern ID field is looked up during the build.
        /// </summary>
        protected override int ElementType
        {
            get { return (int)Syrofen.Domain.DomainElementType.Alternative; }
        }

        /// <summary>
        /// Any base-class code that reads the label of this adapter gets a NotSupportedException.
        /// </summary>
        protected override String CurrentLabel
        {
            get
            {
                throw new NotSupportedException("Evaporation does not have a label. Has to be implementd in base class");
            }
        }

        /// <summary>
        /// When the type is NoEvaporationType nothing at all is written, not even the dry-only row;
        /// otherwise one EVAPORATION row is added first and filled by the switch.
        /// </summary>
        public override void BuildSwmmInputSections()
        {
            // The stored value is cast straight to the enum, so a null value throws here.
            EvaporationTypeEnum evaporationType = (EvaporationTypeEnum)m_EvapType.GetValue(AltID);

            if (evaporationType != EvaporationTypeEnum.NoEvaporationType)
            {
                SwmmEvaporationInputSection evaporationSection = (SwmmEvaporationInputSection)InputFile.GetSection("EVAPORATION");
                SwmmInputRow row = evaporationSection.NewInputRow();

                // Each branch sets the Type keyword first; the TEMPERATURE branch writes only the
                // keyword and no other value.
                switch (evaporationType)
                {
                    case EvaporationTypeEnum.ConstantEvaporationType:
                        row.SetValue("Type", "CONSTANT");
                        // ApplyFieldValToSection hands over the raw value together with its
                        // working unit and the file's unit system.
                        ApplyFieldValToSection(row, m_ConstantEvapRate, "EvaporationRate");                        
                        break;
                    case EvaporationTypeEnum.MonthlyEvaporationType:
                        row.SetValue("Type", "MONTHLY");
                        
                        // Each month reads its own field for the current alternative, in calendar
                        // order.
                        ApplyFieldValToSection(row, m_Jan, "January");
                        ApplyFieldValToSection(row, m_Feb, "February");
                        ApplyFieldValToSection(row, m_March, "March");
                        ApplyFieldValToSection(row, m_April, "April");
                        ApplyFieldValToSection(row, m_May, "May");
                        ApplyFieldValToSection(row, m_June, "June");
                        ApplyFieldValToSection(row, m_July, "July");
                        ApplyFieldValToSection(row, m_August, "August");
                        ApplyFieldValToSection(row, m_Sept, "September");
                        ApplyFieldValToSection(row, m_Oct, "October");
                        ApplyFieldValToSection(row, m_Nov, "November");
                        ApplyFieldValToSection(row, m_Dec, "December");

                        break;
                    case EvaporationTypeEnum.TimeSeriesEvaporationType:
                        // The TimeSeries value names the series that WriteOutTimeSeries writes
                        // next, so both sides use TimeSeriesLabel.
                        row.SetValue("Type", "TIMESERIES");
                        row.SetValue("TimeSeries", TimeSeriesLabel);
                        // The collection is passed on so WriteOutTimeSeries can reach its time and
                        // rate columns.
                        ICollectionFieldListManager collection = (ICollectionFieldListManager)m_EvapTimeSeries.GetValue(AltID);
                        WriteOutTimeSeries(collection);

                        break;
                    case EvaporationTypeEnum.Pan:
                        // Pan coefficients go out under the FILE type; the invariant culture keeps
                        // '.' as decimal separator whatever the machine's culture, so 0.75 is
                        // never written as 0,75.
                        row.SetValue("Type", "FILE");
                        row.SetValue("PanJan", Convert.ToString(m_panJan.GetValue(AltID), CultureInfo.InvariantCulture));
                        row.SetValue("PanFeb", Convert.ToString(m_panFeb.GetValue(AltID), CultureInfo.InvariantCulture));
                        row.SetValue("PanMar", Convert.ToString(m_panMar.GetValue(AltID), CultureInfo.InvariantCulture));
                        row.SetValue("PanApr", Convert.ToString(m_panApr.GetValue(AltID), CultureInfo.InvariantCulture));
                        row.SetValue("PanMay", Convert.ToString(m_panMay.GetValue(AltID), CultureInfo.InvariantCulture));
                        row.SetValue("PanJun", Convert.ToString(m_panJun.GetValue(AltID), CultureInfo.InvariantCulture));
                        row.SetValue("PanJul", Convert.ToString(m_panJul.GetValue(AltID), CultureInfo.InvariantCulture));
                        row.SetValue("PanAug", Convert.ToString(m_panAug.GetValue(AltID), CultureInfo.InvariantCulture));
                        row.SetValue("PanSep", Convert.ToString(m_panSep.GetValue(AltID), CultureInfo.InvariantCulture));
                        row.SetValue("PanOct", Convert.ToString(m_panOct.GetValue(AltID), CultureInfo.InvariantCulture));
                        row.SetValue("PanNov", Convert.ToString(m_panNov.GetValue(AltID), CultureInfo.InvariantCulture));
                        row.SetValue("PanDec", Convert.ToString(m_panDec.GetValue(AltID), CultureInfo.InvariantCulture));

                        break;
                    case EvaporationTypeEnum.Temperature:
                        row.SetValue("Type", "TEMPERATURE");
                        break;
                }

                // The recovery pattern is optional: it is skipped when the data set type lacks the
                // pattern manager, when the alternative has no pattern ID, or when that ID is not
                // among the manager's element IDs.
                if (DynamicDomainDataSet.DomainDataSetType().SupportElementTypeExists((int)SupportElementType.IdahoPatternElementManager))
                {
                    // Looked up on each call with ElementType as key, rather than resolved in the
                    // constructor like the other fields.
                    IField ssrPatternID = DynamicDomainDataSet.FieldManager.SystemRecordField("RainfallRunoff_MonthlyEvaporationPatternID", ElementType);
                    object obj = ssrPatternID.GetValue(AltID);
                    if (obj != null)
                    {
                        // Unboxed to int, so a stored value of another numeric type would throw.
                        int ssrPattern = (int) obj;
                        if (DynamicDomainDataSet.SupportElementManager((int) SupportElementType.IdahoPatternElementManager).ElementIDs().Contains(ssrPattern))
                        {
                            // Must run before WriteSoilRecoveryPattern, which reads the multiplier
                            // fields this sets.
                            InitializeSoilRecoveryPatternFields();
                            // The RECOVERY row goes into the EVAPORATION section and refers to the
                            // PATTERNS entry through the SoilRecoveryPattern label.
                            SwmmInputRow patternRow = evaporationSection.NewInputRow();
                            patternRow.SetValue("Type", "RECOVERY");
                            patternRow.SetValue("Pattern", SoilRecoveryPattern);
                            WriteSoilRecoveryPattern(ssrPattern);
                        }
                    }
                }

                // Runs for every type except NoEvaporationType, after the type row and any
                // recovery row.
                SetEvapDryOnlyOptions(evaporationSection);
            }
        }

        private void SetEvapDryOnlyOptions(SwmmEvaporationInputSection section)
        {
            SwmmInputRow dryOnlyRow = section.GetNewDryOnlyRow();

            bool userBoolValue = (bool)m_DryOnlyField.GetValue(AltID);
            // true becomes YES and false becomes NO; these are the only two values written.
            string swmmValue = userBoolValue == true ? "YES" : "NO";
            dryOnlyRow.SetValue("DryOnlyOption", swmmValue);
        }

        /// <summary>
        /// Resolves the twelve multiplier fields again on each call. They are keyed by the pattern
        /// element manager type, not the alternative type, and the February name keeps the same
        /// spelling as the stored field.
        /// </summary>
        private void InitializeSoilRecoveryPatternFields()
        {
            m_patternJan = DynamicDomainDataSet.FieldManager.SupportElementField("IdahoPattern_JanuaryMultiplier", (int)SupportElementType.IdahoPatternElementManager);
            m_patternFeb = DynamicDomainDataSet.FieldManager.SupportElementField("IdahoPattern_FeburaryMultiplier", (int)SupportElementType.IdahoPatternElementManager);
            m_patternMar = DynamicDomainDataSet.FieldManager.SupportElementField("IdahoPattern_MarchMultiplier", (int)SupportElementType.IdahoPatternElementManager);
            m_patternApr = DynamicDomainDataSet.FieldManager.SupportElementField("IdahoPattern_AprilMultiplier", (int)SupportElementType.IdahoPatternElementManager);
            m_patternMay = DynamicDomainDataSet.FieldManager.SupportElementField("IdahoPattern_MayMultiplier", (int)SupportElementType.IdahoPatternElementManager);
            m_patternJun = DynamicDomainDataSet.FieldManager.SupportElementField("IdahoPattern_JuneMultiplier", (int)SupportElementType.IdahoPatternElementManager);
            m_patternJul = DynamicDomainDataSet.FieldManager.SupportElementField("IdahoPattern_JulyMultiplier", (int)SupportElementType.IdahoPatternElementManager);
            m_patternAug = DynamicDomainDataSet.FieldManager.SupportElementField("IdahoPattern_AugustMultiplier", (int)SupportElementType.IdahoPatternElementManager);
            m_patternSep = DynamicDomainDataSet.FieldManager.SupportElementField("IdahoPattern_SeptemberMultiplier", (int)SupportElementType.IdahoPatternElementManager);
            m_patternOct = DynamicDomainDataSet.FieldManager.SupportElementField("IdahoPattern_OctoberMultiplier", (int)SupportElementType.IdahoPatternElementManager);
            m_patternNov = DynamicDomainDataSet.FieldManager.SupportElementField("IdahoPattern_NovemberMultiplier", (int)SupportElementType.IdahoPatternElementManager);
            m_patternDec = DynamicDomainDataSet.FieldManager.SupportElementField("IdahoPattern_DecemberMultiplier", (int)SupportElementType.IdahoPatternElementManager);
        }

        /// <summary>
        /// The row count comes from a separate field rather than from the collection; rows 0
        /// through count-1 of the collection are then read.
        /// </summary>
        private void WriteOutTimeSeries(ICollectionFieldListManager collection)
        {
            int count = (int)m_TimeSeriesCount.GetValue(AltID);
            if (count > 0)
            {
                // The working units are set on the collection's fields before the loop reads any
                // value, so every row is read in the same units.
                IUnitizedField timeField = (IUnitizedField)collection.Field("TimeEvaporationCurve_EvaporationTime");
                // Times are written in hours. Rates are read in in/hr or mm/hr, to match the unit
                // system of this file, and written per day, as SWMM expects for evaporation.
                timeField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Hours;
                IUnitizedField rateField = (IUnitizedField)collection.Field("TimeEvaporationCurve_TimeSeriesEvaporationRate");
                rateField.WorkingUnitIndex = InfiltrationRateUnit;

                // The TIMESERIES section is fetched once, and every row added to it carries the
                // same series name.
                SwmmTimeSeriesInputSection timeSeriesSection = (SwmmTimeSeriesInputSection)InputFile.GetSection("TIMESERIES");

                for (int i = 0; i < count; ++i)
                {
                    SwmmInputRow row = timeSeriesSection.NewInputRow();

                    row.SetValue("Name", TimeSeriesLabel);
                    row.SetValue("Time", Convert.ToString(timeField.GetValue(i), CultureInfo.InvariantCulture));
                    // An hourly rate times 24 gives a daily rate: 0.1 in/hr is written as 2.4, and
                    // 2.5 mm/hr as 60.
                    row.SetValue("Value", (Convert.ToDouble(rateField.GetValue(i)) * 24.0).ToString(CultureInfo.InvariantCulture));                    
                }
            }
            else
            {
                // With no rows, one entry at time 0 with value 0 is still written, so the series
                // named in the EVAPORATION row exists in the file.
                SwmmTimeSeriesInputSection timeSeriesSection = (SwmmTimeSeriesInputSection)InputFile.GetSection("TIMESERIES");
                SwmmInputRow row = timeSeriesSection.NewInputRow();
                row.SetValue("Name", TimeSeriesLabel);
                row.SetValue("Time", "0");
                row.SetValue("Value", "0");
            }
        }

        /// <summary>
        /// Writes the twelve multipliers as two rows under one label: January to June on the first
        /// row, which states MONTHLY, and July to December on the second, whose type column is
        /// filled with spaces. The multiplier fields must already be resolved.
        /// </summary>
        private void WriteSoilRecoveryPattern(int patternId)
        {
            SwmmPatternInputSection patternSection = (SwmmPatternInputSection)InputFile.GetSection("PATTERNS");
            SwmmInputRow row = patternSection.NewInputRow();
            row.SetValue("PatternLabel", SoilRecoveryPattern);
            row.SetValue("PatternType", "MONTHLY");
            row.SetValue("January", Convert.ToString(m_patternJan.GetValue(patternId), CultureInfo.InvariantCulture));
            row.SetValue("February", Convert.ToString(m_patternFeb.GetValue(patternId), CultureInfo.InvariantCulture));
            row.SetValue("March", Convert.ToString(m_patternMar.GetValue(patternId), CultureInfo.InvariantCulture));
            row.SetValue("April", Convert.ToString(m_patternApr.GetValue(patternId), CultureInfo.InvariantCulture));
            row.SetValue("May", Convert.ToString(m_patternMay.GetValue(patternId), CultureInfo.InvariantCulture));
            row.SetValue("June", Convert.ToString(m_patternJun.GetValue(patternId), CultureInfo.InvariantCulture));

            // Reusing the same label ties this second row to the same pattern.
            row = patternSection.NewInputRow();
            row.SetValue("PatternLabel", SoilRecoveryPattern);
            row.SetValue("PatternType", "            ");
            row.SetValue("July", Convert.ToString(m_patternJul.GetValue(patternId), CultureInfo.InvariantCulture));
            row.SetValue("August", Convert.ToString(m_patternAug.GetValue(patternId), CultureInfo.InvariantCulture));
            row.SetValue("September", Convert.ToString(m_patternSep.GetValue(patternId), CultureInfo.InvariantCulture));
            row.SetValue("October", Convert.ToString(m_patternOct.GetValue(patternId), CultureInfo.InvariantCulture));
            row.SetValue("November", Convert.ToString(m_patternNov.GetValue(patternId), CultureInfo.InvariantCulture));
            row.SetValue("December", Convert.ToString(m_patternDec.GetValue(patternId), CultureInfo.InvariantCulture));

            row = patternSection.NewInputRow(); //blank line - all new patterns must have a blank row appended.
        }

        /// <summary>
        /// Shared by the EVAPORATION row and every TIMESERIES row, so both must use this same
        /// string.
        /// </summary>
        private String TimeSeriesLabel { get { return "Evaporation"; } }

        /// <summary>
        /// Shared by the RECOVERY row and both PATTERNS rows, which must agree on it.
        /// </summary>
        private String SoilRecoveryPattern { get { return "SoilRecoveryPattern"; } }

        /// <summary>
        /// Must be set before BuildSwmmInputSections or CurrentID is used, since AltID reads
        /// through it.
        /// </summary>
        public IAlternative Alternative
        {
            get { return m_alternative; }
            set { m_alternative = value; }
        }

        /// <summary>
        /// The field must be unitized and hold a boxed double; an int or null value makes the cast
        /// throw.
        /// </summary>
        private void ApplyFieldValToSection(SwmmInputRow row, IField field, String swmmName)
        { 
            // The field's current working unit tells the row which unit val is in, and the file's
            // unit system is passed alongside it.
            UnitConversionManager.UnitIndex unitIndex = ((IUnitizedField)field).WorkingUnitIndex;
            double val = (double)field.GetValue(AltID);
            row.SetValue(swmmName, val, Syrofen.Support.Units.Unit.FromIndex(unitIndex), this.InputFile.UnitSystem);
        }

        /// <summary>
        /// Si files get mm/hr, and every other unit system gets in/hr; WriteOutTimeSeries reads its
        /// rates in this unit.
        /// </summary>
        private UnitConversionManager.UnitIndex InfiltrationRateUnit
        {
            get
            {
                if (InputFile.UnitSystem == UnitConversionManager.UnitSystemIndex.Si)
                    return UnitConversionManager.UnitIndex.MilliMetersPerHour;
                else
                    return UnitConversionManager.UnitIndex.InchesPerHour;
            }
        }

        /// <summary>
        /// Dereferences m_alternative on each use, so it throws while Alternative is unset.
        /// </summary>
        private int AltID
        {
            get { return m_alternative.Id; }
        }

        #endregion

        #endregion
    }
}
