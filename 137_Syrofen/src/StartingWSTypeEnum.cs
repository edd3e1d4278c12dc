using Syrofen.Support.Support;
/// <summary>
/// Pond invert is 0, so an unset field starts the water surface at the invert.
/// </summary>
public enum StartingWSTypeEnum
{
	PondInvertType,
	UserDefinedWSElevationType,
        // Members that 076's input creators and validation name.
        BaseElevation = 76000,
        UserDefined = 76001,
        none = 76002,
        userDefined = 76003
}
