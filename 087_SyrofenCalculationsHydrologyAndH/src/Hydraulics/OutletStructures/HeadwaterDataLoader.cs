/*
 * Builds the headwater range for one composite outlet structure, identified by this loader's ID.
 * ReadDataImpl reads minimum, step and maximum in feet and fills the spot-elevation array. For the
 * Pond headwater type, it then replaces the minimum and maximum with the range taken from the
 * referenced pond; the step stays as entered. Validation runs at the end of reading unless
 * IsValidating is set, and ValidateImpl reads and validates on its own. The range lookup and the
 * volume test are virtual, so a subclass can replace them.
 */
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Hydraulics.OutletStructures;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading.Library.Hydraulics.OutletStructures;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;

namespace Syrofen.Calculations.HydrologyAndHydraulics.Loading.Hydraulics.OutletStructures {
    /// <summary>
    /// This class loads a single headwater outlet for the composite outlet
    /// structure calculations.
    /// </summary>
    public class HeadwaterDataLoader : HHDomainElementLoaderBase {
        /// <summary>
        /// Maximum number of significant digits to be used in calcualtions in
        /// order to ensure comparability of values.
        /// </summary>
        protected const int SIGNIFICANTDIGITS = 4;

        public HeadwaterDataLoader(int ownerId, int id, IDomainDataSet domainDataSet,
                                   INumericalEngineInput engineInput, IDataLoaderCache dataLoaderCache)
            :
                base(ownerId, id, domainDataSet, engineInput, dataLoaderCache) {
        }

        protected override IHHElement ReadDataImpl(params object[] args) {
            // IsValidating only changes when exactly one bool is passed; otherwise the value from
            // an earlier call remains.
            if (args != null && args.Length == 1 && args[0] is bool) {
                IsValidating = ((bool) args[0]);
            }
            // The headwater and the support fields below are keyed by this loader's own ID,
            // because the headwater belongs to the composite itself rather than to an outlet row.
            Headwater hw = new Headwater(ID, Label);
            hw.Minimum =
                GetSupportElementDoubleValue(SupportGroupType.CompositeOutletStructure,
                                             "UserDefinedType_Minimum", ID,
                                             UnitConversionManager.UnitIndex.Feet);
            hw.Increment =
                GetSupportElementDoubleValue(SupportGroupType.CompositeOutletStructure,
                                             "UserDefinedType_Step", ID,
                                             UnitConversionManager.UnitIndex.Feet);
            hw.Maximum =
                GetSupportElementDoubleValue(SupportGroupType.CompositeOutletStructure,
                                             "UserDefinedType_Maximum", ID,
                                             UnitConversionManager.UnitIndex.Feet);
            // Spot elevations are read before the range; for a pond, ReadHeadwaterRange overwrites
            // only Minimum and Maximum.
            ReadHeadwaterSpotElevations(hw);
            ReadHeadwaterRange(hw);
            if (IsValidating == false) {
                ValidateStructure(hw);
            }
            return hw;
        }

        protected virtual void ReadHeadwaterRange(Headwater hw) {
            HeadwaterTypeEnum headwaterType =
                (HeadwaterTypeEnum)
                GetSupportElementValue(SupportGroupType.CompositeOutletStructure,
                                       CompositeOutletStructureInput.HeadwaterTypeField, ID);
            // Only the Pond type changes anything; any other headwater type keeps the user-defined
            // range read earlier.
            switch (headwaterType) {
                case HeadwaterTypeEnum.Pond:
                    int pondID = GetSupportElementReferencedID(SupportGroupType.CompositeOutletStructure,
                                                               "UsePondType_Pond", ID);
                    // An ID of 0 counts as no pond. The early return leaves the user-defined
                    // minimum and maximum in place, so validation still runs on them.
                    if (pondID == 0 || !DomainDataSet.Exists(pondID)) {
                        AddUserNotification(CalculationMessageType.Warning, NotificationLevel.Error,
                                            SignalName.OutletStructureHWPondNotSpecified.ToString(),
                                            PreCalculationSource, ID,
                                            DomainDataSet.ScenarioManager.ActiveScenarioID);
						return;
                    }
                    // A pond whose volume type is None cannot supply a range; the pond label is
                    // passed so the message names it.
                    if (IsNoVolume(pondID)) {
                        var pondLabel = LabelField.GetValue(pondID);
                        AddUserNotification(CalculationMessageType.Warning, NotificationLevel.Error,
                                            SignalName.OutletStructureHWPondHasNoVolume.ToString(),
                                            PreCalculationSource, ID,
                                            DomainDataSet.ScenarioManager.ActiveScenarioID, new object[]{pondLabel}, new[]{Unit.None},
                                            new string[1], -1);
						return;
                    }
					double min, max;
					// The user values are replaced only after both pond checks have passed.
					GetHeadwaterRange(DomainDataSet, pondID, out min, out max);
					hw.Minimum = min;
					hw.Maximum = max;
                	break;
            }
        }
		/// <summary>
		/// Reads through ReadData and validates the result; the isComputing flag is not used here.
		/// </summary>
		protected override void ValidateImpl(bool isComputing)
		{
			IOutletHeadwater hw = ReadData() as IOutletHeadwater;
			ValidateStructure(hw);
		}

