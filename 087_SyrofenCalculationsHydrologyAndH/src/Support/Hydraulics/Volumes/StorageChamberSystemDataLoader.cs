/*
 * Loads a storage chamber support element (type 124) into a StorageChamberSystem and validates it.
 * ReadDataImpl first reads the fields shared by every shape. It then reads StorageChamberType and
 * hands off to the single loader for that shape, which fills only that shape's dimensions or
 * curve. ValidateImpl reads the data again, applies the shared checks and then runs the checks for
 * the same shape through a matching switch. Lengths are requested in feet, full area in square
 * feet and the multiplier without units. Errors are raised as user notifications, not exceptions.
 */
using System;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Support.Hydraulics.Volumes;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading.Library;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using UnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex;

namespace Syrofen.Calculations.HydrologyAndHydraulics.Loading.Support.Hydraulics.Volumes
{
	public class StorageChamberSystemDataLoader : HHDomainElementLoaderBase
	{
		const int StorageChamberElementType = 124;
		const int ParentElementType = 7;
		const string StorageChamberTypeName = "StorageChamber";

		public StorageChamberSystemDataLoader(int ownerId, int id,
			IDomainDataSet domainDataSet,
			INumericalEngineInput engineInput,
			IDataLoaderCache dataLoaderCache)
			: base(ownerId, id, domainDataSet, engineInput, dataLoaderCache)
		{
		}

		/// <summary>
		/// When ID is 0, no chamber is selected; the error is filed against parent type 7 and null
		/// is returned, so no partial chamber reaches the solver.
		/// </summary>
		protected override IHHElement ReadDataImpl(params object[] args)
		{
			if (ID == 0)
			{
				AddUserNotification(ParentElementType, NotificationLevel.Error,
					"ElementNotSelected",
					PreCalculationSource,
					ID,
					EngineInput.ActiveScenario,
					TextManager.Current["StorageChamberSystemType_StorageChamberID"]);

				return null;
			}

			var chamber = new StorageChamberSystem(OwnerID, ID);

			// Common data goes first because it does not depend on the shape; LoadStorageChamber
			// then adds the fields specific to the shape.
			LoadCommonData(chamber);
			LoadStorageChamber(chamber);

			return chamber;
		}

		protected override void ValidateImpl(bool isComputing)
		{
			// If ReadData returned null because no chamber was selected, the error has already
			// been reported there, so there is nothing further to check.
			IStorageChamberSystem chamber = ReadData() as IStorageChamberSystem;
			if (chamber == null)
			{
				return;
			}
			ValidateCriticalData(chamber);
		}

		/// <summary>
		/// Effective length and wall thickness must exceed zero for every shape. The start and end
		/// section lengths are checked only when SectionLengthVaries is set. The storage multiplier
		/// is checked for every type except VolumerPerLength.
		/// </summary>
		void ValidateCriticalData(IStorageChamberSystem chamber)
		{
			AddUserNotification(
				ValidationLibrary.CheckIfGreaterThanZero(chamber.EffectiveLength, "StorageChamber_EffectiveLength", StorageChamberElementType, ID, EngineInput));

			// This uses the general greater-than check against 0 in feet, with the "length_short"
			// format, rather than CheckIfGreaterThanZero.
			AddUserNotification(
				ValidationLibrary.CheckIfGreaterThan(chamber.WallThickness, "PipeStorage_Thickness", StorageChamberElementType, ID, 0, Unit.Feet, "length_short", EngineInput));

			if (chamber.SectionLengthVaries)
			{
				AddUserNotification(
					ValidationLibrary.CheckIfGreaterThanZero(chamber.StartSectionLength, "StorageChamber_StartSectionLength", StorageChamberElementType, ID, EngineInput));
				AddUserNotification(
					ValidationLibrary.CheckIfGreaterThanZero(chamber.EndSectionLength, "StorageChamber_EndSectionLength", StorageChamberElementType, ID, EngineInput));
			}

			if (chamber.StorageChamberType != StorageChamberType.VolumerPerLength)
			{
				AddUserNotification(
					ValidationLibrary.CheckIfGreaterThanZero(chamber.StorageMultiplier, "StorageChamber_StorageMultiplier", StorageChamberElementType, ID, EngineInput));
			}

			// A type with no case here gets only the shared checks above.
			switch (chamber.StorageChamberType)
			{
				case StorageChamberType.Circular:
					ValidateCircular(chamber);
					break;
				case StorageChamberType.Box:
					ValidateBox(chamber);
					break;
				case StorageChamberType.LevelWidth:
					ValidateLevelWidth(chamber);
					break;
				case StorageChamberType.PipeArch:
					ValidatePipeArch(chamber);
					break;
				case StorageChamberType.VolumerPerLength:
					ValidateDepthVolumeCurve(chamber);
					break;
			}

		}

