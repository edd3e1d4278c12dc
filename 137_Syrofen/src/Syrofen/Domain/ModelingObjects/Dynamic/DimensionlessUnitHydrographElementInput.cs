/*
 * Returns, per int id, a dimensionless unit hydrograph curve count from one dictionary that
 * Initialize stores by reference; an absent id or a null value gives 0.
 */
using System;
using System.Collections;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Support.User;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.DataObjects.Water;
using Syrofen.Domain.DaoInterop;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	public class DimensionlessUnitHydrographElementInput
	{
		public DimensionlessUnitHydrographElementInput()
		{
			#region User Code (1)
			#endregion // User Code (1)
		}

		public int DimensionlessUnitHydrographCurveCount(int id)
		{
			#region User Code (2)
			// A count of 0 and a missing id look the same to the caller; a value stored as
			// anything other than a boxed int throws InvalidCastException on the cast, and calling
			// this before Initialize throws NullReferenceException.
			if (DimensionlessUnitHydrographCurveCounts.Contains(id) && DimensionlessUnitHydrographCurveCounts[id] != null)
				return (int)DimensionlessUnitHydrographCurveCounts[id];
			return 0;
			#endregion // User Code (2)
		}

		public void Initialize(System.Collections.IDictionary dimensionlessunithydrographcurvecount)
		{
			#region User Code (3)
			dimensionlessunithydrographcurvecounts=dimensionlessunithydrographcurvecount;
			#endregion // User Code (3)
		}

		#region Private Properties
		private System.Collections.IDictionary DimensionlessUnitHydrographCurveCounts
		{
			#region User Code (4)
			get { return dimensionlessunithydrographcurvecounts; }
			#endregion // User Code (4)
		}
		#endregion // Private Properties
		#region Private Fields
		private System.Collections.IDictionary dimensionlessunithydrographcurvecounts;
		#endregion // Private Fields
	}
}
