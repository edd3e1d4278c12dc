/*
 * Serves per-id pollutant inputs from five caller-supplied dictionaries keyed by int id.
 * Initialize stores the references, and each public lookup reads its dictionary through a private
 * property, unboxing the entry to double, or to int for Pollutant_CoPollutant, when the id is
 * present and non-null, and returning 0 otherwise. Lookups before Initialize throw
 * NullReferenceException.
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
	public class PollutantElementInput
	{
		public PollutantElementInput()
		{
			#region User Code (1)
			#endregion // User Code (1)
		}

		/// <summary>
		/// Parameters run pollutant_rainconcentration, pollutant_groundwaterconcentration,
		/// pollutant_pollutantdecaycoefficient, pollutant_copollutant, pollutant_cofraction, an
		/// order unlike the alphabetical fields; assignments pair by name, and only references are
		/// stored, so caller changes remain visible.
		/// </summary>
		public void Initialize(System.Collections.IDictionary pollutant_rainconcentration,System.Collections.IDictionary pollutant_groundwaterconcentration,System.Collections.IDictionary pollutant_pollutantdecaycoefficient,System.Collections.IDictionary pollutant_copollutant,System.Collections.IDictionary pollutant_cofraction)
		{
			#region User Code (2)
			pollutant_rainconcentrations=pollutant_rainconcentration;
			pollutant_groundwaterconcentrations=pollutant_groundwaterconcentration;
			pollutant_pollutantdecaycoefficients=pollutant_pollutantdecaycoefficient;
			pollutant_copollutants=pollutant_copollutant;
			pollutant_cofractions=pollutant_cofraction;
			#endregion // User Code (2)
		}

		/// <summary>
		/// Read separately from Pollutant_CoPollutant: for an id with a Pollutant_CoFraction entry
		/// but none in the Pollutant_CoPollutant dictionary, this returns the stored value while
		/// Pollutant_CoPollutant returns 0, and nothing here reconciles the two.
		/// </summary>
		public double Pollutant_CoFraction(int id)
		{
			#region User Code (3)
			if (Pollutant_CoFractions.Contains(id) && Pollutant_CoFractions[id] != null)
				return (double)Pollutant_CoFractions[id];
			return 0;
			#endregion // User Code (3)
		}

		/// <summary>
		/// The only int lookup here: the entry must be a boxed int, and 0 comes back for an absent
		/// id exactly as for a stored 0.
		/// </summary>
		public int Pollutant_CoPollutant(int id)
		{
			#region User Code (4)
			if (Pollutant_CoPollutants.Contains(id) && Pollutant_CoPollutants[id] != null)
				return (int)Pollutant_CoPollutants[id];
			return 0;
			#endregion // User Code (4)
		}

		public double Pollutant_GroundWaterConcentration(int id)
		{
			#region User Code (5)
			if (Pollutant_GroundWaterConcentrations.Contains(id) && Pollutant_GroundWaterConcentrations[id] != null)
				return (double)Pollutant_GroundWaterConcentrations[id];
			return 0;
			#endregion // User Code (5)
		}

		public double Pollutant_PollutantDecayCoefficient(int id)
		{
			#region User Code (6)
			if (Pollutant_PollutantDecayCoefficients.Contains(id) && Pollutant_PollutantDecayCoefficients[id] != null)
				return (double)Pollutant_PollutantDecayCoefficients[id];
			return 0;
			#endregion // User Code (6)
		}

		/// <summary>
		/// The null check guards the unboxing, which would throw NullReferenceException on a null
		/// entry; a value stored as a boxed float or int throws InvalidCastException instead.
		/// </summary>
		public double Pollutant_RainConcentration(int id)
		{
			#region User Code (7)
			if (Pollutant_RainConcentrations.Contains(id) && Pollutant_RainConcentrations[id] != null)
				return (double)Pollutant_RainConcentrations[id];
			return 0;
			#endregion // User Code (7)
		}

		#region Private Properties
		private System.Collections.IDictionary Pollutant_CoFractions
		{
			#region User Code (8)
			get { return pollutant_cofractions; }
			#endregion // User Code (8)
		}
		private System.Collections.IDictionary Pollutant_CoPollutants
		{
			#region User Code (9)
			get { return pollutant_copollutants; }
			#endregion // User Code (9)
		}
		private System.Collections.IDictionary Pollutant_GroundWaterConcentrations
		{
			#region User Code (10)
			get { return pollutant_groundwaterconcentrations; }
			#endregion // User Code (10)
		}
		private System.Collections.IDictionary Pollutant_PollutantDecayCoefficients
		{
			#region User Code (11)
			get { return pollutant_pollutantdecaycoefficients; }
			#endregion // User Code (11)
		}
		private System.Collections.IDictionary Pollutant_RainConcentrations
		{
			#region User Code (12)
			get { return pollutant_rainconcentrations; }
			#endregion // User Code (12)
		}
		#endregion // Private Properties
		#region Private Fields
		private System.Collections.IDictionary pollutant_cofractions;
		private System.Collections.IDictionary pollutant_copollutants;
		private System.Collections.IDictionary pollutant_groundwaterconcentrations;
		private System.Collections.IDictionary pollutant_pollutantdecaycoefficients;
		private System.Collections.IDictionary pollutant_rainconcentrations;
		#endregion // Private Fields
	}
}
