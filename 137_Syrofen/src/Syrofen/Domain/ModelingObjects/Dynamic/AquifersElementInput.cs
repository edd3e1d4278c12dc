/*
 * Holds the aquifer properties of many elements as twelve dictionaries keyed by element id and
 * answers per-element queries from them. Initialize stores the dictionaries by reference and
 * replaces any earlier set, so later changes to them are seen; until it is called, every accessor
 * returns 0. Each accessor hands its own dictionary to Value, which turns a null dictionary, a
 * missing id or a null entry into default(double), which is 0.
 */
using System.Collections;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	/// <summary>
	/// The aquifers' inputs (SWMM groundwater aquifer properties)
	/// keyed by element id, as SupportElementElementInput hands them on; a missing or null entry
	/// gives the type's default.
	/// </summary>
	public class AquifersElementInput
	{
		private IDictionary aquifers_Porositys;
		private IDictionary aquifers_WiltingPoints;
		private IDictionary aquifers_FieldCapacitys;
		private IDictionary aquifers_AquiferConductivitys;
		private IDictionary aquifers_ConductivitySlopes;
		private IDictionary aquifers_TensionSlopes;
		private IDictionary aquifers_UpperEvaporationFractions;
		private IDictionary aquifers_LowerEvaporationDepths;
		private IDictionary aquifers_LowerGroundwaterLossRates;
		private IDictionary aquifers_BottomElevations;
		private IDictionary aquifers_WaterTableElevations;
		private IDictionary aquifers_UnsaturatedZoneMoistures;

		/// <summary>
		/// Arguments are matched only by position and all twelve have the same type, so two swapped
		/// arguments compile and silently swap two properties; a null argument is allowed and makes
		/// that property read as 0.
		/// </summary>
		public void Initialize(IDictionary aquifers_porosity,IDictionary aquifers_wiltingpoint,IDictionary aquifers_fieldcapacity,IDictionary aquifers_aquiferconductivity,IDictionary aquifers_conductivityslope,IDictionary aquifers_tensionslope,IDictionary aquifers_upperevaporationfraction,IDictionary aquifers_lowerevaporationdepth,IDictionary aquifers_lowergroundwaterlossrate,IDictionary aquifers_bottomelevation,IDictionary aquifers_watertableelevation,IDictionary aquifers_unsaturatedzonemoisture)
		{
			aquifers_Porositys = aquifers_porosity;
			aquifers_WiltingPoints = aquifers_wiltingpoint;
			aquifers_FieldCapacitys = aquifers_fieldcapacity;
			aquifers_AquiferConductivitys = aquifers_aquiferconductivity;
			aquifers_ConductivitySlopes = aquifers_conductivityslope;
			aquifers_TensionSlopes = aquifers_tensionslope;
			aquifers_UpperEvaporationFractions = aquifers_upperevaporationfraction;
			aquifers_LowerEvaporationDepths = aquifers_lowerevaporationdepth;
			aquifers_LowerGroundwaterLossRates = aquifers_lowergroundwaterlossrate;
			aquifers_BottomElevations = aquifers_bottomelevation;
			aquifers_WaterTableElevations = aquifers_watertableelevation;
			aquifers_UnsaturatedZoneMoistures = aquifers_unsaturatedzonemoisture;
		}

		/// <summary>
		/// Example: with {7 → 0.4} stored, Aquifers_Porosity(7) gives 0.4 and Aquifers_Porosity(8)
		/// gives 0.
		/// </summary>
		public double Aquifers_Porosity(int id)
		{
			return Value<double>(aquifers_Porositys, id);
		}

		public double Aquifers_WiltingPoint(int id)
		{
			return Value<double>(aquifers_WiltingPoints, id);
		}

		public double Aquifers_FieldCapacity(int id)
		{
			return Value<double>(aquifers_FieldCapacitys, id);
		}

		public double Aquifers_AquiferConductivity(int id)
		{
			return Value<double>(aquifers_AquiferConductivitys, id);
		}

		public double Aquifers_ConductivitySlope(int id)
		{
			return Value<double>(aquifers_ConductivitySlopes, id);
		}

		public double Aquifers_TensionSlope(int id)
		{
			return Value<double>(aquifers_TensionSlopes, id);
		}

		public double Aquifers_UpperEvaporationFraction(int id)
		{
			return Value<double>(aquifers_UpperEvaporationFractions, id);
		}

		public double Aquifers_LowerEvaporationDepth(int id)
		{
			return Value<double>(aquifers_LowerEvaporationDepths, id);
		}

		public double Aquifers_LowerGroundwaterLossRate(int id)
		{
			return Value<double>(aquifers_LowerGroundwaterLossRates, id);
		}

		public double Aquifers_BottomElevation(int id)
		{
			return Value<double>(aquifers_BottomElevations, id);
		}

		public double Aquifers_WaterTableElevation(int id)
		{
			return Value<double>(aquifers_WaterTableElevations, id);
		}

		public double Aquifers_UnsaturatedZoneMoisture(int id)
		{
			return Value<double>(aquifers_UnsaturatedZoneMoistures, id);
		}

		/// <summary>
		/// The key is the boxed int id, so a dictionary keyed by another numeric type such as long
		/// finds nothing and yields the default. The cast unboxes, so an entry must be exactly a
		/// boxed T; a boxed float or int where T is double throws InvalidCastException.
		/// </summary>
		private static T Value<T>(IDictionary values, int id)
		{
			if (values != null && values.Contains(id) && values[id] != null)
				return (T)values[id];
			return default(T);
		}
	}
}
