/*
 * Computes wet-well stored volume from tank data held in the physical alternative.
 * InitializeValues reads the tank section type and sets an invert elevation, and every depth is
 * measured from that invert. Circular, non-circular, constant and volume-function sections are
 * solved directly, either as depth times area or as an integrated power function of depth.
 * Depth-area and variable-area sections walk the tank's depth-area curve, with each segment's
 * volume taken from the frustum formula at 100 percent void. The cached area and equation terms
 * are reset to -1 at the start of every Solve.
 */
using System;
using Syrofen.Calculations.StormSewer.Support;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Calculations.Support
{
	public class CalculatedWetWellStorageResult : CalculatedStorageResult
	{
		#region Constructor

		public CalculatedWetWellStorageResult(IDomainDataSet project)
			:base(project, DomainElementType.WetWellElementManager)
		{
			DomainElementType wetWellType = DomainElementType.WetWellElementManager;
			WET_WELL_TYPE_FLD = FieldCache.AddField("TankSection", AlternativeType.PhysicalAlternative, wetWellType);
			WET_WELL_BASE_FLD = FieldCache.AddField("Physical_TankBaseElevation", AlternativeType.PhysicalAlternative, wetWellType);
			WET_WELL_OP_RANGE_FLD = FieldCache.AddField("OperatingRangeType", AlternativeType.PhysicalAlternative, wetWellType);
			WET_WELL_CONSTANT_FLD = FieldCache.AddField("VolumeFunctionTankSectionType_Constant", AlternativeType.PhysicalAlternative, wetWellType);
			WET_WELL_EXPONENT_FLD = FieldCache.AddField("VolumeFunctionTankSectionType_Exponent", AlternativeType.PhysicalAlternative, wetWellType);
			WET_WELL_COEFF_FLD = FieldCache.AddField("VolumeFunctionTankSectionType_Coefficient", AlternativeType.PhysicalAlternative, wetWellType);
			WET_WELL_DEPTH_AREA_CURVE_FLD = FieldCache.AddField("TankDepthAreaCurve", AlternativeType.PhysicalAlternative, wetWellType);
			// The average area and the minimum elevation and level are read in square meters and
			// meters. The curve's depth and area fields get the same working units in
			// InitializeCollectionFields.
			WET_WELL_CONSTANT_AREA_FLD = FieldCache.AddField("NonCircularTankSectionType_TankAverageArea", AlternativeType.PhysicalAlternative, wetWellType, UnitConversionManager.UnitIndex.SquareMeters);
			WET_WELL_MIN_ELEV_FLD = FieldCache.AddField("Physical_TankMinimumElevation", AlternativeType.PhysicalAlternative, wetWellType, UnitConversionManager.UnitIndex.Meters);
			WET_WELL_MIN_LEVEL_FLD = FieldCache.AddField("Physical_TankMinimumLevel", AlternativeType.PhysicalAlternative, wetWellType, UnitConversionManager.UnitIndex.Meters);
			WET_WELL_DIAMETER_FLD = FieldCache.AddField("CircularTankSectionType_TankDiameter", AlternativeType.PhysicalAlternative, wetWellType);
		}
		#endregion

		#region Overridden methods
		/// <summary>
		/// This resets the cached terms on each Solve so a previous element's values are not
		/// reused. The value -1 matches NO_VALUE and means "not yet read".
		/// </summary>
		protected override void InitializeFields()
		{
			m_Area = -1;
			m_EquationExponent = -1;
			m_EquationConstant = -1;
			m_EquationCoefficient = -1;
		}

		/// <summary>
		/// Only the table path calls this, and Count becomes the number of rows in the depth-area
		/// curve. Directly solved types get 0.
		/// </summary>
		protected override void InitializeCount()
		{
			switch(m_VolumeType)
			{
				case TankSectionType.CircularTankSectionType:
				case TankSectionType.NonCircularTankSectionType:
				case TankSectionType.Constant:
				case TankSectionType.VolumeFunctionTankSectionType:
					Count = 0;
					break;
				case TankSectionType.DepthAreaTankSectionType:
					Count = m_DepthAreaCurve.Count;
					break;
				case TankSectionType.VariableAreaTankSectionType:
					// IsDirectlySolvable also routes it to the table path, over the same curve.
					Count = m_DepthAreaCurve.Count;
					break;
				default:
					Count = 0;
					break;
			} // switch(m_VolumeType)
		}

		protected override double GetVolumeAtElevation(int elementID, int scenarioID, double elevation)
		{
			double depth = 0;
			switch(m_VolumeType)
			{
				case TankSectionType.NonCircularTankSectionType:
				{
					// The area is read once per Solve and reused for further elevations in the
					// same array solve.
					if ( m_Area == -1)
						m_Area = (double) FieldCache[WET_WELL_CONSTANT_AREA_FLD].GetValue(ElementID);
					depth = elevation - m_doubleInvert;
					return depth*m_Area;
				}
				case TankSectionType.CircularTankSectionType:
				{
					if ( m_Area == -1)
					{
						// The area is pi * d^2 / 4. For example, d = 2 gives about 3.1416, and the
						// volume is depth times that area.
						double intDiameter = (double) FieldCache[WET_WELL_DIAMETER_FLD].GetValue(ElementID);
						m_Area =  Math.PI * intDiameter  * intDiameter / 4;
					}
					depth = elevation - m_doubleInvert;
					return depth*m_Area;
				}

				case TankSectionType.Constant:
				case TankSectionType.VolumeFunctionTankSectionType:
				
				{
					// The exponent doubles as the "not yet read" marker, so all three equation
					// terms are loaded together on the first elevation.
					if (m_EquationExponent == -1)
					{
						m_EquationExponent = (double) FieldCache[WET_WELL_EXPONENT_FLD].GetValue(ElementID);
						m_EquationConstant = (double) FieldCache[WET_WELL_CONSTANT_FLD].GetValue(ElementID);
						m_EquationCoefficient = (double) FieldCache[WET_WELL_COEFF_FLD].GetValue(ElementID);

						// Only the volume-function type passes its coefficient and constant
						// through the external unit conversion between SI and US customary, which
						// also takes the exponent. The Constant type uses the stored values as
						// they are.
						if (m_VolumeType == TankSectionType.VolumeFunctionTankSectionType)
							Garvivik.Tools.SwmmInputBuilder.SwmmInputCalculator.ConvertStorageFunctionUnits(
								 UnitConversionManager.UnitSystemIndex.Si, UnitConversionManager.UnitSystemIndex.UsCustomary,
								ref m_EquationCoefficient, ref m_EquationConstant, m_EquationExponent);
				
					}
					depth = elevation - m_doubleInvert;
					// The volume integrates an area a*d^b + c over depth, giving a/(b+1)*d^(b+1) +
					// c*d. Example: a=2, b=1, c=3, d=2 gives 1*4 + 6 = 10. A stored exponent of -1
					// takes the log branch, a*ln(d) + c*d, and the terms are then re-read on every
					// call.
					if (m_EquationExponent != -1)
					{
						return ((((1.0/(m_EquationExponent+1)) * m_EquationCoefficient) * (Math.Pow(depth, m_EquationExponent+1))) +
							(m_EquationConstant * depth));
					}
					else
					{
						return (m_EquationCoefficient * (Math.Log(depth)) + (m_EquationConstant*depth));
					}
				}
				// Unknown section types reach here through IsDirectlySolvable's default of true
				// and give volume 0. The two curve types never reach here from Solve.
				default:
					return 0;
			}
		}

		/// <summary>
		/// A curve depth is converted to an elevation by adding the invert set in InitializeInvert.
		/// </summary>
		protected override double GetElevationAtIndex(int index)
		{
			double depth = (double) m_DepthField.GetValue(index);
			return depth + m_doubleInvert;
		}

		/// <summary>
		/// This gives the volume of the segment from row index-1 to row index, so index must be at
		/// least 1, as the base loop ensures.
		/// </summary>
		protected override double GetVolumeAtIndex(int index)
		{
			double area1 = (double) m_AreaField.GetValue(index-1);
			double area2 = (double) m_AreaField.GetValue(index);

			double el1 = (double) m_DepthField.GetValue(index-1) + m_doubleInvert;
			double el2 = (double) m_DepthField.GetValue(index) + m_doubleInvert;

			return SolveForVolumeFromArea(el1, el2, area1, area2, 100);
		}
		protected override void InitializeCollectionFields()
		{
			// The curve is fetched for the current element on every table-path Solve. Its depth
			// and area fields are then switched to meters and square meters.
			m_DepthAreaCurve = (ICollectionFieldListManager)FieldCache[WET_WELL_DEPTH_AREA_CURVE_FLD].GetValue(ElementID);
			m_DepthField = m_DepthAreaCurve.Field("TankDepthAreaCurve_Depth");
			((IUnitizedField)m_DepthField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Meters;
			m_AreaField = m_DepthAreaCurve.Field("TankDepthAreaCurve_Area");
			((IUnitizedField)m_AreaField).WorkingUnitIndex = UnitConversionManager.UnitIndex.SquareMeters;
		}

		/// <summary>
		/// A fixed 100 means the full geometric volume counts as storage.
		/// </summary>
		protected override double GetVoidSpaceAtIndex(int index)
		{
			return 100;
		}

		/// <summary>
		/// Section types not listed keep the default of true.
		/// </summary>
		protected override bool IsDirectlySolvable()
		{
			bool isDirectlySolvable = true;
			switch(m_VolumeType)
			{
				case TankSectionType.VariableAreaTankSectionType:
				case TankSectionType.DepthAreaTankSectionType:
					isDirectlySolvable = false;
					break;
				case TankSectionType.CircularTankSectionType:
				case TankSectionType.NonCircularTankSectionType:
				case TankSectionType.Constant:
				case TankSectionType.VolumeFunctionTankSectionType:
					isDirectlySolvable = true;
					break;
			}
			return isDirectlySolvable;
		}

		/// <summary>
		/// The section type must be read before InitializeInvert, because the invert rule depends
		/// on it.
		/// </summary>
		protected override void InitializeValues()
		{
			m_VolumeType = (TankSectionType) FieldCache[WET_WELL_TYPE_FLD].GetValue(ElementID);
			InitializeInvert();
		}
		#endregion

		#region Private methods
		/// <summary>
		/// Depth-area sections measure from the base elevation. The other listed types use the
		/// operating range: either the minimum elevation, or base elevation plus minimum level.
		/// Example: base 100 and level 2 give an invert of 102, so a depth of 3 maps to elevation
		/// 105. The invert is not reset here, so other combinations keep the value from the last
		/// call.
		/// </summary>
		private void InitializeInvert()
		{
			double baseElevation =  (double) FieldCache[WET_WELL_BASE_FLD].GetValue(ElementID);

			switch(m_VolumeType)
			{
				case TankSectionType.DepthAreaTankSectionType:
					m_doubleInvert = baseElevation;
					break;

				case TankSectionType.CircularTankSectionType:
				case TankSectionType.NonCircularTankSectionType:
				case TankSectionType.VariableAreaTankSectionType:
				case TankSectionType.VolumeFunctionTankSectionType:
				case TankSectionType.Constant:
					OperatingRangeTypeEnum v_OpRangeType;
					v_OpRangeType = (OperatingRangeTypeEnum) FieldCache[WET_WELL_OP_RANGE_FLD].GetValue(ElementID);
					switch(v_OpRangeType)
					{
						case OperatingRangeTypeEnum.OperatingRange_ElevationType:
						{
							m_doubleInvert = (double) FieldCache[WET_WELL_MIN_ELEV_FLD].GetValue(ElementID);
							break;
						}
						case OperatingRangeTypeEnum.OperatingRange_LevelType:
						{
							double baseOffsetLevel = (double) FieldCache[WET_WELL_MIN_LEVEL_FLD].GetValue(ElementID);
							m_doubleInvert = baseElevation + baseOffsetLevel;
							break;
						}
					} // switch (v_OpRangeType)
					break;
			} //switch(m_VolumeType)
		}
		#endregion

		#region Private Fields

		/// <summary>
		/// This marks a cached area or equation term that has not been read yet for the current
		/// Solve.
		/// </summary>
		private const double NO_VALUE = -1;

		private TankSectionType m_VolumeType;

		private ICollectionFieldListManager m_DepthAreaCurve = null;
		private IField m_DepthField = null;
		private IField m_AreaField = null;

		private double m_Area = NO_VALUE;
		private double m_EquationConstant = NO_VALUE;
		private double m_EquationCoefficient = NO_VALUE;
		private double m_EquationExponent = NO_VALUE;
		private double m_doubleInvert = 0.0;

		private readonly int WET_WELL_OP_RANGE_FLD;
		private readonly int WET_WELL_MIN_ELEV_FLD;
		private readonly int WET_WELL_TYPE_FLD;
		private readonly int WET_WELL_BASE_FLD;
		private readonly int WET_WELL_CONSTANT_FLD;
		private readonly int WET_WELL_DIAMETER_FLD;
		private readonly int WET_WELL_EXPONENT_FLD;
		private readonly int WET_WELL_COEFF_FLD;
		private readonly int WET_WELL_DEPTH_AREA_CURVE_FLD;
		private readonly int WET_WELL_CONSTANT_AREA_FLD;
		private readonly int WET_WELL_MIN_LEVEL_FLD;

		#endregion
	}
}
