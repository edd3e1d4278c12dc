/*
 * Serves per-id input values for composite outlet structures, read from sixteen caller-supplied
 * non-generic dictionaries keyed by an int id. Initialize must run first: it stores each
 * dictionary reference in a private field, and each private property returns that field unchanged
 * to the public lookup of the same stem. Every lookup checks that the id is present and its value
 * non-null, then unboxes the value to double, int or bool; otherwise it returns a fixed default, 0
 * for numbers and true for the two override flags. Nothing is copied or validated, so the values
 * seen are whatever the caller's dictionaries hold at call time.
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
	/// An instance holds no data of its own until Initialize is given the dictionaries; calling any
	/// lookup before then reaches a null field through its private property and throws
	/// NullReferenceException at the Contains call.
	/// </summary>
	public class CompositeOutletStructureElementInput
	{
		/// <summary>
		/// Sets nothing; all sixteen dictionary fields stay null until Initialize assigns them.
		/// </summary>
		public CompositeOutletStructureElementInput()
		{
			#region User Code (1)
			#endregion // User Code (1)
		}

		/// <summary>
		/// Returns the stored step for id, or 0 when id is absent or maps to null. For example,
		/// with the dictionary holding {3: 0.5}, id 3 gives 0.5 and id 4 gives 0, the same result
		/// as a stored 0.0, so a caller cannot tell a missing entry from zero by this value.
		/// </summary>
		public double CompositeOutletStructure_HeadwaterStep(int id)
		{
			#region User Code (2)
			// Both tests are needed before the cast: unboxing a null reference to double throws
			// NullReferenceException, and the stored object must be a boxed double, since unboxing
			// a boxed int or float to double throws InvalidCastException.
			if (CompositeOutletStructure_HeadwaterSteps.Contains(id) && CompositeOutletStructure_HeadwaterSteps[id] != null)
				return (double)CompositeOutletStructure_HeadwaterSteps[id];
			return 0;
			#endregion // User Code (2)
		}

		/// <summary>
		/// Reads its own dictionary only; no lookup in this class compares a minimum with its
		/// maximum, so a MinHeadwaterElevation above MaxHeadwaterElevation for the same id is
		/// returned as stored.
		/// </summary>
		public double CompositeOutletStructure_MaxHeadwaterElevation(int id)
		{
			#region User Code (3)
			// The id is boxed as an int key, so a dictionary whose keys were stored as another
			// numeric type, such as long, reports Contains as false for the same number and the
			// lookup falls back to 0.
			if (CompositeOutletStructure_MaxHeadwaterElevations.Contains(id) && CompositeOutletStructure_MaxHeadwaterElevations[id] != null)
				return (double)CompositeOutletStructure_MaxHeadwaterElevations[id];
			return 0;
			#endregion // User Code (3)
		}

		public double CompositeOutletStructure_MaxHwTol(int id)
		{
			#region User Code (4)
			if (CompositeOutletStructure_MaxHwTols.Contains(id) && CompositeOutletStructure_MaxHwTols[id] != null)
				return (double)CompositeOutletStructure_MaxHwTols[id];
			return 0;
			#endregion // User Code (4)
		}

		/// <summary>
		/// Unlike the double lookups this one unboxes to int, so the dictionary must hold boxed int
		/// values; a boxed long or double here throws InvalidCastException. An absent or null entry
		/// yields 0.
		/// </summary>
		public int CompositeOutletStructure_MaxIterations(int id)
		{
			#region User Code (5)
			if (CompositeOutletStructure_MaxIterationss.Contains(id) && CompositeOutletStructure_MaxIterationss[id] != null)
				return (int)CompositeOutletStructure_MaxIterationss[id];
			return 0;
			#endregion // User Code (5)
		}

		public double CompositeOutletStructure_MaxQTol(int id)
		{
			#region User Code (6)
			if (CompositeOutletStructure_MaxQTols.Contains(id) && CompositeOutletStructure_MaxQTols[id] != null)
				return (double)CompositeOutletStructure_MaxQTols[id];
			return 0;
			#endregion // User Code (6)
		}

		public double CompositeOutletStructure_MaxTailwaterElevation(int id)
		{
			#region User Code (7)
			if (CompositeOutletStructure_MaxTailwaterElevations.Contains(id) && CompositeOutletStructure_MaxTailwaterElevations[id] != null)
				return (double)CompositeOutletStructure_MaxTailwaterElevations[id];
			return 0;
			#endregion // User Code (7)
		}

		public double CompositeOutletStructure_MaxTwTol(int id)
		{
			#region User Code (8)
			if (CompositeOutletStructure_MaxTwTols.Contains(id) && CompositeOutletStructure_MaxTwTols[id] != null)
				return (double)CompositeOutletStructure_MaxTwTols[id];
			return 0;
			#endregion // User Code (8)
		}

		public double CompositeOutletStructure_MinHeadwaterElevation(int id)
		{
			#region User Code (9)
			if (CompositeOutletStructure_MinHeadwaterElevations.Contains(id) && CompositeOutletStructure_MinHeadwaterElevations[id] != null)
				return (double)CompositeOutletStructure_MinHeadwaterElevations[id];
			return 0;
			#endregion // User Code (9)
		}

		public double CompositeOutletStructure_MinHwTol(int id)
		{
			#region User Code (10)
			if (CompositeOutletStructure_MinHwTols.Contains(id) && CompositeOutletStructure_MinHwTols[id] != null)
				return (double)CompositeOutletStructure_MinHwTols[id];
			return 0;
			#endregion // User Code (10)
		}

		public double CompositeOutletStructure_MinQTol(int id)
		{
			#region User Code (11)
			if (CompositeOutletStructure_MinQTols.Contains(id) && CompositeOutletStructure_MinQTols[id] != null)
				return (double)CompositeOutletStructure_MinQTols[id];
			return 0;
			#endregion // User Code (11)
		}

		public double CompositeOutletStructure_MinTailwaterElevation(int id)
		{
			#region User Code (12)
			if (CompositeOutletStructure_MinTailwaterElevations.Contains(id) && CompositeOutletStructure_MinTailwaterElevations[id] != null)
				return (double)CompositeOutletStructure_MinTailwaterElevations[id];
			return 0;
			#endregion // User Code (12)
		}

		public double CompositeOutletStructure_MinTwTol(int id)
		{
			#region User Code (13)
			if (CompositeOutletStructure_MinTwTols.Contains(id) && CompositeOutletStructure_MinTwTols[id] != null)
				return (double)CompositeOutletStructure_MinTwTols[id];
			return 0;
			#endregion // User Code (13)
		}

		/// <summary>
		/// Defaults to true rather than false: an id missing from the dictionary, or mapped to
		/// null, reports CompositeOutletStructure_OverrideHwRange as true. For example, with the
		/// dictionary holding {2: false}, id 2 gives false and id 9 gives true.
		/// </summary>
		public bool CompositeOutletStructure_OverrideHwRange(int id)
		{
			#region User Code (14)
			if (CompositeOutletStructure_OverrideHwRanges.Contains(id) && CompositeOutletStructure_OverrideHwRanges[id] != null)
				return (bool)CompositeOutletStructure_OverrideHwRanges[id];
			return true;
			#endregion // User Code (14)
		}

		/// <summary>
		/// Same true default as CompositeOutletStructure_OverrideHwRange, so a caller that needs
		/// false for an id must store a boxed false for it.
		/// </summary>
		public bool CompositeOutletStructure_OverrideTwRange(int id)
		{
			#region User Code (15)
			if (CompositeOutletStructure_OverrideTwRanges.Contains(id) && CompositeOutletStructure_OverrideTwRanges[id] != null)
				return (bool)CompositeOutletStructure_OverrideTwRanges[id];
			return true;
			#endregion // User Code (15)
		}

		/// <summary>
		/// Read from a dictionary separate from the headwater step, so one step may be set for an
		/// id while the other falls back to 0.
		/// </summary>
		public double CompositeOutletStructure_TailwaterStep(int id)
		{
			#region User Code (16)
			if (CompositeOutletStructure_TailwaterSteps.Contains(id) && CompositeOutletStructure_TailwaterSteps[id] != null)
				return (double)CompositeOutletStructure_TailwaterSteps[id];
			return 0;
			#endregion // User Code (16)
		}

		/// <summary>
		/// Stores the sixteen references positionally, so the argument order must match the
		/// parameter list exactly; since every parameter has the same type, a swapped pair compiles
		/// and feeds one lookup another's values. Only references are kept, so later changes the
		/// caller makes to these dictionaries show through the lookups, and a null argument makes
		/// the matching lookup throw. Calling Initialize again replaces all sixteen at once.
		/// </summary>
		public void Initialize(System.Collections.IDictionary compositeoutletstructure_minheadwaterelevation,System.Collections.IDictionary compositeoutletstructure_maxheadwaterelevation,System.Collections.IDictionary compositeoutletstructure_headwaterstep,System.Collections.IDictionary compositeoutletstructure_mintailwaterelevation,System.Collections.IDictionary compositeoutletstructure_maxtailwaterelevation,System.Collections.IDictionary compositeoutletstructure_tailwaterstep,System.Collections.IDictionary compositeoutletstructure_maxiterations,System.Collections.IDictionary compositeoutletstructure_mintwtol,System.Collections.IDictionary compositeoutletstructure_maxtwtol,System.Collections.IDictionary compositeoutletstructure_minhwtol,System.Collections.IDictionary compositeoutletstructure_maxhwtol,System.Collections.IDictionary compositeoutletstructure_minqtol,System.Collections.IDictionary compositeoutletstructure_maxqtol,System.Collections.IDictionary compositeoutletstructure_overridehwrange,System.Collections.IDictionary compositeoutletstructure_overridetwrange,System.Collections.IDictionary outletstructurelistcount)
		{
			#region User Code (17)
			// The parameter order differs from the alphabetical field declaration order; each
			// assignment pairs field and parameter by name, not by position.
			compositeoutletstructure_minheadwaterelevations=compositeoutletstructure_minheadwaterelevation;
			compositeoutletstructure_maxheadwaterelevations=compositeoutletstructure_maxheadwaterelevation;
			compositeoutletstructure_headwatersteps=compositeoutletstructure_headwaterstep;
			compositeoutletstructure_mintailwaterelevations=compositeoutletstructure_mintailwaterelevation;
			compositeoutletstructure_maxtailwaterelevations=compositeoutletstructure_maxtailwaterelevation;
			compositeoutletstructure_tailwatersteps=compositeoutletstructure_tailwaterstep;
			compositeoutletstructure_maxiterationss=compositeoutletstructure_maxiterations;
			compositeoutletstructure_mintwtols=compositeoutletstructure_mintwtol;
			compositeoutletstructure_maxtwtols=compositeoutletstructure_maxtwtol;
			compositeoutletstructure_minhwtols=compositeoutletstructure_minhwtol;
			compositeoutletstructure_maxhwtols=compositeoutletstructure_maxhwtol;
			compositeoutletstructure_minqtols=compositeoutletstructure_minqtol;
			compositeoutletstructure_maxqtols=compositeoutletstructure_maxqtol;
			compositeoutletstructure_overridehwranges=compositeoutletstructure_overridehwrange;
			compositeoutletstructure_overridetwranges=compositeoutletstructure_overridetwrange;
			outletstructurelistcounts=outletstructurelistcount;
			#endregion // User Code (17)
		}

		/// <summary>
		/// Unboxes to int like CompositeOutletStructure_MaxIterations; 0 is returned both for an
		/// absent id and for a stored count of 0.
		/// </summary>
		public int OutletStructureListCount(int id)
		{
			#region User Code (18)
			if (OutletStructureListCounts.Contains(id) && OutletStructureListCounts[id] != null)
				return (int)OutletStructureListCounts[id];
			return 0;
			#endregion // User Code (18)
		}

		#region Private Properties
		/// <summary>
		/// Each private property below returns its field unchanged, with no null check or copy, so
		/// the lookups see exactly the dictionary Initialize stored, or null before it runs.
		/// </summary>
		private System.Collections.IDictionary CompositeOutletStructure_HeadwaterSteps
		{
			#region User Code (19)
			get { return compositeoutletstructure_headwatersteps; }
			#endregion // User Code (19)
		}

		private System.Collections.IDictionary CompositeOutletStructure_MaxHeadwaterElevations
		{
			#region User Code (20)
			get { return compositeoutletstructure_maxheadwaterelevations; }
			#endregion // User Code (20)
		}

		private System.Collections.IDictionary CompositeOutletStructure_MaxHwTols
		{
			#region User Code (21)
			get { return compositeoutletstructure_maxhwtols; }
			#endregion // User Code (21)
		}

		/// <summary>
		/// Backs CompositeOutletStructure_MaxIterations, one of the two int lookups together with
		/// OutletStructureListCount.
		/// </summary>
		private System.Collections.IDictionary CompositeOutletStructure_MaxIterationss
		{
			#region User Code (22)
			get { return compositeoutletstructure_maxiterationss; }
			#endregion // User Code (22)
		}

		private System.Collections.IDictionary CompositeOutletStructure_MaxQTols
		{
			#region User Code (23)
			get { return compositeoutletstructure_maxqtols; }
			#endregion // User Code (23)
		}

		private System.Collections.IDictionary CompositeOutletStructure_MaxTailwaterElevations
		{
			#region User Code (24)
			get { return compositeoutletstructure_maxtailwaterelevations; }
			#endregion // User Code (24)
		}

		private System.Collections.IDictionary CompositeOutletStructure_MaxTwTols
		{
			#region User Code (25)
			get { return compositeoutletstructure_maxtwtols; }
			#endregion // User Code (25)
		}

		private System.Collections.IDictionary CompositeOutletStructure_MinHeadwaterElevations
		{
			#region User Code (26)
			get { return compositeoutletstructure_minheadwaterelevations; }
			#endregion // User Code (26)
		}

		private System.Collections.IDictionary CompositeOutletStructure_MinHwTols
		{
			#region User Code (27)
			get { return compositeoutletstructure_minhwtols; }
			#endregion // User Code (27)
		}

		private System.Collections.IDictionary CompositeOutletStructure_MinQTols
		{
			#region User Code (28)
			get { return compositeoutletstructure_minqtols; }
			#endregion // User Code (28)
		}

		private System.Collections.IDictionary CompositeOutletStructure_MinTailwaterElevations
		{
			#region User Code (29)
			get { return compositeoutletstructure_mintailwaterelevations; }
			#endregion // User Code (29)
		}

		private System.Collections.IDictionary CompositeOutletStructure_MinTwTols
		{
			#region User Code (30)
			get { return compositeoutletstructure_mintwtols; }
			#endregion // User Code (30)
		}

		private System.Collections.IDictionary CompositeOutletStructure_OverrideHwRanges
		{
			#region User Code (31)
			get { return compositeoutletstructure_overridehwranges; }
			#endregion // User Code (31)
		}

		private System.Collections.IDictionary CompositeOutletStructure_OverrideTwRanges
		{
			#region User Code (32)
			get { return compositeoutletstructure_overridetwranges; }
			#endregion // User Code (32)
		}

		private System.Collections.IDictionary CompositeOutletStructure_TailwaterSteps
		{
			#region User Code (33)
			get { return compositeoutletstructure_tailwatersteps; }
			#endregion // User Code (33)
		}

		private System.Collections.IDictionary OutletStructureListCounts
		{
			#region User Code (34)
			get { return outletstructurelistcounts; }
			#endregion // User Code (34)
		}
		#endregion // Private Properties
		#region Private Fields
		/// <summary>
		/// One dictionary per lookup, all null until Initialize; the class only reads them through
		/// Contains and the indexer and never writes to them.
		/// </summary>
		private System.Collections.IDictionary compositeoutletstructure_headwatersteps;
		private System.Collections.IDictionary compositeoutletstructure_maxheadwaterelevations;
		private System.Collections.IDictionary compositeoutletstructure_maxhwtols;
		private System.Collections.IDictionary compositeoutletstructure_maxiterationss;
		private System.Collections.IDictionary compositeoutletstructure_maxqtols;
		private System.Collections.IDictionary compositeoutletstructure_maxtailwaterelevations;
		private System.Collections.IDictionary compositeoutletstructure_maxtwtols;
		private System.Collections.IDictionary compositeoutletstructure_minheadwaterelevations;
		private System.Collections.IDictionary compositeoutletstructure_minhwtols;
		private System.Collections.IDictionary compositeoutletstructure_minqtols;
		private System.Collections.IDictionary compositeoutletstructure_mintailwaterelevations;
		private System.Collections.IDictionary compositeoutletstructure_mintwtols;
		private System.Collections.IDictionary compositeoutletstructure_overridehwranges;
		private System.Collections.IDictionary compositeoutletstructure_overridetwranges;
		private System.Collections.IDictionary compositeoutletstructure_tailwatersteps;
		private System.Collections.IDictionary outletstructurelistcounts;
		#endregion // Private Fields
	}
}
