/*
 * Collects area, initial loss and loss rate entries and merges them into one area-weighted
 * composite entry. Entries are only added and read back through ComputeComposite.
 */
using System.Collections.Generic;

namespace Syrofen.Calculations.HHSolver.Domain.Common.Hydrology
{
	public class ConstantLossRateCollection : IConstRateDataCollection
	{
		private class ConstRate : IConstRateData
		{
			public double Area {get;set;}
			public double InitialLoss {get;set;}
			public double LossRateValue {get;set;}
		}

		List<IConstRateData> _ConstRateData = new List<IConstRateData>();

		public void Add(double area, double initialLoss, double lossRateValue)
		{
			_ConstRateData.Add(
				new ConstRate
				{
					Area = area,
					InitialLoss = initialLoss,
					LossRateValue = lossRateValue
				});
		}

		/// <summary>
		/// Each value is weighted by its area, e.g. areas 2 and 3 with rates 1 and 2 give area 5
		/// and rate (2 + 6) / 5 = 1.6. With no entries both divisions are 0 / 0 and yield NaN.
		/// </summary>
		public IConstRateData ComputeComposite()
		{
			double totalArea = 0;
			double totalProdAreaVal = 0;
			double totalProdAreaAInit = 0;

			foreach (IConstRateData constRateData in _ConstRateData)
			{
				totalArea += constRateData.Area;
				totalProdAreaVal += constRateData.Area * constRateData.LossRateValue;
				totalProdAreaAInit += constRateData.Area * constRateData.InitialLoss;
			}

			return 
				new ConstRate
				{
					Area = totalArea,
					InitialLoss = totalProdAreaAInit / totalArea,
					LossRateValue = totalProdAreaVal / totalArea
				};
		}
	}
}
