/*
 * Reads the design-wide constraints for the active "Design" alternative from system record values
 * into one GlobalConstraint and returns it in a dictionary with a single entry, keyed by that
 * alternative's ID. Load always fills conduit constraints first, then inlet constraints only when
 * the constructor flag says inlets are present, then node constraints. Each conduit velocity,
 * cover, slope and percent-full rule is either a single value pair or a rise-indexed table, as
 * chosen by its ConstraintType; table rows become Points pairing rise with the value. Values are
 * requested in fixed working units, and the single-value range checks raise notifications only
 * when the GVF calculation type is Design, with isValidating passed through unchanged.
 */
using System.Collections;
using System.Collections.Generic;
using Syrofen.Calculations.Support;
using Syrofen.Calculations.GVFSolver.Design;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.User;
using Syrofen.Framework;
using Units = Syrofen.Support.Units;

namespace Syrofen.Calculations.StormSewer.Design
{
    /// <summary>
    /// This class reads the global constraints for the active alternative.
    /// </summary>
    public class GlobalConstraintDataReader : ElementDataReaderBase
    {
        /// <summary>
        /// Indicate whether inlets are read from input engine. Inlets have different constraints than calculationless inlets.
        /// </summary>
        bool m_boolHasInets;

        /// <summary>
        /// The constructor.
        /// </summary>
        public GlobalConstraintDataReader(IEngineDataLoader engineDataReader, INumericalEngineInput engineInput, int elementTypeId, bool hasInlets)
            : base(engineDataReader, engineInput, elementTypeId)
        {
            // The flag is kept for the HasInlets property, which Load checks to decide whether
            // ReadInletGlobalConstraint runs at all.
            m_boolHasInets = hasInlets;
        }

        #region IElementDataReader Members

        /// <summary>
        /// Builds a new GlobalConstraint on every call. The isValidating flag goes to every reader,
        /// so each notification call gets the same flag.
        /// </summary>
        public override IHmIDToObjectDictionary Load(bool isValidating)
        {
            // The active alternative ID becomes the only key in the returned dictionary.
            int activeAlternativeId = EngineInput.GetActiveAlternativeID("Design");

            // A capacity of one is enough because exactly one GlobalConstraint is stored.
            IHmIDToObjectDictionary globalConstraintDictionary = new HmIDToObjectHashtable(1);
            GlobalConstraint globalCons = new GlobalConstraint();

            //read the global constraints from input engine
            ReadConduitGlobalConstraint(globalCons, isValidating);

            // Without inlets, this reader writes nothing to InletGlobalConstraint, so it keeps
            // whatever the new GlobalConstraint starts with.
            if (HasInlets)
            {
                ReadInletGlobalConstraint(globalCons, isValidating);
            }

            ReadNodeGlobalConstraint(globalCons, isValidating);

            // Storing under the alternative ID lets callers fetch the constraint set by the same
            // ID they use for the Design alternative.
            globalConstraintDictionary[activeAlternativeId] = globalCons;
            
            return globalConstraintDictionary;
        }

        /// <summary>
        /// Returns the Design alternative manager, the same alternative whose ID keys the
        /// dictionary built by Load.
        /// </summary>
        public override IModelingElementManager ModelingElementManager
        {
            get
            {
                return EngineInput.DomainDataSet.AlternativeManager("Design");
            }
        }

        #endregion