		void ValidateBox(IStorageChamberSystem chamber)
		{
			AddUserNotification(
				ValidationLibrary.CheckIfGreaterThanZero(chamber.Rise, "PipeStorage_Rise", StorageChamberElementType, ID, EngineInput));

			AddUserNotification(
				ValidationLibrary.CheckIfGreaterThanZero(chamber.Span, "PipeStorage_Span", StorageChamberElementType, ID, EngineInput));
		}

		void ValidateCircular(IStorageChamberSystem chamber)
		{
			AddUserNotification(
				ValidationLibrary.CheckIfGreaterThanZero(chamber.Diameter, "CircularPipeStorageType_Diameter", StorageChamberElementType, ID, EngineInput));
		}

		void ValidatePipeArch(IStorageChamberSystem chamber)
		{
			AddUserNotification(
				ValidationLibrary.CheckIfGreaterThanZero(chamber.Rise, "PipeStorage_Rise", StorageChamberElementType, ID, EngineInput));
			AddUserNotification(
				ValidationLibrary.CheckIfGreaterThanZero(chamber.Span, "PipeStorage_Span", StorageChamberElementType, ID, EngineInput));
			AddUserNotification(
				ValidationLibrary.CheckIfGreaterThanZero(chamber.CornerRadius, "ArchPipeStorageType_CornerRadius", StorageChamberElementType, ID, EngineInput));
			AddUserNotification(
				ValidationLibrary.CheckIfGreaterThanZero(chamber.BottomRadius, "ArchPipeStorageType_BottomRadius", StorageChamberElementType, ID, EngineInput));
			AddUserNotification(
				ValidationLibrary.CheckIfGreaterThanZero(chamber.FullArea, "ArchPipeStorageType_FullArea", StorageChamberElementType, ID, EngineInput));
			AddUserNotification(
				ValidationLibrary.CheckIfGreaterThanZero(chamber.BottomDistance, "ArchPipeStorageType_BottomDistance", StorageChamberElementType, ID, EngineInput));
			AddUserNotification(
				ValidationLibrary.CheckIfGreaterThanZero(chamber.TopRadius, "ArchPipeStorageType_TopRadius", StorageChamberElementType, ID, EngineInput));
		}

		void ValidateLevelWidth(IStorageChamberSystem chamber)
		{
			// A level-width curve with 0 or 1 points is rejected; at least two points are needed.
			if (chamber.LevelWidthCurve.Count <= 1)
			{
				AddUserNotification(StorageChamberElementType, NotificationLevel.Error, "CurveHasTooFewPoints",
					PreCalculationSource, ID, EngineInput.ActiveScenario, TextManager.Current["LevelWidthCurve"], "2");
			}
		}

