/*
 * Reads the stored properties of a link control structure by element ID and returns them with
 * elevations and lengths in meters, flows in cubic meters per second and angles in degrees. Each
 * public getter covers one part of the data: either what a whole family such as weirs or orifices
 * shares, or what one shape adds. Each getter reads its fields on its own, with no state kept
 * between calls. Most lookups go through Field, which fetches a support-element field by name and,
 * when given a unit, sets its working unit before GetValue is called.
 */
using System.Collections;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Domain.StormSewer;
using Syrofen.Domain.ModelingObjects;

namespace Syrofen.Calculations.Dynamic.InputCreator
{
	public class LinkControlStructureData : ElementInputDataBase
	{
		public  LinkControlStructureData( int scenarioId, DomainNetworkElementInput networkinput, SupportElementElementInput supportinput, 
										  InputData inputData, IList userNotificationList, IDictionary numericFormatterMap, bool validateDetailedData )
			: base( scenarioId, networkinput, supportinput, inputData, userNotificationList, numericFormatterMap, validateDetailedData ) 
		{ }

		/// <summary>
		/// Returns the crest elevation in meters; no separate invert field is read.
		/// </summary>
		public double GetLowestInvertInControlStructure( int controlStrucId )
		{
			return (double)Field("ControlStructureElement_CsCrestElevation", UnitConversionManager.UnitIndex.Meters).GetValue(controlStrucId);
		}

