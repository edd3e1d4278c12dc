/*
 * Builds a trapezoidal volume for one pond from its top and bottom elevations, lengths, widths,
 * offsets and vertical increment, then checks that the bottom fits inside the top. ReadDataImpl
 * reads every dimension in feet and adds void-space settings and infiltration. It then runs
 * ValidateCriticalData unless IsValidating is set. ValidateImpl reads again and runs the same
 * checks. Failures become Error notifications, and the element is still returned.
 */
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.Support;
using Syrofen.Calculations.HHSolver.Domain.Hydraulics.Volumes;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading.Library;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading.Support;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;

namespace Syrofen.Calculations.HydrologyAndHydraulics.Loading.Hydraulics.Volumes
{
    public class TrapezoidalVolumeDataLoader : VolumeDataLoaderBase
    {
        #region constructors
        public TrapezoidalVolumeDataLoader(int ownerId, int id, IDomainDataSet domainDataSet, INumericalEngineInput engineInput, IDataLoaderCache dataLoaderCache)
            : base(ownerId, id, domainDataSet, engineInput, dataLoaderCache)
        {
        }

        public override CalculationType GetCalculationType()
        {
            return CalculationType.Volume;
        }

        public override void IncrementCalculationCount(ICalculationTypeConfiguration configuration)
        {
            configuration.IncrementCountFor(CalculationType.Volume);
        }
        #endregion

        #region methods

        protected override IHHElement ReadDataImpl(params object[] args)
        {
            // Every dimension below is requested in feet, so the offset sums in the checks add
            // like units.
            IVolumeTrapezoidal trap = new HHSolver.Domain.Hydraulics.Volumes.TrapezoidalVolume(OwnerID, ID);
            
            trap.TopElevation = GetDomainElementDoubleValue(Tokens.DataType_Pond, Tokens.Pond.Physical_CollectionName, Tokens.Pond.TrapezoidalType_TopElevation, ID, UnitConversionManager.UnitIndex.Feet);
            trap.TopLength = GetDomainElementDoubleValue(Tokens.DataType_Pond, Tokens.Pond.Physical_CollectionName, Tokens.Pond.TrapezoidalType_TopLength, ID, UnitConversionManager.UnitIndex.Feet);
            trap.TopWidth = GetDomainElementDoubleValue(Tokens.DataType_Pond, Tokens.Pond.Physical_CollectionName, Tokens.Pond.TrapezoidalType_TopWidth, ID, UnitConversionManager.UnitIndex.Feet);
            trap.BottomElevation = GetDomainElementDoubleValue(Tokens.DataType_Pond, Tokens.Pond.Physical_CollectionName, Tokens.Pond.TrapezoidalType_BottomElevation, ID, UnitConversionManager.UnitIndex.Feet);
            trap.BottomLength = GetDomainElementDoubleValue(Tokens.DataType_Pond, Tokens.Pond.Physical_CollectionName, Tokens.Pond.TrapezoidalType_BottomLength, ID, UnitConversionManager.UnitIndex.Feet);
            trap.BottomWidth = GetDomainElementDoubleValue(Tokens.DataType_Pond, Tokens.Pond.Physical_CollectionName, Tokens.Pond.TrapezoidalType_BottomWidth, ID, UnitConversionManager.UnitIndex.Feet);
            trap.WidthOffset = GetDomainElementDoubleValue(Tokens.DataType_Pond, Tokens.Pond.Physical_CollectionName, Tokens.Pond.TrapezoidalType_WidthOffset, ID, UnitConversionManager.UnitIndex.Feet);
            trap.LengthOffset = GetDomainElementDoubleValue(Tokens.DataType_Pond, Tokens.Pond.Physical_CollectionName, Tokens.Pond.TrapezoidalType_LengthOffset, ID, UnitConversionManager.UnitIndex.Feet);
            trap.VerticalIncrement = GetDomainElementDoubleValue(Tokens.DataType_Pond, Tokens.Pond.Physical_CollectionName, Tokens.Pond.TrapezoidalType_VerticalIncrement, ID, UnitConversionManager.UnitIndex.Feet);

            trap.UseVoidSpace = (bool)GetDomainElementValue(Tokens.DataType_Pond, Tokens.Pond.Physical_CollectionName, Tokens.Pond.Physical_UseVoidSpace, ID);
            trap.VoidSpace = GetDomainElementDoubleValue(Tokens.DataType_Pond, Tokens.Pond.Physical_CollectionName, Tokens.Pond.Physical_VoidSpace, ID, UnitConversionManager.UnitIndex.PercentPercent);

            // Infiltration is loaded before validation, through the shared base-class routine.
            LoadInfiltration(ID, trap);

			// The checks are skipped while IsValidating is set, and ValidateImpl then runs them
			// after its own ReadData.
			if (!IsValidating)
			{
				ValidateCriticalData(trap);
			}
			return trap;
        }
        protected override void ValidateImpl(bool isComputing)
        {
            IVolumeTrapezoidal trap = ReadData() as IVolumeTrapezoidal;
            ValidateCriticalData(trap);
        }

