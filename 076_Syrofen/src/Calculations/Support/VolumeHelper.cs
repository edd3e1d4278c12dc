using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Calculations.Support
{
	/// <summary>
	/// Summary description for VolumeHelper.
	/// </summary>
	public class VolumeHelper
	{
		private IDomainDataSet _DataSet;
		private IField _OperationRangeTypeField;
		private IField _BaseElevationField;
		private IField _MinElevationField;
		private IField _MaxElevationField;
		private IField _MinLevelField;
		private IField _MaxLevelField;
		private IField _VariableVolumeField;
		private IField _TotalActiveVolumeField;
		private double SmallValue = 0.0001;

		/// <summary>
		/// This is the constructor for the class.
		/// </summary>
		/// <param name="dataSet">The current dataset</param>
		public VolumeHelper(IDomainDataSet dataSet)
		{
			_DataSet = dataSet;
			InitializeFields();
		}

		/// <summary>
		/// This method initializes the needed fields for the class.
		/// </summary>
		private void InitializeFields()
		{
			_OperationRangeTypeField = GetField("OperatingRangeType");
			_BaseElevationField = GetField("Physical_TankBaseElevation");
			_MinElevationField = GetField("Physical_TankMinimumElevation");
			_MaxElevationField = GetField("Physical_TankMaximumElevation");
			_MinLevelField = GetField("Physical_TankMinimumLevel");
			_MaxLevelField = GetField("Physical_TankMaximumLevel");			
			_VariableVolumeField = GetField("DepthRatioVolumeRatioCurve");
			_TotalActiveVolumeField = GetField("VariableAreaTankSectionType_TotalActiveVolume");
		}

		/// <summary>
		/// This function will convert the variable volume data to an elevation
		/// vs volume curve.
		/// </summary>
		/// <param name="id">The id of the node we will calculate the volume table for.</param>
		/// <param name="elevationUnit">The elevation unit to give the results in.</param>
		/// <param name="volumeUnit">The volume unit to give the results in.</param>
		/// <param name="elevations">Out Parameter - The elevations.</param>
		/// <param name="volumes">Out Parameter - The corresponding volumes.</param>
		/// <param name="totalActiveVolume">Out Parameter - The total active volume.</param>
		public void GetElevationVolumeCurveFromVariableVolume(int id, UnitConversionManager.UnitIndex elevationUnit, UnitConversionManager.UnitIndex volumeUnit, 
			out double[] elevations, out double[] volumes, out double totalActiveVolume)
		{
			// The total active volume is read after the unit is set on its field, so it comes
			// back in the requested volume unit.
			SetVolumeUnit(volumeUnit);
			totalActiveVolume = (double) _TotalActiveVolumeField.GetValue(id);			
			// Each row of this collection is one point of the depth ratio to volume ratio curve
			// for the tank.
			ICollectionFieldListManager variableVolumeListManager = (ICollectionFieldListManager) _VariableVolumeField.GetValue(id);
			int count = variableVolumeListManager.Count;

			// The working units must be set before any elevation or level is read below, or the
			// values come back in the fields' previous units.
			SetElevationUnit(elevationUnit);
			SetVolumeUnit(volumeUnit);

			// A single point cannot form a curve, so zero or one rows give two empty arrays rather
			// than a one-point table.
			if(count > 1)
			{
				OperatingRangeTypeEnum opRange = (OperatingRangeTypeEnum) _OperationRangeTypeField.GetValue(id);

				double minElev = 0;
				double maxElev = 0;

				// Any operating range type other than these two leaves both bounds at zero, so the
				// curve starts at elevation zero.
				switch(opRange)
				{
					// Element = Level
					case OperatingRangeTypeEnum.OperatingRange_ElevationType:
						minElev = (double) _MinElevationField.GetValue(id);
						maxElev = (double) _MaxElevationField.GetValue(id);
						break;
	
					// Level = Level
					case OperatingRangeTypeEnum.OperatingRange_LevelType:
						double elev = (double) _BaseElevationField.GetValue(id);
						double lvl1 = (double) _MinLevelField.GetValue(id);
						double lvl2 = (double) _MaxLevelField.GetValue(id);

						// In level mode the levels are depths above the base, e.g. base 100,
						// levels 2 and 8 give elevations 102 to 108.
						minElev = elev + lvl1;
						maxElev = elev + lvl2;
						break;
				}
				double range = maxElev - minElev;

				// A zero or inverted range would flatten every elevation onto the minimum, so the
				// depth ratios are used unscaled instead, as if the range were 1.
				if(range < SmallValue)
					range = 1;

				// Likewise, a zero or negative volume falls back to 1, so the volume ratios come
				// back unscaled and the out parameter reports 1.
				if(totalActiveVolume < SmallValue)
					totalActiveVolume = 1;

				IField depthRatioField = variableVolumeListManager.Field("DepthRatioVolumeRatioCurve_DepthRatio");
				IField volumeRatioField = variableVolumeListManager.Field("DepthRatioVolumeRatioCurve_VolumeRatio");

				elevations = new double[count];
				volumes = new double[count];

				for(int i = 0; i < count; i++)
				{
					double depthRatio = (double)depthRatioField.GetValue(i);
					double volumeRatio = (double)volumeRatioField.GetValue(i);
					// Ratios scale linearly, e.g. depth ratio 0.5 over a range of 6 is 3 above the
					// minimum elevation; volume ratio 0.5 of 1000 is 500.
					double elevation = depthRatio * range;
					double volume1 = volumeRatio * (totalActiveVolume);

					elevations[i] = elevation + minElev;
					volumes[i] = volume1;
				}
			}
			else
			{
				elevations = new double[0];
				volumes = new double[0];
			}
		}

		/// <summary>
		/// This method will set the volume unit.
		/// </summary>
		/// <param name="volumeUnit">The volume unit</param>
		private void SetVolumeUnit(UnitConversionManager.UnitIndex volumeUnit)
		{
			((IUnitizedField)_TotalActiveVolumeField).WorkingUnitIndex = volumeUnit;
		}

		/// <summary>
		/// This method will set the elevation unit.
		/// </summary>
		/// <param name="elevationUnit">The elevation unit</param>
		private void SetElevationUnit(UnitConversionManager.UnitIndex elevationUnit)
		{
			// Base Elevation
			((IUnitizedField)_BaseElevationField).WorkingUnitIndex = elevationUnit;

			// Element = Level
			((IUnitizedField)_MinElevationField).WorkingUnitIndex = elevationUnit;
			((IUnitizedField)_MaxElevationField).WorkingUnitIndex = elevationUnit;

			// Level = Level
			((IUnitizedField)_MinLevelField).WorkingUnitIndex = elevationUnit;
			((IUnitizedField)_MaxLevelField).WorkingUnitIndex = elevationUnit;
		}

		/// <summary>
		/// Convenience method for getting a field-value
		/// </summary>
		/// <param name="label">The label of the requested Field.</param>
		/// <returns>The requested Field</returns>
		private IField GetField(string label) 
		{
			// Every field is taken from the tank element type of the physical alternative, so this
			// helper serves tank data only.
			return _DataSet.FieldManager.DomainElementField(label, (int) AlternativeType.PhysicalAlternative, (int)DomainElementType.IdahoTankElementManager);
		}
	}
}