        /// <summary>
        /// Read node global constraints.
        /// </summary>
        void ReadNodeGlobalConstraint(GlobalConstraint globalCons, bool isValidating)
        {
            // The flags are cast straight from the system record with no validation. The minimum
            // drop depth is requested in feet and is also stored unchecked.
            globalCons.NodeGlobalConstraint.AllowDropStructure = (bool)EngineInput.GetSystemRecordValue("Design", "Design_SystemAllowDropStructure");
            globalCons.NodeGlobalConstraint.UseDropStructureToMinimizeCover = (bool)EngineInput.GetSystemRecordValue("Design", "Design_SystemUseDropStructureToMinimizeCover");
            globalCons.NodeGlobalConstraint.MinimumDropDepth = (double)EngineInput.GetSystemRecordValue("Design", "Design_SystemMinimumDropDepth", Units.UnitConversionManager.UnitIndex.Feet);

            // The offset is requested in feet. In Design mode a negative value produces a warning
            // rather than an error and is clamped to zero; for example, -0.5 ft is stored as 0. In
            // any other calculation type, a negative offset is stored as read.
            double matchlineOffset = (double)EngineInput.GetSystemRecordValue("Design", "Design_SystemMatchlineOffset", Units.UnitConversionManager.UnitIndex.Feet);
            if (matchlineOffset < 0 && EngineDataReader.GvfCalculationType == GVFCalculationType.Design)
            {
                string name = TextManager.Current["DefaultDesignConstraintsValidation"] + " " + TextManager.Current["MatchingOffset"];
                EngineDataReader.StandardValidation.CreateValueNegativeNotification(NotificationLevel.Warning, -1, name, isValidating);
                matchlineOffset = 0;
            }

            globalCons.NodeGlobalConstraint.MatchlineOffset = matchlineOffset;
            // The pipe matching rule is cast from the record value to ConduitMatchingType without
            // any range check.
            globalCons.NodeGlobalConstraint.PipeMatchType = (ConduitMatchingType)EngineInput.GetSystemRecordValue("Design", "SystemPipeMatching");
        }

        /// <summary>
        /// Read inlet global constraints.
        /// </summary>
        void ReadInletGlobalConstraint(GlobalConstraint globalCons, bool isValidating)
        {
            // Both sag limits are requested in feet and stored before they are checked, so an
            // invalid value is kept while the error is raised.
            double maxSpreadInSag = (double)EngineInput.GetSystemRecordValue("Design", "Design_SystemMaximumSpreadInSag", Units.UnitConversionManager.UnitIndex.Feet);
            globalCons.InletGlobalConstraint.MaxSpreadInSag = maxSpreadInSag;
            // Because the comparison is against SMALLVALUE, a value of exactly zero counts as
            // invalid too, which is why the zero-or-negative notification is used.
            if (maxSpreadInSag < SMALLVALUE && EngineDataReader.GvfCalculationType == GVFCalculationType.Design)
            {
                string name = TextManager.Current["DefaultDesignConstraintsValidation"] + " " + TextManager.Current["MaximumSpreadInSag"];
                EngineDataReader.StandardValidation.CreateValueZeroOrNegativeNotification(NotificationLevel.Error, -1, name, isValidating);
            }

            double maxDepthInSag = (double)EngineInput.GetSystemRecordValue("Design", "Design_SystemMaximumDepthInSag", Units.UnitConversionManager.UnitIndex.Feet);
            globalCons.InletGlobalConstraint.MaxDepthInSag = maxDepthInSag;
            if (maxDepthInSag < SMALLVALUE && EngineDataReader.GvfCalculationType == GVFCalculationType.Design)
            {
                string name = TextManager.Current["DefaultDesignConstraintsValidation"] + " " + TextManager.Current["MaximumDepthInSag"];
                EngineDataReader.StandardValidation.CreateValueZeroOrNegativeNotification(NotificationLevel.Error, -1, name, isValidating);
            }

            // Efficiency is read without a unit argument and must lie above SMALLVALUE and at most
            // 100. The two checks are independent, so 120 triggers only the exceed-100 error and 0
            // triggers only the zero-or-negative error.
            double minEfficiencyOnGrade = (double)EngineInput.GetSystemRecordValue("Design", "Design_SystemMinimumEfficiencyOnGrade");
            if (minEfficiencyOnGrade < SMALLVALUE && EngineDataReader.GvfCalculationType == GVFCalculationType.Design)
            {
                string name = TextManager.Current["DefaultDesignConstraintsValidation"] + " " + TextManager.Current["MinumumEfficiencyOnGrade"];
                EngineDataReader.StandardValidation.CreateValueZeroOrNegativeNotification(NotificationLevel.Error, -1, name, isValidating);
            }
            if (minEfficiencyOnGrade > 100 && EngineDataReader.GvfCalculationType == GVFCalculationType.Design)
            {
                string nameOne = TextManager.Current["DefaultDesignConstraintsValidation"] + " " + TextManager.Current["MinumumEfficiencyOnGrade"];
                EngineDataReader.StandardValidation.CreateUserNotification(NotificationLevel.Error, -1, MessageKeys.ValueOfParameterOneNotExceedParameterTwo.ToString(), string.Empty, new object[] { nameOne, 100 }, isValidating);
            }
            // The value is stored unchanged even when one of the checks above has failed.
            globalCons.InletGlobalConstraint.MinEfficiencyOnGrade = minEfficiencyOnGrade;
        }

