/*
 * Writes a node's sanitary load as one dry-weather-flow row, but only when the load is either a
 * constant flow alone or a single valid SWMM pattern alone. The constructor sets up the element
 * fields and then fetches the DWF section from the input file. ApplyLoadsImpl picks the case from
 * the flags of the SanitaryLoadBuilder made by GetNewLoadBuilder. For a pattern, it writes the
 * pattern if needed, sets the average flow and fills up to three time-pattern columns with quoted
 * sub-pattern names.
 */
using Syrofen.Domain;
using Syrofen.Support.Units;

namespace Syrofen.SwmmInputBuilder
{
    public class SanitaryLoadAdapter2 : LoadAdapterBase2
    {
        #region Fields

        /// <summary>
        /// Cursor into TIME_PATTERN_FIELDS; it is reset to 0 for each pattern load and advanced by
        /// GetNextPatternField.
        /// </summary>
        private int _CurrentPatternIndex;

        private readonly string[] TIME_PATTERN_FIELDS =
            {
                SwmmDWFInputSection.TIMEPATTERN_1, 
                SwmmDWFInputSection.TIMEPATTERN_2,
                SwmmDWFInputSection.TIMEPATTERN_3
            };

        private SwmmDWFInputSection _DWFInputSection;

        #endregion Fields

        #region Ctor

        public SanitaryLoadAdapter2(SwmmInputFile file, DomainElementType domType, IDomainDataSet domainDataSet)
            : base(file, domType, domainDataSet)
        {
            InitializeDomainElementFields();

            _DWFInputSection = (SwmmDWFInputSection)this.InputFile.GetSection(SwmmSectionNames.DWF);
        }

        #endregion Ctor

        /// <summary>
        /// A hydrograph, or a fixed flow together with patterns, matches neither branch, so no row
        /// is added. CanBeAppliedAsSanitaryLoad reports the same test.
        /// </summary>
        protected override void ApplyLoadsImpl()
        {
            if (HasFixedLoadsOnly())
            {
                SetFixedLoad();
            }
            else if (HasValidSwmmPatternOnly())
            {
                ApplySinglePatternLoad();
            }
        }

        public bool CanBeAppliedAsSanitaryLoad()
        {
            return HasFixedLoadsOnly() || HasValidSwmmPatternOnly();
        }

        private bool HasFixedLoadsOnly()
        {
            return LoadBuilder.HasFixedLoad && !LoadBuilder.HasHydrograph && !LoadBuilder.HasPatternFlows;
        }

        private bool HasValidSwmmPatternOnly()
        {
            return LoadBuilder.HasValidSwmmPatterns() && !LoadBuilder.HasHydrograph && !LoadBuilder.HasFixedLoad;
        }

        protected override LoadBuilderBase GetNewLoadBuilder()
        {
            return new SanitaryLoadBuilder(this.DomainDataSet);
        }

        protected override AlternativeType AltType
        {
            get { return AlternativeType.SanitaryLoadingAlternative; }
        }

        protected override string LoadList
        {
            get { return SanitaryLoadBuilder.LOAD_ARRAY_LABEL; ; }
        }

        protected override string LoadListCount
        {
            get { return SanitaryLoadBuilder.LOAD_COUNT_LABEL; ; }
        }

        protected override string HydrographList
        {
            get { return SanitaryLoadBuilder.HYDROGRAPH_ARRAY_LABEL; }
        }

        protected override string HydrographListCount
        {
            get { return SanitaryLoadBuilder.HYDROGRAPH_COUNT_LABEL; }
        }

        private void ApplySinglePatternLoad()
        {
            _CurrentPatternIndex = 0;
            int patternCollectionIndex = LoadBuilder.GetAppliedPatterns()[0];//must be the only one
            
            CachedPattern patternData = PatternDataManager.Instance.GetPatternData(patternCollectionIndex);
            
            // The pattern is written before the DWF row refers to it by label.
            PatternDataManager.Instance.WritePatternIfNeeded(patternCollectionIndex);

            // Average flow for that pattern, set in CFS and converted to the input file's unit
            // system.
            double avgLoad = LoadBuilder.GetFlowForPatternID(patternCollectionIndex);

            InitializeDWFRow();
            CurrentRow.SetValue(SwmmDWFInputSection.AVERAGEVALUE, avgLoad, Unit.CFS, InputFile.UnitSystem);

            // Hourly
            if (patternData.HasHourly)
            {
                // Columns are filled in hourly, daily, monthly order, skipping absent kinds. For
                // example, a pattern with hourly and monthly parts puts hourly in TIMEPATTERN_1
                // and monthly in TIMEPATTERN_2. With at most three kinds, the index stays within
                // the array.
                CurrentRow.SetValue(GetNextPatternField(), PatternNameInQuotes(patternData.Pattern_Hourly_Label));
            }
            // Daily
            if (patternData.HasDaily)
            {
                CurrentRow.SetValue(GetNextPatternField(), PatternNameInQuotes(patternData.Pattern_Daily_Label));
            }
            // Monthly
            if (patternData.HasMonthly)
            {
                CurrentRow.SetValue(GetNextPatternField(), PatternNameInQuotes(patternData.Pattern_Monthly_Label));
            }
        }

        /// <summary>
        /// Label P1_Daily is written as "P1_Daily", with the quote characters included.
        /// </summary>
        private string PatternNameInQuotes(string patternName)
        {
            return string.Format("\"{0}\"", patternName);
        }

        private string GetNextPatternField()
        {
            return TIME_PATTERN_FIELDS[_CurrentPatternIndex++];
        }

        private void SetFixedLoad()
        {
            InitializeDWFRow();
            CurrentRow.SetValue(SwmmDWFInputSection.AVERAGEVALUE, LoadBuilder.ConstFlow, Unit.CFS, InputFile.UnitSystem);
        }

        /// <summary>
        /// Each call starts a new row keyed by the element label, with parameter FLOW.
        /// </summary>
        private void InitializeDWFRow()
        {
            CurrentRow = _DWFInputSection.NewInputRow();

            CurrentRow.SetValue(SwmmDWFInputSection.NODE , ElementLabel);
            CurrentRow.SetValue(SwmmDWFInputSection.PARAMETER , SwmmDWFInputSection.FLOW);
        }
    }
}