		void ValidateDepthVolumeCurve(IStorageChamberSystem chamber)
		{
			// Only an empty depth-volume curve triggers this error here.
			if (chamber.DepthVolumePerLengthCurve.Count == 0)
			{
				AddUserNotification(StorageChamberElementType, NotificationLevel.Error, "CurveHasTooFewPoints",
					PreCalculationSource, ID, EngineInput.ActiveScenario, TextManager.Current["DepthVolumePerLengthCurve"], "2");
			}
		}

		void LoadCommonData(StorageChamberSystem chamber)
		{
			chamber.EffectiveLength = GetSupportElementDoubleValue(StorageChamberTypeName, "StorageChamber_EffectiveLength", ID, UnitIndex.Feet);
			chamber.StorageMultiplier = GetSupportElementDoubleValue(StorageChamberTypeName, "StorageChamber_StorageMultiplier", ID, UnitIndex.None);
			chamber.DefaultSpacing = GetSupportElementDoubleValue(StorageChamberTypeName, "StorageChamber_DefaultSpacing", ID, UnitIndex.Feet);
			// The direct casts assume the stored value is a bool or string; another type throws
			// InvalidCastException.
			chamber.SectionLengthVaries = (bool)GetSupportElementValue(StorageChamberTypeName, "StorageChamber_SectionLengthVaries", ID);
			chamber.StartSectionLength = GetSupportElementDoubleValue(StorageChamberTypeName, "StorageChamber_StartSectionLength", ID, UnitIndex.Feet);
			chamber.EndSectionLength = GetSupportElementDoubleValue(StorageChamberTypeName, "StorageChamber_EndSectionLength", ID, UnitIndex.Feet);
			chamber.Manufacturer = (string)GetSupportElementValue(StorageChamberTypeName, "StorageChamber_Manufacturer", ID);
			chamber.Website = (string)GetSupportElementValue(StorageChamberTypeName, "StorageChamber_Website", ID);
		}

		void LoadStorageChamber(StorageChamberSystem chamber)
		{
			chamber.StorageChamberType = (StorageChamberType)GetSupportElementValue(StorageChamberTypeName, "StorageChamberType", ID);

			// A chamber type with no case leaves every shape field at its default.
			switch (chamber.StorageChamberType)
			{
				case StorageChamberType.Circular:
					LoadCircular(chamber);
					break;
				case StorageChamberType.Box:
					LoadBox(chamber);
					break;
				case StorageChamberType.LevelWidth:
					LoadLevelWidth(chamber);
					break;
				case StorageChamberType.PipeArch:
					LoadArchPipe(chamber);
					break;
				case StorageChamberType.VolumerPerLength:
					LoadVolumePerLength(chamber);
					break;
			}
		}

		void LoadCircular(StorageChamberSystem chamber)
		{
			chamber.Diameter = GetSupportElementDoubleValue(StorageChamberTypeName, "CircularPipeStorageType_Diameter", ID, UnitIndex.Feet);
			chamber.WallThickness = GetSupportElementDoubleValue(StorageChamberTypeName, "PipeStorage_Thickness", ID, UnitIndex.Feet);
		}

		void LoadBox(StorageChamberSystem chamber)
		{
			chamber.Rise = GetSupportElementDoubleValue(StorageChamberTypeName, "PipeStorage_Rise", ID, UnitIndex.Feet);
			chamber.Span = GetSupportElementDoubleValue(StorageChamberTypeName, "PipeStorage_Span", ID, UnitIndex.Feet);
			chamber.WallThickness = GetSupportElementDoubleValue(StorageChamberTypeName, "PipeStorage_Thickness", ID, UnitIndex.Feet);
		}