        protected virtual void ValidateStructure(IOutletHeadwater outletStructure) {
            IOutletHeadwater hw = outletStructure;
            // A range with either end NaN is flagged, since the later comparisons with NaN
            // are false and would report nothing.
            if (double.IsNaN(hw.Minimum) || double.IsNaN(hw.Maximum)) {
                AddUserNotification(CalculationMessageType.Warning, NotificationLevel.Error,
                                    SignalName.OutletStructureHWRangeInvalid,
                                    PreCalculationSource, ID, EngineInput.ActiveScenario,
                                    new object[0], new Unit[0], new string[0], -1);
            }
            else if (hw.Increment <= 0.0) {
                AddUserNotification(CalculationMessageType.Warning, NotificationLevel.Error,
                                    SignalName.OutletStructureHWStepInvalid.ToString(),
                                    PreCalculationSource, ID,
                                    DomainDataSet.ScenarioManager.ActiveScenarioID, new object[]{hw.Increment, 0d}, new[]{Unit.Feet,
                                    Unit.Feet}, new[]{EvaluateActionNames.Elevation, EvaluateActionNames.Elevation}, -1);
            }
            else if (hw.Minimum > hw.Maximum || MathLibrary.EqualsWithinPrecision(hw.Minimum, hw.Maximum, SIGNIFICANTDIGITS)) {
                AddUserNotification(CalculationMessageType.Warning,
                                    NotificationLevel.Error, SignalName.OutletStructureMinHWGreaterThanEqualMaxHW.ToString(),
                                    PreCalculationSource, ID,
                                    DomainDataSet.ScenarioManager.ActiveScenarioID, new object[]{hw.Minimum, hw.Maximum},
                                    new[]{Unit.Feet, Unit.Feet}, new[]{EvaluateActionNames.Elevation,
                                    EvaluateActionNames.Elevation}, -1);
            }
            else if (hw.Increment > 0.0 && MathLibrary.GetRowCount(hw.Minimum, hw.Increment, hw.Maximum, SIGNIFICANTDIGITS) > 3000)
            {
                AddUserNotification(CalculationMessageType.Warning, NotificationLevel.Error,
                                    SignalName.OutletStructureHWCountExceeded.ToString(),
                                    PreCalculationSource, ID,
                                    DomainDataSet.ScenarioManager.ActiveScenarioID, new object[]{hw.Increment, 3000}, new[]{Unit.Feet,
                                    Unit.None}, new[]{EvaluateActionNames.Elevation, null}, -1);
            }
        }

        protected virtual void GetHeadwaterRange(IDomainDataSet domainDataSet, int pondID, out double min, out double max)
        {
        	HeadwaterTailwaterRangeLibrary.GetHeadwaterRange(domainDataSet, pondID, out min, out max);
        }

        /// <summary>
        /// Reads the pond's volume type from its physical data; only VolumeType.None counts as
        /// having no volume.
        /// </summary>
        protected virtual bool IsNoVolume(int pondID) {
            return
                ((VolumeType)
                 GetDomainElementValue("Pond", PondLibrary.Physical, PondInput.VolumeTypeField, pondID) ==
                 VolumeType.None);
        }

        /// <summary>
        /// SpotElevations holds the count at index 0 and the values at indexes 1 to 10.
        /// </summary>
        private void ReadHeadwaterSpotElevations(Headwater hw) {
            ICollectionFieldListManager supportElement =
                GetSupportElementValue(SupportGroupType.CompositeOutletStructure,
                                       CompositeOutletStructureInput.SpotElevationsHWField, ID) as
                    ICollectionFieldListManager;
            // With no rows, the count and all ten slots are zeroed, so no values from an earlier
            // read remain.
            if (supportElement.Count == 0) {
                hw.SpotElevations[0] = 0.0;
                for (int i = 1; i <= 10; i++)
                    hw.SpotElevations[i] = 0.0;
                return;
            }
            IUnitizedField unitizedField =
                (supportElement.Field(CompositeOutletStructureInput.SpotElevationsHWField_SpotElevation)) as
                    IUnitizedField;
            // Setting the working unit on the field makes GetDoubleValue below return values in
            // feet.
            unitizedField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
            int num = supportElement.Count;
            // At most ten rows are used. For example, 12 rows give a count of 10 and read rows 0
            // to 9, while 3 rows give [3, e1, e2, e3] and leave slots 4 to 10 unchanged.
            if (num > 10) num = 10;
            hw.SpotElevations[0] = num;
            for (int j = 1; j <= num; j++) {
                // Collection rows are zero-based while array slots after the count are one-based,
                // hence j - 1.
                hw.SpotElevations[j] = unitizedField.GetDoubleValue(j - 1);
            }
        }
    }
}
