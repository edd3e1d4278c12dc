using Syrofen.Support.Support;
/// <summary>
/// Pond invert is 0, so an unset field starts the water surface at the invert.
/// </summary>
public enum StartingWSTypeEnum
{
	PondInvertType,
	UserDefinedWSElevationType
}