		void LoadLevelWidth(StorageChamberSystem chamber)
		{
			// The curve is read row by row from the collection manager. Each row becomes one
			// LevelWidth in stored order, with no sorting or order check.
			var supportElement = GetSupportElementValue(StorageChamberTypeName, "LevelWidthCurve", ID) as ICollectionFieldListManager;

			IUnitizedField levelField = supportElement.Field("LevelWidthCurve_Level") as IUnitizedField;
			IUnitizedField widthField = supportElement.Field("LevelWidthCurve_Width") as IUnitizedField;
			IUnitizedField outerWidthField = supportElement.Field("LevelWidthCurve_OuterWidth") as IUnitizedField;

			for (int i = 0; i < supportElement.Count; i++)
			{
				double level = levelField.GetDoubleValue(i);
				double width = widthField.GetDoubleValue(i);
				double outerWidth = outerWidthField.GetDoubleValue(i);

				chamber.LevelWidthCurve.Add(new LevelWidth(level, width, outerWidth));
			}

			// Wall thickness is read after the curve; the Circular, Box and PipeArch loaders also
			// set it.
			chamber.WallThickness = GetSupportElementDoubleValue(StorageChamberTypeName, "PipeStorage_Thickness", ID, UnitIndex.Feet);
		}

		void LoadArchPipe(StorageChamberSystem chamber)
		{
			chamber.FullArea = GetSupportElementDoubleValue(StorageChamberTypeName, "ArchPipeStorageType_FullArea", ID, UnitIndex.SquareFeet);
			chamber.BottomRadius = GetSupportElementDoubleValue(StorageChamberTypeName, "ArchPipeStorageType_BottomRadius", ID, UnitIndex.Feet);
			chamber.CornerRadius = GetSupportElementDoubleValue(StorageChamberTypeName, "ArchPipeStorageType_CornerRadius", ID, UnitIndex.Feet);
			chamber.BottomDistance = GetSupportElementDoubleValue(StorageChamberTypeName, "ArchPipeStorageType_BottomDistance", ID, UnitIndex.Feet);
			chamber.TopRadius = GetSupportElementDoubleValue(StorageChamberTypeName, "ArchPipeStorageType_TopRadius", ID, UnitIndex.Feet);
			chamber.Rise = GetSupportElementDoubleValue(StorageChamberTypeName, "PipeStorage_Rise", ID, UnitIndex.Feet);
			chamber.Span = GetSupportElementDoubleValue(StorageChamberTypeName, "PipeStorage_Span", ID, UnitIndex.Feet);
			chamber.WallThickness = GetSupportElementDoubleValue(StorageChamberTypeName, "PipeStorage_Thickness", ID, UnitIndex.Feet);
		}

		void LoadVolumePerLength(StorageChamberSystem chamber)
		{
			var supportElement = GetSupportElementValue(StorageChamberTypeName, "DepthVolumePerLengthCurve", ID) as ICollectionFieldListManager;

			IUnitizedField depthField = supportElement.Field("DepthVolumePerLengthCurve_Depth") as IUnitizedField;
			IUnitizedField volumeField = supportElement.Field("DepthVolumePerLengthCurve_VolumePerLength") as IUnitizedField;

			// An order failure is only reported, under the hydraulics source. Loading continues,
			// so the curve keeps its stored row order.
			if (!CollectionValidationLibrary.ValidateSortedFieldCounterFieldCollectionOrder(supportElement, depthField, null))
			{
				AddUserNotification(StorageChamberElementType, NotificationLevel.Error, "DepthVolumeDepthsNotIncreasing", HydraulicsValidationSource, ID, EngineInput.ActiveScenario);
			}

			// Each row pairs a depth with a volume per length; for example, rows (0, 0) and (1,
			// 2.5) give two points.
			for (int i = 0; i < supportElement.Count; i++)
			{
				double depth = depthField.GetDoubleValue(i);
				double volume = volumeField.GetDoubleValue(i);

				chamber.DepthVolumePerLengthCurve.Add(new DepthVolumePerLength(depth, volume));
			}

			// This shape stores a maximum width instead of a wall thickness.
			chamber.MaximumWidth = GetSupportElementDoubleValue(StorageChamberTypeName, "VolumePerLengthStorageType_MaximumWidth", ID, UnitIndex.Feet);
		}
	}
}
