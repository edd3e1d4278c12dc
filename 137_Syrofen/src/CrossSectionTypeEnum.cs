/// <summary>
/// Summary description for CrossSectionTypeEnum.
/// </summary>
public enum CrossSectionTypeEnum
{
	/// <summary>
	/// Enumerated value "CircularCxType".
	/// </summary>
	CircularCxType = 0,
	/// <summary>
	/// Enumerated value "ArchCxType".
	/// </summary>
	ArchCxType = 1,
	/// <summary>
	/// Enumerated value "EllipseCxType".
	/// </summary>
	EllipseCxType = 2,
	/// <summary>
	/// Enumerated value "BoxCxType".
	/// </summary>
	BoxCxType = 3,
	/// <summary>
	/// Enumerated value "BasketHandleCxType".
	/// </summary>
	BasketHandleCxType = 4,
	/// <summary>
	/// Enumerated value "HorseshoeCxType".
	/// </summary>
	HorseshoeCxType = 5,
	/// <summary>
	/// Enumerated value "EggCxType".
	/// </summary>
	EggCxType = 6,
	/// <summary>
	/// Enumerated value "SemiEllipseCxType".
	/// </summary>
	SemiEllipseCxType = 7,
        // Members that 076's input creators and validation name.
        Custom = 76000
}
