/*
 * Holds string constants, one per time-of-concentration check or condition, for use as lookup
 * keys. Each value is the member's own name with an HH_ prefix, so a key string maps back to its
 * constant by dropping that prefix. Because every member is const, they are read through the type
 * name and no instance is ever needed.
 */
namespace Syrofen.Calculations.HandH.Loading.Support.Common.TimeOfConcentration
{
	/// <summary>
	/// a structure that can contain all the known LEAF keys
	/// </summary>
	public struct HydrologyValidationKeys
	{
		/// <summary>
		/// Each value is a verbatim string, and renaming a constant does not change its value, so
		/// keep the name and value matched by hand.
		/// </summary>
		public const string TcHydraulicLengthInvalid            = @"HH_TcHydraulicLengthInvalid";
		public const string TcSlopeInvalid                      = @"HH_TcSlopeInvalid";
		/// <summary>
		/// Unlike most neighbours this key has no Invalid suffix, and its value keeps that same
		/// form.
		/// </summary>
		public const string TcPercentImpervious                 = @"HH_TcPercentImpervious";
		public const string TcManningsNInvalid                  = @"HH_TcManningsNInvalid";
		public const string TcHydraulicRadiusInvalid            = @"HH_TcHydraulicRadiusInvalid";
		public const string TcMultiplierInvalid                 = @"HH_TcMultiplierInvalid";
		public const string TcChannelFactorInvalid              = @"HH_TcChannelFactorInvalid";
		public const string TcOverlandQLengthInvalid            = @"HH_TcOverlandQLengthInvalid";
		public const string TcRationalCInvalid                  = @"HH_TcRationalCInvalid";
		public const string TcVelocityInvalid                   = @"HH_TcVelocityInvalid";
		public const string TcScsCNInvalid                      = @"HH_TcScsCNInvalid";
		public const string TcFlowAreaInvalid                   = @"HH_TcFlowAreaInvalid";
		public const string TcWettedPerimeterInvalid            = @"HH_TcWettedPerimeterInvalid";
		public const string TcPInvalid                          = @"HH_TcPInvalid";
		public const string TcUserDefinedInvalid                = @"HH_TcUserDefinedInvalid";
		public const string TcHortonsRoughnessInvalid           = @"HH_TcHortonsRoughnessInvalid";
		public const string TcKinematicWaveNotSupported         = @"HH_TcKinematicWaveNotSupported";
		public const string TcHEC22SheetFlowNotSupported        = @"HH_TcHEC22SheetFlowNotSupported";
		public const string TcKCoefficientInvalid               = @"HH_TcKCoefficientInvalid";
		public const string TcNoTcData                          = @"HH_TcNoTcData";
	}
}