        /// <summary>
        /// Read conduit global constraints.
        /// </summary>
        void ReadConduitGlobalConstraint(GlobalConstraint globalCons, bool isValidating)
        {
            // The velocity constraint type decides the storage path: Simple fills MinVelocity and
            // MaxVelocity, and every other type fills the rise-indexed lists instead.
            globalCons.ConduitGlobalConstraint.VelocityConstraintsType = (ConstraintType)EngineInput.GetSystemRecordValue("Design", "SystemVelocityConstraintsType");
            if (globalCons.ConduitGlobalConstraint.VelocityConstraintsType == ConstraintType.Simple)
            {
                //read in the single min velocity value
                double minVelocity = (double)EngineInput.GetSystemRecordValue("Design", "Design_SystemMinVelocity", Units.UnitConversionManager.UnitIndex.VelocityFeetPerSecond);
                globalCons.ConduitGlobalConstraint.MinVelocity = minVelocity;
                // Minimum velocity is allowed a tolerance of 1e-13 below zero, so a rounding
                // residue such as -1e-15 passes. Cover and slope, by contrast, reject anything
                // below 0.
                if (minVelocity < -1e-13 && EngineDataReader.GvfCalculationType == GVFCalculationType.Design)
                {
                    string name = TextManager.Current["DefaultDesignConstraintsValidation"] + " " + TextManager.Current["MinumumVelocity"];
                    EngineDataReader.StandardValidation.CreateValueNegativeNotification(NotificationLevel.Error, -1, name, isValidating);
                }

                //read in the single max velocity value
                double maxVelocity = (double)EngineInput.GetSystemRecordValue("Design", "Design_SystemMaxVelocity", Units.UnitConversionManager.UnitIndex.VelocityFeetPerSecond);
                globalCons.ConduitGlobalConstraint.MaxVelocity = maxVelocity;
                // The min-above-max check runs even when min has already been flagged as negative.
                // Equal values pass, so min = max = 3 ft/s is accepted.
                if (minVelocity > maxVelocity && EngineDataReader.GvfCalculationType == GVFCalculationType.Design)
                {
                    string minVelocityName = TextManager.Current["DefaultDesignConstraintsValidation"] + " " + TextManager.Current["MinumumVelocity"];
                    string maxVelocityName = TextManager.Current["DefaultDesignConstraintsValidation"] + " " + TextManager.Current["MaximumVelocity"];

                    EngineDataReader.StandardValidation.CreateUserNotification(NotificationLevel.Error, -1, MessageKeys.ValueOfParameterOneNotExceedParameterTwo.ToString(), string.Empty, new object[] { minVelocityName, maxVelocityName }, isValidating);
                }

            }
            else
            {
                //read in the defined min/max velocity list
                IList minVelocityList, maxVelocityList;
                // Velocity rows are converted to feet per second inside the helper before they are
                // turned into (rise, value) points.
                ReadConduitRiseMinMaxValueLists("SystemVelocityVersusRiseTable", "SystemVelocityVersusRiseTable_Rise", "SystemVelocityVersusRiseTable_MinimumVelocity", "SystemVelocityVersusRiseTable_MaximumVelocity", out minVelocityList, out maxVelocityList, isValidating);
                globalCons.ConduitGlobalConstraint.RiseMinVelocityList = minVelocityList;
                globalCons.ConduitGlobalConstraint.RiseMaxVelocityList = maxVelocityList;
            }

            #region cover
            // Cover follows the same Simple-or-table pattern as velocity, with values in feet.
            // Zero minimum cover is accepted, and only negative values are flagged.
            globalCons.ConduitGlobalConstraint.CoverConstraintsType = (ConstraintType)EngineInput.GetSystemRecordValue("Design", "SystemCoverConstraintsType");
            if (globalCons.ConduitGlobalConstraint.CoverConstraintsType == ConstraintType.Simple)
            {

                //read in the single min cover value
                double minCover = (double)EngineInput.GetSystemRecordValue("Design", "Design_SystemMinCover", Units.UnitConversionManager.UnitIndex.Feet);
                globalCons.ConduitGlobalConstraint.MinCover = minCover;
                if (minCover < 0 && EngineDataReader.GvfCalculationType == GVFCalculationType.Design)
                {
                    string name = TextManager.Current["DefaultDesignConstraintsValidation"] + " " + TextManager.Current["MinumumCover"];
                    EngineDataReader.StandardValidation.CreateValueNegativeNotification(NotificationLevel.Error, -1, name, isValidating);
                }

                //read in the single max cover value
                double maxCover = (double)EngineInput.GetSystemRecordValue("Design", "Design_SystemMaxCover", Units.UnitConversionManager.UnitIndex.Feet);
                globalCons.ConduitGlobalConstraint.MaxCover = maxCover;
                if (minCover > maxCover && EngineDataReader.GvfCalculationType == GVFCalculationType.Design)
                {
                    string minCoverName = TextManager.Current["DefaultDesignConstraintsValidation"] + " " + TextManager.Current["MinumumCover"];
                    string mxaCoverName = TextManager.Current["DefaultDesignConstraintsValidation"] + " " + TextManager.Current["MaximumCover"];
                    EngineDataReader.StandardValidation.CreateUserNotification(NotificationLevel.Error, -1, MessageKeys.ValueOfParameterOneNotExceedParameterTwo.ToString(), string.Empty, new object[] { minCoverName, mxaCoverName }, isValidating);
                }
            }
            else
            {
                //read in the defined min/max cover list
                IList minCoverList, maxCoverList;
                // The cover table name selects feet as the working unit for both value columns
                // inside the helper.
                ReadConduitRiseMinMaxValueLists("SystemCoverVersusRiseTable", "SystemCoverVersusRiseTable_Rise", "SystemCoverVersusRiseTable_MinimumCover", "SystemCoverVersusRiseTable_MaximumCover", out minCoverList, out maxCoverList, isValidating);
                globalCons.ConduitGlobalConstraint.RiseMinCoverList = minCoverList;
                globalCons.ConduitGlobalConstraint.RiseMaxCoverList = maxCoverList;
            }
            #endregion

            #region slope
            // Slope values are read in foot-per-foot units, both as single values and in the table
            // branch.
            globalCons.ConduitGlobalConstraint.SlopeConstraintsType = (ConstraintType)EngineInput.GetSystemRecordValue("Design", "SystemSlopeConstraintType");
            if (globalCons.ConduitGlobalConstraint.SlopeConstraintsType == ConstraintType.Simple)
            {
                double minSlope = (double)EngineInput.GetSystemRecordValue("Design", "Design_SystemMinSlope", Units.UnitConversionManager.UnitIndex.FootPerFoot);
                globalCons.ConduitGlobalConstraint.MinSlope = minSlope;
                if (minSlope < 0 && EngineDataReader.GvfCalculationType == GVFCalculationType.Design)
                {
                    string name = TextManager.Current["DefaultDesignConstraintsValidation"] + " " + TextManager.Current["MinumumSlope"];
                    EngineDataReader.StandardValidation.CreateValueNegativeNotification(NotificationLevel.Error, -1, name, isValidating);
                }

                double maxSlope = (double)EngineInput.GetSystemRecordValue("Design", "Design_SystemMaxSlope", Units.UnitConversionManager.UnitIndex.FootPerFoot);
                globalCons.ConduitGlobalConstraint.MaxSlope = maxSlope;
                if (minSlope > maxSlope && EngineDataReader.GvfCalculationType == GVFCalculationType.Design)
                {
                    string minSlopeName = TextManager.Current["DefaultDesignConstraintsValidation"] + " " + TextManager.Current["MinumumSlope"];
                    string maxSlopeName = TextManager.Current["DefaultDesignConstraintsValidation"] + " " + TextManager.Current["MaximumSlope"];
                    EngineDataReader.StandardValidation.CreateUserNotification(NotificationLevel.Error, -1, MessageKeys.ValueOfParameterOneNotExceedParameterTwo.ToString(), string.Empty, new object[] { minSlopeName, maxSlopeName }, isValidating);
                }
            }
            else
            {
                //read in the defined min/max slope list
                IList minSlopeList, maxSlopeList;
                ReadConduitRiseMinMaxValueLists("SystemSlopeVersusRiseTable", "SystemSlopeVersusRiseTable_Rise", "SystemSlopeVersusRiseTable_MinimumSlope", "SystemSlopeVersusRiseTable_MaximumSlope", out minSlopeList, out maxSlopeList, isValidating);
                globalCons.ConduitGlobalConstraint.RiseMinSlopeList = minSlopeList;
                globalCons.ConduitGlobalConstraint.RiseMaxSlopeList = maxSlopeList;
            }
            #endregion

            #region Percentage full
            // The part-full flag is read and stored whichever percent-full constraint type is
            // chosen.
            bool isPartFullDesign = (bool)EngineInput.GetSystemRecordValue("Design", "Design_SystemIsPartFullDesign");
            globalCons.ConduitGlobalConstraint.IsPartFullDesign = isPartFullDesign;

            globalCons.ConduitGlobalConstraint.PercentFullConstraintType = (ConstraintType)EngineInput.GetSystemRecordValue("Design", "SystemPercentFullConstraintType");
            if (globalCons.ConduitGlobalConstraint.PercentFullConstraintType == ConstraintType.Simple)
            {
                // Percentage full is read without a unit argument and must lie above SMALLVALUE
                // and at most 100; both checks run independently, as they do for inlet efficiency.
                double percentageFull = (double)EngineInput.GetSystemRecordValue("Design", "Design_SystemPercentageFull");
                globalCons.ConduitGlobalConstraint.PercentageFull = percentageFull;

                if (percentageFull < SMALLVALUE && EngineDataReader.GvfCalculationType == GVFCalculationType.Design)
                {
                    string name = TextManager.Current["DefaultDesignConstraintsValidation"] + " " + TextManager.Current["PercentageFull"];
                    EngineDataReader.StandardValidation.CreateValueZeroOrNegativeNotification(NotificationLevel.Error, -1, name, isValidating);
                }
                if (percentageFull > 100 && EngineDataReader.GvfCalculationType == GVFCalculationType.Design)
                {
                    string nameOne = TextManager.Current["DefaultDesignConstraintsValidation"] + " " + TextManager.Current["PercentageFull"];
                    EngineDataReader.StandardValidation.CreateUserNotification(NotificationLevel.Error, -1, MessageKeys.ValueOfParameterOneNotExceedParameterTwo.ToString(), string.Empty, new object[] { nameOne, 100 }, isValidating);
                }
            }
            else
            {
                // The percent-full table has a single value column, so its helper writes
                // RisePercentFullList directly into globalCons instead of returning lists through
                // out parameters.
                ReadConduitRisePercentFullLists(globalCons, isValidating);
            }
            #endregion


            #region Barrels
            globalCons.ConduitGlobalConstraint.AllowMultipleBarrels = (bool)EngineInput.GetSystemRecordValue("Design", "Design_SystemAllowMultipleBarrels");

            // The maximum barrel count is stored before it is checked. Any value below 1, zero
            // included, raises the zero-or-negative error in Design mode.
            int maxNumOfBarrels = (int)EngineInput.GetSystemRecordValue("Design", "Design_SystemMaxBarrels");
            globalCons.ConduitGlobalConstraint.MaxNumOfBarrels = maxNumOfBarrels;
            if (maxNumOfBarrels < 1 && EngineDataReader.GvfCalculationType == GVFCalculationType.Design)
            {
                string name = TextManager.Current["DefaultDesignConstraintsValidation"] + " " + TextManager.Current["MaxNumOfBarrels"];
                EngineDataReader.StandardValidation.CreateValueZeroOrNegativeNotification(NotificationLevel.Error, -1, name, isValidating);
            }
            #endregion

            #region SectionRise
            // The maximum rise is read in feet and stored even when limiting is off. It is
            // validated only when the limit flag is set, so an unused zero rise raises nothing.
            bool limitSectionRise = (bool)EngineInput.GetSystemRecordValue("Design", "Design_SystemLimitSectionSize");
            globalCons.ConduitGlobalConstraint.LimitSectionRise = limitSectionRise;

            double maxSectionRise = (double)EngineInput.GetSystemRecordValue("Design", "Design_SystemMaxRise", Units.UnitConversionManager.UnitIndex.Feet);
            globalCons.ConduitGlobalConstraint.MaxSectionRise = maxSectionRise;
            if (limitSectionRise)
            {
                if (maxSectionRise < SMALLVALUE && EngineDataReader.GvfCalculationType == GVFCalculationType.Design)
                {
                    string name = TextManager.Current["DefaultDesignConstraintsValidation"] + " " + TextManager.Current["MaximumRise"];
                    EngineDataReader.StandardValidation.CreateValueZeroOrNegativeNotification(NotificationLevel.Error, -1, name, isValidating);
                }
            }
            #endregion

            // Variable cover and the cover measurement mode are copied straight from the record,
            // and nothing here validates them.
            bool useVariantCover = (bool)EngineInput.GetSystemRecordValue("Design", "Design_SystemUseVariableCover");
            globalCons.ConduitGlobalConstraint.UseVariantCover = useVariantCover;
            MeasureCoverType measureCoverType = (MeasureCoverType)EngineInput.GetSystemRecordValue("Design", "SystemMeasureCoverType");
            globalCons.ConduitGlobalConstraint.MeasureCoverType = measureCoverType;

            bool includeTractiveStressDesign = (bool)EngineInput.GetSystemRecordValue("Design", "Design_SystemIncludeTractiveStressDesign");
            globalCons.ConduitGlobalConstraint.IncludeTractiveStressDesign = includeTractiveStressDesign;
            // The tractive stress minimum is read without a unit argument and stored without
            // validation, whatever the include flag says.
            double tractveStressDesign = (double)EngineInput.GetSystemRecordValue("Design", "Design_SystemTractiveStressDesignMinimum");
            globalCons.ConduitGlobalConstraint.TractiveStressDesign = tractveStressDesign;
        }

