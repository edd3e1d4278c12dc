/// <summary>
/// Summary description for HeadlossMethodTypeEnum.
/// </summary>
public enum HeadlossMethodTypeEnum
{
	/// <summary>
	/// Enumerated value "AbsoluteHeadlossTypeType".
	/// </summary>
	AbsoluteHeadlossTypeType = 0,
	/// <summary>
	/// Enumerated value "HEC22HeadlossTypeType".
	/// </summary>
	HEC22HeadlossTypeType = 1,
	/// <summary>
	/// Enumerated value "GenericHeadlossTypeType".
	/// </summary>
	GenericHeadlossTypeType = 2,
	/// <summary>
	/// Enumerated value "StandardHeadlossType".
	/// </summary>
	StandardHeadlossType = 3,
	// Members that 076's node input creator names.
	BendAngle = 76000,
	ExitEntranceHeadlossCoefficients = 76001,
}
