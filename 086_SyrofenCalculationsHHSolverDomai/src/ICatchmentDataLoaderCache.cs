/*
 * Per-ID catchment lookups layered on IDataLoaderCache: each method takes an element id and
 * returns one stored setting, and methods that return a measured quantity also take the UnitIndex
 * to express it in.
 */
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Units;

namespace Syrofen.Calculations.HHSolver.Domain
{
	public interface ICatchmentDataLoaderCache : IDataLoaderCache
	{
		RunoffMethodTypeEnum GetRunoffMethodType(int id);
		LossMethodTypeEnum LossMethodType(int id);
		CNInputTypeEnum CNInputType(int id);
		TCInputTypeEnum TcComputeType(int id);
		double TimeOfConcentration(int id, UnitConversionManager.UnitIndex unit);
		bool UseScaledArea(int id);
		double Area(int id, UnitConversionManager.UnitIndex unit);
		int OutflowNodeID(int id);
		double ScaledArea(int id, UnitConversionManager.UnitIndex unit);
		UnitHydrographMethodTypeEnum UnitHydrographMethodType(int id);
		ScsUnitHydrographMethodTypeEnum ScsUnitHydrographMethodType(int id);
		AreaDefinitionTypeEnum AreaDefinitionType(int id);
		/// <summary>
		/// CN takes no unit argument, unlike the other numeric lookups here.
		/// </summary>
		double CN(int id);
	}
}
