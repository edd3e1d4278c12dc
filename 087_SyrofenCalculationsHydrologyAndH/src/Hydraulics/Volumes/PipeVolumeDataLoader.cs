/*
 * Builds a pipe-shaped volume element for one pond from its domain data and checks that its
 * geometry is usable. ReadDataImpl creates the pipe and fills in the inverts, barrel length,
 * diameter, barrel count, slice width, vertical increment and void-space settings. It then loads
 * infiltration through the base class and runs ValidateCriticalData unless the loader is
 * validating. ValidateImpl reads the data again and runs the same checks. A failed check adds an
 * Error notification, but the element is still returned.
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
	public class PipeVolumeDataLoader : VolumeDataLoaderBase
	{
		public PipeVolumeDataLoader(int ownerId, int id, IDomainDataSet domainDataSet, INumericalEngineInput engineInput, IDataLoaderCache dataLoaderCache)
			: base(ownerId, id, domainDataSet, engineInput, dataLoaderCache)
		{
		}

		public override CalculationType GetCalculationType()
		{
			return CalculationType.Volume;
		}

		/// <summary>
		/// Adds one to the Volume count in the shared configuration, matching the type that
		/// GetCalculationType reports.
		/// </summary>
		public override void IncrementCalculationCount(ICalculationTypeConfiguration configuration)
		{
			configuration.IncrementCountFor(CalculationType.Volume);
		}

		protected override IHHElement ReadDataImpl(params object[] args)
		{
			IVolumePipe pipe = new HHSolver.Domain.Hydraulics.Volumes.PipeVolume(OwnerID, ID);

			// Elevations and lengths are all requested in feet, so every comparison in
			// ValidateCriticalData works in one unit.
			pipe.UpstreamInvert = GetDomainElementDoubleValue(Tokens.DataType_Pond, Tokens.Pond.Physical_CollectionName, Tokens.Pond.PipeType_UpstreamInvert, ID, UnitConversionManager.UnitIndex.Feet);
			pipe.DownstreamInvert = GetDomainElementDoubleValue(Tokens.DataType_Pond, Tokens.Pond.Physical_CollectionName, Tokens.Pond.PipeType_DownstreamInvert, ID, UnitConversionManager.UnitIndex.Feet);
			pipe.BarrelLength = GetDomainElementDoubleValue(Tokens.DataType_Pond, Tokens.Pond.Physical_CollectionName, Tokens.Pond.PipeType_Length, ID, UnitConversionManager.UnitIndex.Feet);
			pipe.Diameter = GetDomainElementDoubleValue(Tokens.DataType_Pond, Tokens.Pond.Physical_CollectionName, Tokens.Pond.PipeType_PipeDiameter, ID, UnitConversionManager.UnitIndex.Feet);
			// The barrel count and the void-space flag are cast straight from the raw domain
			// value, without a unit conversion.
			pipe.NumberOfBarrels = (int)GetDomainElementValue(Tokens.DataType_Pond, Tokens.Pond.Physical_CollectionName, Tokens.Pond.PipeType_NumberOfBarrels, ID);
			pipe.SliceWidth = GetDomainElementDoubleValue(Tokens.DataType_Pond, Tokens.Pond.Physical_CollectionName, Tokens.Pond.PipeType_SliceWidth, ID, UnitConversionManager.UnitIndex.Feet);
			pipe.VerticalIncrement = GetDomainElementDoubleValue(Tokens.DataType_Pond, Tokens.Pond.Physical_CollectionName, Tokens.Pond.PipeType_VeritcalIncrement, ID, UnitConversionManager.UnitIndex.Feet);

			
			pipe.UseVoidSpace = (bool)GetDomainElementValue(Tokens.DataType_Pond, Tokens.Pond.Physical_CollectionName, Tokens.Pond.Physical_UseVoidSpace, ID);
			pipe.VoidSpace = GetDomainElementDoubleValue(Tokens.DataType_Pond, Tokens.Pond.Physical_CollectionName, Tokens.Pond.Physical_VoidSpace, ID, UnitConversionManager.UnitIndex.PercentPercent);
			

			// Infiltration is loaded after the geometry and before validation, using the shared
			// base-class routine.
			LoadInfiltration(ID, pipe);
			

			// The checks are skipped while IsValidating is set, and ValidateImpl runs them itself
			// after its own ReadData call.
			if (!IsValidating)
			{
				ValidateCriticalData(pipe);
			}


			return pipe;
		}
		protected override void ValidateImpl(bool isComputing)
		{
			// The returned element is cast back to the pipe interface so that the same
			// ValidateCriticalData can inspect it.
			IVolumePipe pipe = ReadData() as IVolumePipe;
			ValidateCriticalData(pipe);
		}

		/// <summary>
		/// Every rule is tested, so one pipe can report several errors; each failure adds one Error
		/// notification that carries the offending values with their units and labels.
		/// </summary>
		protected void ValidateCriticalData(IVolumePipe pipe)
		{
			if (pipe.UpstreamInvert < pipe.DownstreamInvert)
			{
				AddUserNotification((int)CalculationType.Volume, NotificationLevel.Error, "PondUpstreamInvertLessDownstreamInvert", Tokens.ValidationSource, ID,
						   DomainDataSet.ScenarioManager.ActiveScenarioID, new object[] { pipe.UpstreamInvert, pipe.DownstreamInvert },
						   new Unit[] { Unit.Feet, Unit.Feet }, new string[] { "elevation", "elevation" }, -1);
			}

			// The barrel must be at least as long as the vertical drop, less a tolerance of
			// 0.00044 ft. Example: inverts of 10.0 and 5.0 give a limit of 4.99956, so a length of
			// 4.9996 passes, while 4.9 is reported with that limit as its second value.
			if (pipe.BarrelLength < (pipe.UpstreamInvert - pipe.DownstreamInvert - 0.00044))
			{
				AddUserNotification((int)CalculationType.Volume, NotificationLevel.Error, "PondLengthLessDifferenceUpstreamDownstreamInverts", Tokens.ValidationSource, ID, DomainDataSet.ScenarioManager.ActiveScenarioID,
															new object[] { pipe.BarrelLength, (pipe.UpstreamInvert - pipe.DownstreamInvert - 0.00044) },
															new Unit[] { Unit.Feet, Unit.Feet }, new string[] { "length", "length" }, -1);
			}
			// Diameter, slice width and vertical increment must each be strictly positive; zero
			// counts as invalid, and 0.0 is passed as the bound shown to the user.
			if (pipe.Diameter <= 0)
			{
				AddUserNotification((int)CalculationType.Volume, NotificationLevel.Error, "PondDiameterInvalid", Tokens.ValidationSource, ID, DomainDataSet.ScenarioManager.ActiveScenarioID,
															new object[] { pipe.Diameter, 0.0 },
															new Unit[] { Unit.Feet, Unit.Feet }, new string[] { "diameter", "diameter" }, -1);
			}
			if (pipe.SliceWidth <= 0)
			{
				AddUserNotification((int)CalculationType.Volume, NotificationLevel.Error, "PondSliceWidthInvalid", Tokens.ValidationSource, ID, DomainDataSet.ScenarioManager.ActiveScenarioID,
															new object[] { pipe.SliceWidth, 0.0 },
															new Unit[] { Unit.Feet, Unit.Feet }, new string[] { "width", "width" }, -1);
			}
			if (pipe.VerticalIncrement <= 0)
			{
				AddUserNotification((int)CalculationType.Volume, NotificationLevel.Error, "PondVerticalIncrementInvalid", Tokens.ValidationSource, ID, DomainDataSet.ScenarioManager.ActiveScenarioID,
															new object[] { pipe.VerticalIncrement, 0.0 },
															new Unit[] { Unit.Feet, Unit.Feet }, new string[] { "width", "width" }, -1);
			}

		}
	}
}