		/// <summary>
		/// A structure has one type, so at most one count becomes 1, and a type outside the listed
		/// orifice and weir kinds leaves both counts at 0.
		/// </summary>
		public void GetNumberOfWeirsAndOrificesInOneStructure(int controlStrucId, out int numOfWeirs, out int numOfOrifices)
		{
			numOfWeirs = 0;
			numOfOrifices = 0;

			// The type is read straight from the field manager, with no working unit set.
			IField field = NetworkInput.DomainDataSet.FieldManager.SupportElementField("CsControlStructure", 9);
			CsControlStructureEnum csType = (CsControlStructureEnum)field.GetValue(controlStrucId);
			switch( csType )
			{
				case CsControlStructureEnum.CsOrificeStructureType:
					numOfOrifices++;
					break;
				case CsControlStructureEnum.CrestWeir:
				case CsControlStructureEnum.SideFlow:
				case CsControlStructureEnum.Trapezoidal:
				case CsControlStructureEnum.VNotch:
					numOfWeirs++;
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Row i of the outlet rating curve gives depths[i] in meters and flows[i] in cubic meters
		/// per second; a curve with no rows gives two empty arrays.
		/// </summary>
		public void GetOutletRatingCurveData( int controlStructID, out double crestElevation, out bool hasFlapGate,
															out double[] depths, out double[] flows )
		{
			crestElevation = GetFieldValue<double>(controlStructID, "ControlStructureElement_CsCrestElevation",
																UnitConversionManager.UnitIndex.Meters);

			hasFlapGate = GetFieldValue<bool>( controlStructID, "ControlStructureElement_CsHasFlapGate" );

            ICollectionFieldListManager outletRatingCurve = GetFieldValue<ICollectionFieldListManager>(controlStructID, "OutletRatingCurve");
			int count = outletRatingCurve.Count;
			IField depthField = outletRatingCurve.Field("OutletRatingCurve_CsDepth");
            ((IUnitizedField)depthField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Meters;
			IField dischargeField = outletRatingCurve.Field("OutletRatingCurve_CsDischarge");
            ((IUnitizedField)dischargeField).WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicMetersPerSecond;

			depths = new double[count];
			flows = new double[count];
			// The curve's columns are indexed by row, not by the structure ID.
			for (int i = 0; i < count; i++)
			{
				depths[i] = (double)depthField.GetValue(i);
				flows[i] = (double)dischargeField.GetValue(i);
			}
		}

		public void GetConduitControlFunctionData( int controlStructID, out double coefficient, out double exponent, out double crestElevation,
														 out bool hasFlapGate, UnitConversionManager.UnitSystemIndex functionUnitSystem)
		{
			crestElevation = GetFieldValue<double>(controlStructID, "ControlStructureElement_CsCrestElevation",
																UnitConversionManager.UnitIndex.Meters);

			hasFlapGate = GetFieldValue<bool>( controlStructID, "ControlStructureElement_CsHasFlapGate" );

			// Both are read with no unit set, so they come back in the function's stored unit
			// system.
			coefficient = GetFieldValue<double>( controlStructID, "CsConduitControlFunctionType_CsConduitControlCoefficient" );
			exponent = GetFieldValue<double>( controlStructID, "CsConduitControlFunctionType_CsConduitControlExponent" );

			// The unit field's name is chosen by the function's own unit system: an SI function
			// system reads the SI flow unit field, and any other reads the US one.
			UnitConversionManager.UnitIndex unitIndex = GetFieldValue<UnitConversionManager.UnitIndex>( controlStructID,
				( functionUnitSystem == UnitConversionManager.UnitSystemIndex.Si ) ? "ControlFunctionSIFlowUnit" : "ControlFunctionUSFlowUnit" );

			// Rewrites the coefficient in place, from the function's unit system and flow unit
			// into SI with flow in cubic meters per second. The exponent is passed by value, so
			// the caller gets it exactly as read.
			Syrofen.Garvivik.Tools.SwmmInputBuilder.SwmmInputCalculator.ConvertOutletFunctionUnits( functionUnitSystem, unitIndex, UnitConversionManager.UnitSystemIndex.Si, UnitConversionManager.UnitIndex.CubicMetersPerSecond,
																				ref coefficient, exponent );

		}

		public void GetWeirGenericData(int controlStructID, out double crestElevation, out bool hasFlapGate, out double structureTopElevation,
														out double weirCoeff, out CsStructureWeirTypeEnum strucWeirType)
		{
			crestElevation = GetFieldValue<double>(controlStructID, "ControlStructureElement_CsCrestElevation",
																UnitConversionManager.UnitIndex.Meters);

			hasFlapGate = GetFieldValue<bool>( controlStructID, "ControlStructureElement_CsHasFlapGate" );

			structureTopElevation = GetFieldValue<double>( controlStructID, "CsWeirStructureType_CsTopElevation",
																UnitConversionManager.UnitIndex.Meters );

			// The weir type picks the coefficient field: side-flow and V-notch weirs have their
			// own fields, and every other type uses the general weir coefficient, all read without
			// a unit.
			strucWeirType = GetFieldValue<CsStructureWeirTypeEnum>( controlStructID, "CsStructureWeirType" );

			// get weir structure weir coefficient
			if ( strucWeirType == CsStructureWeirTypeEnum.CsSideFlowWeirType )
				weirCoeff = GetFieldValue<double>( controlStructID, "CsWeirStructureType_CsSideWeirCoefficient" );
			else if ( strucWeirType == CsStructureWeirTypeEnum.CsVNotchWeirType )
				weirCoeff = GetFieldValue<double>( controlStructID, "CsVNotchWeirType_WeirCoefficient" );
			else
				weirCoeff = GetFieldValue<double>( controlStructID, "CsWeirStructureType_CsWeirCoefficient" );
		}

		/// <summary>
		/// The weir length is returned as the base width in meters; the contraction count is
		/// returned as stored.
		/// </summary>
		public void GetTraverseWeirData( int controlStructID, out double baseWidth, out int numberOfContractions )
		{
			baseWidth = GetFieldValue<double>( controlStructID, "CsWeirStructureType_CsWeirLength", UnitConversionManager.UnitIndex.Meters );
			numberOfContractions = GetFieldValue<int>( controlStructID, "CsNumberOfContractions" );
		}

		public void GetSideFlowWeirData( int controlStructID, out double baseWidth )
		{
			baseWidth = GetFieldValue<double>( controlStructID, "CsWeirStructureType_CsWeirLength", UnitConversionManager.UnitIndex.Meters );
		}

		public void GetVNotchWeirData( int controlStructID, out double angle )
		{
			angle = GetFieldValue<double>( controlStructID, "CsVNotchWeirType_WeirAngle", UnitConversionManager.UnitIndex.AngleDegrees );
		}

		public void GetTrapezoidalWeirData( int controlStructID, out double baseWidth, out double slope, out int numberOfContractions, out double weirEndCoefficient )
		{
			baseWidth = GetFieldValue<double>( controlStructID, "CsWeirStructureType_CsWeirLength", UnitConversionManager.UnitIndex.Meters );
			// FootPerFoot is a length ratio, so the slope comes back as a pure ratio. The end
			// coefficient is requested in the SI weir coefficient unit.
			slope = GetFieldValue<double>( controlStructID, "CsTrapezoidalWeirType_TrapSideSlope", UnitConversionManager.UnitIndex.FootPerFoot );
			numberOfContractions = GetFieldValue<int>( controlStructID, "CsNumberOfContractions" );
			weirEndCoefficient = GetFieldValue<double>( controlStructID, "CsTrapezoidalWeirType_WeirEndCoefficient", UnitConversionManager.UnitIndex.WeirCoefficientSi );
		}

		/// <summary>
		/// Returns the data shared by all orifice shapes; the size comes from
		/// GetCircularOrificeData or GetRectangularOrificeData.
		/// </summary>
		public void GetOrificeGenericData( int controlStructID, out double crestElevation, out double coefficient, out bool hasFlapGate,
							     					  out CsStructureOrificeTypeEnum orificeType, out CsOrificeShapeEnum orificeShape )
		{
			crestElevation = GetFieldValue<double>( controlStructID, "ControlStructureElement_CsCrestElevation",
																UnitConversionManager.UnitIndex.Meters );

			coefficient = GetFieldValue<double>( controlStructID, "CsOrificeStructureType_CsOrificeCoefficient" );

			hasFlapGate = GetFieldValue<bool>( controlStructID, "ControlStructureElement_CsHasFlapGate" );


			orificeType = GetFieldValue<CsStructureOrificeTypeEnum>( controlStructID, "CsStructureOrificeType" );
			orificeShape = GetFieldValue<CsOrificeShapeEnum>( controlStructID, "CsOrificeShape" );
		}

		public void GetCircularOrificeData( int controlStructID, out double diameter )
		{
			diameter = GetFieldValue<double>( controlStructID, "CsCircleOrificeType_CsOrificeDiameter", UnitConversionManager.UnitIndex.Meters );
		}

		public void GetRectangularOrificeData( int controlStructID, out double width, out double height )
		{
			width = GetFieldValue<double>( controlStructID, "CsRectangleOrificeType_CsOrificeWidth", UnitConversionManager.UnitIndex.Meters );
			height = GetFieldValue<double>( controlStructID, "CsRectangleOrificeType_CsOrificeHeight", UnitConversionManager.UnitIndex.Meters );
		}

		/// <summary>
		/// Casts the value stored for elementID to T. With the default unit None, no working unit
		/// is set, which is how the flags, enums, counts and coefficients here are read.
		/// </summary>
		private T GetFieldValue<T>( int elementID, string fieldName, UnitConversionManager.UnitIndex unit = UnitConversionManager.UnitIndex.None)
		{
			return (T)Field(fieldName, unit).GetValue(elementID);
		}

		/// <summary>
		/// Looks the field up by name on each call and, when a unit is given, sets its working unit
		/// so that the following GetValue returns that unit. With None, the field's working unit is
		/// left as it was.
		/// </summary>
		private IField Field(string fieldName, UnitConversionManager.UnitIndex unit = UnitConversionManager.UnitIndex.None)
		{
			IField field = NetworkInput.DomainDataSet.FieldManager.SupportElementField(fieldName, 9);

			if ( unit != UnitConversionManager.UnitIndex.None )
				((IUnitizedField)field).WorkingUnitIndex = unit;

			return field;
		}
	}

}