        /// <summary>
        /// Each rule is tested on its own, so one trapezoid can raise several errors. In the width
        /// and length rules, a tolerance of 0.0001 is added to the top dimension.
        /// </summary>
        private void ValidateCriticalData(IVolumeTrapezoidal trap)
        {
            // The width rule reports an error when offset plus bottom reaches the padded top
            // width. Example: a TopWidth of 20 gives a limit of 20.0001. An offset of 5 with a
            // bottom of 15 sums to 20 and passes, while a bottom of 15.01 sums to 20.01 and is
            // reported.
            if (trap.WidthOffset + trap.BottomWidth >= trap.TopWidth + 0.0001)
            {
                AddUserNotification((int)CalculationType.Volume, NotificationLevel.Error, Tokens.UserNotification.PondBottomWidthTopOffsetExceedsTopWidth, Tokens.ValidationSource, ID,
                    DomainDataSet.ScenarioManager.ActiveScenarioID, new object[] { trap.WidthOffset, trap.BottomWidth, trap.TopWidth + 0.0001 },
                    new Unit[] { Unit.Feet, Unit.Feet, Unit.Feet }, new string[] { "width", "width", "width" }, -1);
            }

            // This rule uses a strict greater-than, so only a sum above the padded top length is
            // reported. Example: with a TopLength of 20, an offset of 5 and a bottom of 15 pass,
            // while a bottom of 15.01 is reported.
            if (trap.LengthOffset + trap.BottomLength > trap.TopLength + 0.0001)
            {
                AddUserNotification((int)CalculationType.Volume, NotificationLevel.Error, Tokens.UserNotification.PondBottomLengthLeftOffsetExceedsToplength, Tokens.ValidationSource, ID,
                    DomainDataSet.ScenarioManager.ActiveScenarioID, new object[] { trap.LengthOffset, trap.BottomLength, trap.TopLength + 0.0001 },
                    new Unit[] { Unit.Feet, Unit.Feet, Unit.Feet }, new string[] { "length", "width", "width" }, -1);
            }

            // Equal top and bottom elevations pass; only a bottom above the top is an error.
            if (trap.BottomElevation > trap.TopElevation)
            {
                AddUserNotification((int)CalculationType.Volume, NotificationLevel.Error,
                    Tokens.UserNotification.PondBottomElevExceedsTopELev, Tokens.ValidationSource, ID, DomainDataSet.ScenarioManager.ActiveScenarioID,
                    new object[] { trap.BottomElevation, trap.TopElevation },
                    new Unit[] { Unit.Feet, Unit.Feet }, new string[] { "elevation", "elevation" }, -1);
            }

            // A zero or negative vertical increment is an error, and 0.0 is passed as the bound
            // shown to the user.
            if (trap.VerticalIncrement <= 0)
            {
                AddUserNotification((int)CalculationType.Volume, NotificationLevel.Error, "PondVerticalIncrementInvalid", Tokens.ValidationSource, ID,
                    DomainDataSet.ScenarioManager.ActiveScenarioID, new object[] { trap.VerticalIncrement, 0.0 },
                    new Unit[] { Unit.Feet, Unit.Feet }, new string[] { "elevation", "elevation" }, -1);
            }
        }
        #endregion
    }
}
