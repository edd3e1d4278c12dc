/*
 * Numbers the physical dimensions of measured values; the first block runs on from Length = 1 with
 * no explicit values, and later members carry explicit numbers from 102 up.
 */
namespace Syrofen.Support.Units
	{
	/// <summary>
	/// Describes the dimsion of measurement (flow, length, force, etc.) being used
	/// for other object attributes.
	/// </summary>
	public enum DimensionType
		{
		// Dimensionless Units
		Dimensionless=0,
		// Length 
		Length=1,
		/// <summary>
		/// Members from here take the next number in turn, so Area is 2, Mass is 3 and Unitless is
		/// 35; inserting a member here would shift every later value.
		/// </summary>
		Area ,      
		Mass,   
		Flow , 
		Percentage , 
		Time , 
		ReactionRate,
		SurfaceReactionRate,
		Pressure , 
		Concentration , 
		Volume ,
		Diffusivity ,   
		Temperature ,  
		Power ,  
		RainfallIntensity , 
		Angle , 
		InfiltrationRate ,
		Velocity , 
		Scale,
		NthOrderBulkReactionRate, 
		ZeroOrderSurfaceReactionRate,    
		CurrencyPerPower ,     
		CurrencyPerEnergy, 
		Slope , 
		FlowDensityPerArea, 
		Currency , 
		Population , 
		Energy , 
		MassRate , 
		SpecificWeight  , 
		FlowPerCapita , 
		PopulationDensityPerArea , 
		EmitterCoeff,
		CurrencyPerLength,
      /// <summary>
      /// Unitless is 35 and is a member apart from Dimensionless, which is 0.
      /// </summary>
      Unitless,
	   
		/// <summary>
		/// Explicit values resume at 102, leaving 36 to 101 unused; 107 is also skipped between
		/// MassPerArea and Inertia.
		/// </summary>
		ElectricalFrequency=102,
		RotationalFrequency=103,
      WeirCoefficient=104,
      DiameterLength=105,
      MassPerArea=106,
		Inertia = 108,
		CostPerUnitVolume =109,
		EnergyPerUnitVolume =110,
		Torque =111,
		SpringConstant =112,
		Force =113,
		Density =114,
		DischargePerPressureDrop =115,
		VolumerPerLength =116,
		SideWeirCoefficient =117,
		InfiltrationPerUnitDepth =118,
		PressurePerLength = 119,
		MassPerLength=120,
		PerLength=121,
		PerPressure=122,
		DynamicViscosity=123,
      CalorificValue=124,
      WeirCoefficientParameterized=125,
      SnowMeltCoefficient=126,
      BreakRate=127,
      MassPerEnergy = 128,

      ValveOpenCloseRateCoefficient = 129,
      EnergyPerPower = 130,
		DrainCoefficient = 131,
      NumberPerVolume = 132,

      NumbersPerArea = 133,
      MolesPerVolume=134,
      MolesPerArea=135
		}
	}
