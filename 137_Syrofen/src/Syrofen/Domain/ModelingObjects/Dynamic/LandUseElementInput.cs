/*
 * Serves per-id land use inputs from five caller-supplied dictionaries keyed by int id: three
 * double values and two int collection counts. Initialize stores the references, each private
 * property returns one unchanged, and each public lookup unboxes the entry when the id is present
 * and non-null, else returns 0.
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
	/// <summary>
	/// Lookups before Initialize throw NullReferenceException, since the fields start null.
	/// </summary>
	public class LandUseElementInput
	{
		public LandUseElementInput()
		{
			#region User Code (1)
			#endregion // User Code (1)
		}

		/// <summary>
		/// Unboxes to int, so the dictionary must hold boxed int values; for example {7: 3} gives 3
		/// for id 7 and 0 for id 8, the same as a stored 0.
		/// </summary>
		public int BuildupCollectionCount(int id)
		{
			#region User Code (2)
			if (BuildupCollectionCounts.Contains(id) && BuildupCollectionCounts[id] != null)
				return (int)BuildupCollectionCounts[id];
			return 0;
			#endregion // User Code (2)
		}

		/// <summary>
		/// Parameters come in the order landuse_streetcleaninginterval,
		/// landuse_pollutantavailability, landuse_lastcleaned, buildupcollectioncount,
		/// washoffcollectioncount, unlike the alphabetical fields; all share one type, so a swap
		/// compiles and mixes up values. References are kept, not copied.
		/// </summary>
		public void Initialize(System.Collections.IDictionary landuse_streetcleaninginterval,System.Collections.IDictionary landuse_pollutantavailability,System.Collections.IDictionary landuse_lastcleaned,System.Collections.IDictionary buildupcollectioncount,System.Collections.IDictionary washoffcollectioncount)
		{
			#region User Code (3)
			landuse_streetcleaningintervals=landuse_streetcleaninginterval;
			landuse_pollutantavailabilitys=landuse_pollutantavailability;
			landuse_lastcleaneds=landuse_lastcleaned;
			buildupcollectioncounts=buildupcollectioncount;
			washoffcollectioncounts=washoffcollectioncount;
			#endregion // User Code (3)
		}

		/// <summary>
		/// LandUse_LastCleaned and LandUse_StreetCleaningInterval are read independently; this
		/// class does no arithmetic between them, and either may be 0 by default while the other is
		/// set.
		/// </summary>
		public double LandUse_LastCleaned(int id)
		{
			#region User Code (4)
			if (LandUse_LastCleaneds.Contains(id) && LandUse_LastCleaneds[id] != null)
				return (double)LandUse_LastCleaneds[id];
			return 0;
			#endregion // User Code (4)
		}

		public double LandUse_PollutantAvailability(int id)
		{
			#region User Code (5)
			if (LandUse_PollutantAvailabilitys.Contains(id) && LandUse_PollutantAvailabilitys[id] != null)
				return (double)LandUse_PollutantAvailabilitys[id];
			return 0;
			#endregion // User Code (5)
		}

		public double LandUse_StreetCleaningInterval(int id)
		{
			#region User Code (6)
			if (LandUse_StreetCleaningIntervals.Contains(id) && LandUse_StreetCleaningIntervals[id] != null)
				return (double)LandUse_StreetCleaningIntervals[id];
			return 0;
			#endregion // User Code (6)
		}

		public int WashoffCollectionCount(int id)
		{
			#region User Code (7)
			if (WashoffCollectionCounts.Contains(id) && WashoffCollectionCounts[id] != null)
				return (int)WashoffCollectionCounts[id];
			return 0;
			#endregion // User Code (7)
		}

		#region Private Properties
		private System.Collections.IDictionary BuildupCollectionCounts
		{
			#region User Code (8)
			get { return buildupcollectioncounts; }
			#endregion // User Code (8)
		}
		private System.Collections.IDictionary LandUse_LastCleaneds
		{
			#region User Code (9)
			get { return landuse_lastcleaneds; }
			#endregion // User Code (9)
		}
		private System.Collections.IDictionary LandUse_PollutantAvailabilitys
		{
			#region User Code (10)
			get { return landuse_pollutantavailabilitys; }
			#endregion // User Code (10)
		}
		private System.Collections.IDictionary LandUse_StreetCleaningIntervals
		{
			#region User Code (11)
			get { return landuse_streetcleaningintervals; }
			#endregion // User Code (11)
		}
		private System.Collections.IDictionary WashoffCollectionCounts
		{
			#region User Code (12)
			get { return washoffcollectioncounts; }
			#endregion // User Code (12)
		}
		#endregion // Private Properties
		#region Private Fields
		private System.Collections.IDictionary buildupcollectioncounts;
		private System.Collections.IDictionary landuse_lastcleaneds;
		private System.Collections.IDictionary landuse_pollutantavailabilitys;
		private System.Collections.IDictionary landuse_streetcleaningintervals;
		private System.Collections.IDictionary washoffcollectioncounts;
		#endregion // Private Fields
	}
}