        /// <summary>
        /// Read in velocity, cover or slope list.
        /// </summary>
        void ReadConduitRiseMinMaxValueLists(string listTableManagerName, string riseFieldName, string minFieldName, string maxFieldName, out IList minValueList, out IList maxValueList, bool isValidating)
        {
            // Used for the velocity, cover and slope tables. The record value must be an
            // ICollectionFieldListManager that holds the rise column and both value columns, named
            // by the caller.
            ICollectionFieldListManager fieldList = (ICollectionFieldListManager)EngineInput.GetSystemRecordValue("Design", listTableManagerName);
            IField riseField = fieldList.Field(riseFieldName);
            IField minValueField = fieldList.Field(minFieldName);
            IField maxValueField = fieldList.Field(maxFieldName);

            // The row count from the field list bounds the loop below; each column's value
            // dictionary is indexed by row position.
            int count = fieldList.Count;

            //set the rise unit is length
            ((IUnitizedField)riseField).WorkingUnitIndex = Units.UnitConversionManager.UnitIndex.Feet;
            //set the minimum/maximum values' unit
            switch (listTableManagerName)
            {
                // Velocity columns use feet per second, cover uses feet and slope uses foot per
                // foot. Any other table name leaves the value columns in whatever working unit
                // they already had.
                case "SystemVelocityVersusRiseTable":
                    ((IUnitizedField)minValueField).WorkingUnitIndex = Units.UnitConversionManager.UnitIndex.VelocityFeetPerSecond;
                    ((IUnitizedField)maxValueField).WorkingUnitIndex = Units.UnitConversionManager.UnitIndex.VelocityFeetPerSecond;
                    break;
                case "SystemCoverVersusRiseTable":
                    ((IUnitizedField)minValueField).WorkingUnitIndex = Units.UnitConversionManager.UnitIndex.Feet;
                    ((IUnitizedField)maxValueField).WorkingUnitIndex = Units.UnitConversionManager.UnitIndex.Feet;
                    break;
                case "SystemSlopeVersusRiseTable":
                    ((IUnitizedField)minValueField).WorkingUnitIndex = Units.UnitConversionManager.UnitIndex.FootPerFoot;
                    ((IUnitizedField)maxValueField).WorkingUnitIndex = Units.UnitConversionManager.UnitIndex.FootPerFoot;
                    break;
            }

            // The loop below reads these dictionaries by integer row index from 0 to count - 1 and
            // casts each entry to double.
            IDictionary riseSortedList = riseField.GetValues();
            IDictionary minValueSortedList = minValueField.GetValues();
            IDictionary maxValueSortedList = maxValueField.GetValues();

            // The localized table name and column labels are used only to build notification text.
            string name = GetConduitDefaultConstraintTableName(listTableManagerName);

            //validation
            string minFieldItemName, maxFieldItemName;
            GetMinMaxFieldNameInConstraintTable(listTableManagerName, out minFieldItemName, out maxFieldItemName);
            // With fewer than two rows, only the row-count error is raised and the order and sign
            // checks are skipped. The rows that do exist are still converted, so one row yields a
            // single point in each list.
            if (count < 2)
            {
                //number of items in table should more than two
                EngineDataReader.StandardValidation.ValidateNumberOfItemsInTable(NotificationLevel.Error, -1, name, 2, riseSortedList, isValidating);
            }
            else
            {
                string riseItemName = TextManager.Current["Rise"];
                // Rise must ascend and be positive; the minimum and maximum columns are each
                // checked for positive values across the whole table.
                EngineDataReader.StandardValidation.ValidateDataInAscendingOrder(NotificationLevel.Error, -1, riseItemName, name, riseSortedList, isValidating);
                EngineDataReader.StandardValidation.ValidateDataPositive(NotificationLevel.Error, -1, riseItemName, name, riseSortedList, isValidating);
                EngineDataReader.StandardValidation.ValidateDataPositive(NotificationLevel.Error, -1, minFieldItemName, name, minValueSortedList, isValidating);
                EngineDataReader.StandardValidation.ValidateDataPositive(NotificationLevel.Error, -1, maxFieldItemName, name, maxValueSortedList, isValidating);
            }

            // The flag makes sure a min-above-max row is reported only once per table, even if
            // several rows break the rule.
            bool minMaxNotificationDone = false;

            minValueList = new ArrayList();
            maxValueList = new ArrayList();
            for (int i = 0; i < count; i++)
            {
                double rise = (double)riseSortedList[i];
                double minValue = (double)minValueSortedList[i];
                double maxValue = (double)maxValueSortedList[i];
                // The row check applies only in Design mode; for example, a row of 4 to 3 ft/s
                // raises one error and the row is still added to the lists.
                if (EngineDataReader.GvfCalculationType == GVFCalculationType.Design && minValue > maxValue && !minMaxNotificationDone)
                {
                    EngineDataReader.StandardValidation.CreateUserNotification(NotificationLevel.Error, -1, MessageKeys.ValueOfParameterOneNotExceedParameterTwo.ToString(), string.Empty, new object[] { minFieldItemName, maxFieldItemName }, isValidating);
                    minMaxNotificationDone = true;
                }

                // Each row becomes a (rise, value) Point in table order, so both lists keep the
                // same length and the same rise ordering as the source table.
                Syrofen.Support.NumericalMethods.Point minPoint = new Syrofen.Support.NumericalMethods.Point(rise, minValue);
                Syrofen.Support.NumericalMethods.Point maxPoint = new Syrofen.Support.NumericalMethods.Point(rise, maxValue);
                minValueList.Add(minPoint);
                maxValueList.Add(maxPoint);
            }
        }

