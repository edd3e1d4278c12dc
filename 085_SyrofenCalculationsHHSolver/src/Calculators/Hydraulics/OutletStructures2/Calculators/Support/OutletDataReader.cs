/*
 * Turns a composite outlet structure into the flat list of CalcOutletType records used by the
 * solver. ConstructOutletDataTypes fixes the order: a blank record, one record per outlet in the
 * order the composite enumerates them, then headwater, tailwater and a blank compute record, so
 * two outlets yield six entries. Each record gets its own clone of the header. Outlet records
 * carry only their form and E1/E2, while the headwater and tailwater records also get fixed IDs
 * and their elevation or tolerance settings.
 */
using System.Collections.Generic;
using System.Linq;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Library;
using Syrofen.Calculations.HHSolver.Support;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.HHSolver.Calculators.Hydraulics.OutletStructures2.Calculators.Support
{
	[ExcludeFromCodeCoverage]
	public class OutletDataReader
	{
		public List<CalcOutletType> ConstructOutletDataTypes(
			IDataHeader header,
			ICompositeOutletStructure cos)
		{
			var calcDataList = new List<CalcOutletType>();
			calcDataList.Add(CalcOutletType.New());
			calcDataList.AddRange(cos.Select(outlet => ReadCalcDataType(outlet, header)));
			calcDataList.Add(ReadHeadwater(cos, header));
			calcDataList.Add(ReadTailwater(cos, header));
			calcDataList.Add(CreateComputeDataType());
		    return calcDataList;
		}

		private CalcOutletType ReadCalcDataType(IOutletStructure outlet, IDataHeader header)
		{
			var calcDataType = CalcOutletType.New();
			calcDataType.FormOutlet = header.Clone();
			ApplyAdvancedOptions(outlet, ref calcDataType);
			return calcDataType;
		}

		/// <summary>
		/// oData is passed by ref so the assignments reach the caller's variable even if
		/// CalcOutletType is a value type.
		/// </summary>
		private void ApplyAdvancedOptions(IOutletStructure outlet, ref CalcOutletType oData)
		{
			oData.E1 = outlet.E1;
			oData.E2 = outlet.E2;
		}

		private CalcOutletType ReadHeadwater(ICompositeOutletStructure cos, IDataHeader header)
		{
			var calcDataType = CalcOutletType.New();

			calcDataType.OutletCurveType = 0;
			calcDataType.Emin = cos.Headwater.Minimum;
			calcDataType.Eincr = cos.Headwater.Increment;
			calcDataType.Emax = cos.Headwater.Maximum;
			// The source spot elevation collection is assigned as a whole rather than copied entry
			// by entry.
			calcDataType.mSpotElev = cos.Headwater.SpotElevations;

			calcDataType.FormOutlet = header.Clone();
			calcDataType.FormEQTW = header.Clone();
			calcDataType.fType = DataType.OUTHeadwaterType;
			// sType is the enum name passed through TrimX and then upper-cased.
			calcDataType.sType = calcDataType.fType.ToString().TrimX().ToUpperInvariant();
			calcDataType.ID = "HW";
			calcDataType.IDOut = "HW";
			calcDataType.FormCurrent = header.Clone();
			return calcDataType;
		}

		private CalcOutletType ReadTailwater(ICompositeOutletStructure cos, IDataHeader header)
		{
				
			var calcDataType = CalcOutletType.New();

			// The iteration limit and the tolerance bounds for tailwater, headwater and flow all
			// come from the tailwater's Tolerances.
			calcDataType.TWepsiter = cos.Tailwater.Tolerances.MaxIterations;
			calcDataType.TWepsMin = cos.Tailwater.Tolerances.MinTWTolerance;
			calcDataType.TWepsMax = cos.Tailwater.Tolerances.MaxTWTolerance;
			calcDataType.HWepsMin = cos.Tailwater.Tolerances.MinHWTolerance;
			calcDataType.HWepsMax = cos.Tailwater.Tolerances.MaxHWTolerance;
			calcDataType.qEpsMin = cos.Tailwater.Tolerances.MinQTol;
			calcDataType.qEpsMax = cos.Tailwater.Tolerances.MaxQTol;

			calcDataType.FormOutlet = header.Clone();
			calcDataType.fType = DataType.OUTTailwaterType;
			calcDataType.sType = calcDataType.fType.ToString().TrimX().ToUpperInvariant();
			calcDataType.ID = "TW";
			calcDataType.IDOut = "TW";
			// FormCurrent is cloned from this record's own FormOutlet clone rather than from the
			// header.
			calcDataType.FormCurrent = calcDataType.FormOutlet.Clone();
			return calcDataType;
		}

		private CalcOutletType CreateComputeDataType()
		{
			return CalcOutletType.New();
		}
	}
}
