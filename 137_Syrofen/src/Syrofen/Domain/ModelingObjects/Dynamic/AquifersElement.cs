using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	/// <summary>
	///  Aquifers element class.  This element is managed by a 
	///  AquifersElementManager.
	/// </summary>
	public class AquifersElement : SupportElementBase
	{
		/// <summary>
		///  AquifersElement constructor.
		/// </summary>
		public AquifersElement( int id, ISupportElementManager manager, Syrofen.Domain.DataObjects.ISupportElementManagerDataBroker supportElementDataBroker ) : base( id, manager, supportElementDataBroker )
		{}

		/// <summary>
		///  Accesses the Aquifers Aquifers Conductivity field value.
		/// </summary>
		public double Aquifers_AquiferConductivity
		{
			get
			{
				// Each getter unboxes the stored object straight to double. A null or non-double
				// stored value, such as a boxed int or float, throws InvalidCastException instead
				// of converting.
				return (double)AquifersElementManager.Aquifers_AquiferConductivityField.GetValue( Id );
			}
			set
			{
				// The value is boxed and handed to the field keyed by this element's Id. No range
				// or sign check is made here, so a negative porosity or a fraction above 1 is
				// stored as given.
				AquifersElementManager.Aquifers_AquiferConductivityField.SetValue( Id, value );
			}
		}
		/// <summary>
		///  Accesses the Aquifers Bottom Elevation field value.
		/// </summary>
		public double Aquifers_BottomElevation
		{
			get
			{
				return (double)AquifersElementManager.Aquifers_BottomElevationField.GetValue( Id );
			}
			set
			{
				AquifersElementManager.Aquifers_BottomElevationField.SetValue( Id, value );
			}
		}
		/// <summary>
		///  Accesses the Aquifers Conductivity Slope field value.
		/// </summary>
		public double Aquifers_ConductivitySlope
		{
			get
			{
				return (double)AquifersElementManager.Aquifers_ConductivitySlopeField.GetValue( Id );
			}
			set
			{
				AquifersElementManager.Aquifers_ConductivitySlopeField.SetValue( Id, value );
			}
		}
		/// <summary>
		///  Accesses the Aquifers Field Capacity field value.
		/// </summary>
		public double Aquifers_FieldCapacity
		{
			get
			{
				return (double)AquifersElementManager.Aquifers_FieldCapacityField.GetValue( Id );
			}
			set
			{
				AquifersElementManager.Aquifers_FieldCapacityField.SetValue( Id, value );
			}
		}
		/// <summary>
		///  Accesses the Aquifers Lower Evaporation Depth field value.
		/// </summary>
		public double Aquifers_LowerEvaporationDepth
		{
			get
			{
				return (double)AquifersElementManager.Aquifers_LowerEvaporationDepthField.GetValue( Id );
			}
			set
			{
				AquifersElementManager.Aquifers_LowerEvaporationDepthField.SetValue( Id, value );
			}
		}
		/// <summary>
		///  Accesses the Aquifers Lower Groundwater Loss Rate field value.
		/// </summary>
		public double Aquifers_LowerGroundwaterLossRate
		{
			get
			{
				return (double)AquifersElementManager.Aquifers_LowerGroundwaterLossRateField.GetValue( Id );
			}
			set
			{
				AquifersElementManager.Aquifers_LowerGroundwaterLossRateField.SetValue( Id, value );
			}
		}
		/// <summary>
		///  Accesses the Aquifers Porosity field value.
		/// </summary>
		public double Aquifers_Porosity
		{
			get
			{
				return (double)AquifersElementManager.Aquifers_PorosityField.GetValue( Id );
			}
			set
			{
				AquifersElementManager.Aquifers_PorosityField.SetValue( Id, value );
			}
		}
		/// <summary>
		///  Accesses the Aquifers Tension Slope field value.
		/// </summary>
		public double Aquifers_TensionSlope
		{
			get
			{
				return (double)AquifersElementManager.Aquifers_TensionSlopeField.GetValue( Id );
			}
			set
			{
				AquifersElementManager.Aquifers_TensionSlopeField.SetValue( Id, value );
			}
		}
		/// <summary>
		///  Accesses the Aquifers Unsaturated Zone Moisture field value.
		/// </summary>
		public double Aquifers_UnsaturatedZoneMoisture
		{
			get
			{
				return (double)AquifersElementManager.Aquifers_UnsaturatedZoneMoistureField.GetValue( Id );
			}
			set
			{
				AquifersElementManager.Aquifers_UnsaturatedZoneMoistureField.SetValue( Id, value );
			}
		}
		/// <summary>
		///  Accesses the Aquifers Upper Evaporation Fraction field value.
		/// </summary>
		public double Aquifers_UpperEvaporationFraction
		{
			get
			{
				return (double)AquifersElementManager.Aquifers_UpperEvaporationFractionField.GetValue( Id );
			}
			set
			{
				AquifersElementManager.Aquifers_UpperEvaporationFractionField.SetValue( Id, value );
			}
		}
		/// <summary>
		///  Accesses the Aquifers Water Table Elevation field value.
		/// </summary>
		public double Aquifers_WaterTableElevation
		{
			get
			{
				return (double)AquifersElementManager.Aquifers_WaterTableElevationField.GetValue( Id );
			}
			set
			{
				AquifersElementManager.Aquifers_WaterTableElevationField.SetValue( Id, value );
			}
		}
		/// <summary>
		///  Accesses the Aquifers Wilting Point field value.
		/// </summary>
		public double Aquifers_WiltingPoint
		{
			get
			{
				return (double)AquifersElementManager.Aquifers_WiltingPointField.GetValue( Id );
			}
			set
			{
				AquifersElementManager.Aquifers_WiltingPointField.SetValue( Id, value );
			}
		}
		/// <summary>
		///  Convenience method for casting the ElementManager refer to the concrete type.
		/// </summary>
		private AquifersElementManager AquifersElementManager
		{
			get
			{
				// All properties in this class go through this cast. If the element was built with
				// a manager that is not an AquifersElementManager, the first property access
				// throws InvalidCastException.
				return (AquifersElementManager)(Manager);
			}
		}
	}
}
