/// <summary>
/// Summary description for StructureShapeTypeEnum.
/// </summary>
public enum StructureShapeTypeEnum
{
	/// <summary>
	/// Enumerated value "CircularStructureType".
	/// </summary>
	CircularStructureType = 0,
	/// <summary>
	/// Enumerated value "BoxStructureType".
	/// </summary>
	BoxStructureType = 1,
}