        /// <summary>
        /// Get the conduit default constraint table name.
        /// </summary>
        string GetConduitDefaultConstraintTableName(string listTableManagerName)
        {
            // Returns null for any table name other than the three handled here; the names match
            // those passed by ReadConduitGlobalConstraint.
            string name = null;
            switch (listTableManagerName)
            {
                case "SystemVelocityVersusRiseTable":
                    name = TextManager.Current["DefaultDesignConstraintsValidation"] + " " + TextManager.Current["RiseMinMaxVelocity"];
                    break;
                case "SystemCoverVersusRiseTable":
                    name = TextManager.Current["DefaultDesignConstraintsValidation"] + " " + TextManager.Current["RiseMinMaxCover"];
                    break;
                case "SystemSlopeVersusRiseTable":
                    name = TextManager.Current["DefaultDesignConstraintsValidation"] + " " + TextManager.Current["RiseMinMaxSlope"];
                    break;
            }

            return name;
        }

        /// <summary>
        /// Get the min/max field name for the given constraint
        /// </summary>
        /// <param name="listTableManagerName">one of SystemVelocityVersusRiseTable, SystemCoverVersusRiseTable or SystemSlopeVersusRiseTable</param>
        /// <param name="minFieldName"></param>
        /// <param name="maxFieldName"></param>
        void GetMinMaxFieldNameInConstraintTable(string listTableManagerName, out string minFieldName, out string maxFieldName)
        {
            // Both out values start as null so that they are assigned on every path; an
            // unrecognized table name returns both as null.
            minFieldName = null;
            maxFieldName = null;
            switch (listTableManagerName)
            {
                case "SystemVelocityVersusRiseTable":
                    minFieldName = TextManager.Current["MinumumVelocity"];
                    maxFieldName = TextManager.Current["MaximumVelocity"];
                    break;
                case "SystemCoverVersusRiseTable":
                    minFieldName = TextManager.Current["MinumumCover"];
                    maxFieldName = TextManager.Current["MaximumCover"];
                    break;
                case "SystemSlopeVersusRiseTable":
                    minFieldName = TextManager.Current["MinumumSlope"];
                    maxFieldName = TextManager.Current["MaximumSlope"];
                    break;
            }
        }


