/*
 * Variant of the lateral calculator that does not split laterals by material or size. Each lateral
 * in the active topology goes into one bucket, labelled with the localized "AllSizes" text and
 * given a NaN diameter. Both index lookups return 0, so every lateral falls into the first
 * category.
 */
using System;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.Support.Components;

namespace Syrofen.Water.Forms.Support.Components
{
	#region Class: WaterLateralInventoryCalculator
	public class WaterLateralInventoryCalculator : LateralInventoryCalculator
	{
		#region Constructor

		public WaterLateralInventoryCalculator(IDomainDataSet domainDataSet)
			: base(domainDataSet)
		{
		}

		#endregion

		#region Protected members

		protected override void InitializeMaterialAndDiameterDictionaries(IDomainElementManager pipeManager)
		{
			IDomainElementManager lateralManager = GetPipeManager();
			// The active-topology flag field decides which laterals are counted at all.
			IField lateralIsActiveField = lateralManager.DomainElementField("HMIActiveTopologyIsActive","HMIActiveTopology");

			FilterContextCollection lateralFilters = new FilterContextCollection();
			lateralFilters.Add(lateralIsActiveField, ComparisonOperator.EqualTo, true);
			// Only IDs whose flag equals true are selected; the collection is disposed once the
			// dictionaries and count are filled.
			using (IHmIDDelayedCollection activeLaterals = lateralManager.SelectElementIDs(new SortContextCollection(), lateralFilters))
			{
				MaterialDictionary = new HmIDToObjectHashtable(activeLaterals.Count);
				DiameterDictionary = new HmIDToDoubleHashtable(activeLaterals.Count);

				for (int i = 0; i < activeLaterals.Count; i++)
				{
					MaterialDictionary.Add(activeLaterals[i], TextManager.Current["AllSizes"]);
					DiameterDictionary.Add(activeLaterals[i], Double.NaN);
				}

				// Appends the number of active laterals as one entry in Counts, e.g. 120 active
				// laterals add the value 120.
				Counts.Add(activeLaterals.Count);
			}
		}

		/// <summary>
		/// Constant 0 matches the single NaN diameter stored for every lateral.
		/// </summary>
		protected override int GetDiameterIndex(double diameter)
		{
			return 0;
		}

		protected override int GetMaterialIndex(string material)
		{
			return 0;
		}

		#endregion
	}
	#endregion
}
