namespace Syrofen.Hydraulics.FrictionMethods
{
	#region FrictionMethodBase Class
		
	/// <summary>
	/// Summary description for FrictionMethodBase.
	/// </summary>
	public abstract class FrictionMethodBase : IFrictionMethod
	{
		#region Constructor

		/// <summary>
		/// Constructs a FrictionMethodBase.
		/// </summary>
		protected FrictionMethodBase()
		{
		}

		#endregion

		#region Methods - Public
		/// <summary>
		/// Solves for the Velocity of the friction portion of the backwater curve.
		/// </summary>
		/// <param name="FrictionSlope">The Slope in feet per foot.</param>
		/// <param name="RoughnessCoefficient">A roughness coefficient.</param>
		/// <param name="HydraulicRadius">The hydraulic radius in feet.</param>
		/// <param name="KinematicViscosity">(Undocumented)</param>
		/// <returns>A Velocity in feet per second.</returns>
		public abstract double SolveForVelocity(double FrictionSlope, double RoughnessCoefficient, double HydraulicRadius, double KinematicViscosity);

		/// <summary>
		/// Solves for the RoughnessCoefficient of the friction portion of the backwater curve.
		/// </summary>
		/// <param name="FrictionSlope">The Friction Slope in feet per foot.</param>
		/// <param name="Velocity">Velocity in feet per second.</param>
		/// <param name="HydraulicRadius">The hydraulic radius in feet.</param>
		/// <param name="FrictionFactor"> The friction factor coefficient of the roughness of the surface of the pipe.</param>
		/// <param name="KinematicViscosity">(Undocumented)</param>
		/// <returns> The Roughness Coefficient unitless.</returns>
		public abstract double SolveForRoughnessCoefficient(double FrictionSlope, double Velocity, double HydraulicRadius, double FrictionFactor, double KinematicViscosity);

		/// <summary>
		/// Solves for the friction slope of the friction portion of the backwater curve.
		/// </summary>
		/// <param name="Velocity">Velocity in feet per second.</param>
		/// <param name="RoughnessCoefficient">A roughness coefficient.</param>
		/// <param name="HydraulicRadius">The hydraulic radius in feet.</param>
		/// <param name="KinematicViscosity">(Undocumented)</param>
		/// <returns>The slope in feet per foot.</returns>
		public abstract double SolveForFrictionSlope(double Velocity, double RoughnessCoefficient, double HydraulicRadius, double KinematicViscosity);

		#endregion

		
		#region Protected Methods

        /// <summary>
        /// Checks to ensure thate the roughness is positive and a number.
        /// </summary>
        /// <param name="RoughnessCoefficient"></param>
        /// <returns></returns>
		protected bool IsValidRoughness(double RoughnessCoefficient) 
		{
            // NaN is tested on its own because NaN <= 0 is false and would otherwise pass.
            if (double.IsNaN(RoughnessCoefficient) || RoughnessCoefficient <= 0) 
			{
				return false;
			}
			return true;
		}

		#endregion
	}
	
	#endregion
}