        /// <summary>
        /// Read in percent full list.
        /// </summary>
        void ReadConduitRisePercentFullLists(GlobalConstraint globalCons, bool isValidating)
        {
            // Unlike the min/max tables, this one has no minimum row-count check, and the
            // ascending and positive checks always run whatever the row count.
            ICollectionFieldListManager fieldList = (ICollectionFieldListManager)EngineInput.GetSystemRecordValue("Design", "SystemPercentFullVersusRiseTable");
            IField riseField = fieldList.Field("SystemPercentFullVersusRiseTable_Rise");
            IField percentFullField = fieldList.Field("SystemPercentFullVersusRiseTable_PercentFull");
            int count = fieldList.Count;

            ((IUnitizedField)riseField).WorkingUnitIndex = Units.UnitConversionManager.UnitIndex.Feet;

            IDictionary riseSortedList = riseField.GetValues();
            IDictionary percentFullValueSortedList = percentFullField.GetValues();

            // Unlike the min/max tables, the table label here carries no design-constraints
            // prefix.
            string name = TextManager.Current["RisePercentageFull"];
            string riseStr = TextManager.Current["Rise"];
            string percentFull = TextManager.Current["PercentageFull"];

            EngineDataReader.StandardValidation.ValidateDataInAscendingOrder(NotificationLevel.Error, -1, riseStr, name, riseSortedList, isValidating);
            EngineDataReader.StandardValidation.ValidateDataPositive(NotificationLevel.Error, -1, riseStr, name, riseSortedList, isValidating);
            EngineDataReader.StandardValidation.ValidateDataPositive(NotificationLevel.Error, -1, percentFull, name, percentFullValueSortedList, isValidating);

            bool notificationDone = false;

            IList percentValueList = new ArrayList();
            for (int i = 0; i < count; i++)
            {
                double rise = (double)riseSortedList[i];
                double percentFullValue = (double)percentFullValueSortedList[i];
                // The above-100 check here runs whatever the calculation type, and only its first
                // occurrence is reported. A row of 120 is still stored as read.
                if (percentFullValue > 100 && !notificationDone)
                {
                    EngineDataReader.StandardValidation.CreateUserNotification(NotificationLevel.Error, -1, MessageKeys.ValueOfParameterOneNotExceedParameterTwo.ToString(), string.Empty, new object[] { percentFull, 100 }, isValidating);
                    notificationDone = true;
                }

                Syrofen.Support.NumericalMethods.Point rise_percentFullPoint = new Syrofen.Support.NumericalMethods.Point(rise, percentFullValue);
                percentValueList.Add(rise_percentFullPoint);
            }
            // The list replaces RisePercentFullList even when the table has no rows, in which case
            // it is empty.
            globalCons.ConduitGlobalConstraint.RisePercentFullList = percentValueList;
        }

        /// <summary>
        /// Returns the constructor's hasInlets value unchanged; the value is fixed for the life of
        /// the reader.
        /// </summary>
        bool HasInlets
        {
            get
            {
                return m_boolHasInets;
            }
        }
    }
}
