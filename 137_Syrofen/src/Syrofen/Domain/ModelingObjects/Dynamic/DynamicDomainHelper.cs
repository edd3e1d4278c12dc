/*
 * Chooses the calculation engine name: a GarvivikDataSet data set gets CivilStormDynamicEngine,
 * and any other type gets IxsalioProductEngine.
 */
namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	using System;

	/// <summary>
	///  Logic related to dynamic modeling.
	/// </summary>
	public static class DynamicDomainHelper
	{

		/// <summary>
		/// Empty means no name has been chosen yet. The first call fixes the name for the process,
		/// so later calls return it whatever data set they pass.
		/// </summary>
		static string _CalcOptionEngineLabel = String.Empty;

		static public string GetCalcOptionEngineName(IDomainDataSet dataSet)
		{
			if (_CalcOptionEngineLabel == String.Empty)
			{
				if (dataSet.DomainDataSetType().Name == "GarvivikDataSet")
				{
					_CalcOptionEngineLabel = "CivilStormDynamicEngine";
				}
				else
				{
					_CalcOptionEngineLabel = "IxsalioProductEngine";
				}
			}
			return _CalcOptionEngineLabel;
		}
	}
}
