/// <summary>
/// Summary description for CxDataTypeEnum.
/// </summary>
public enum CxDataTypeEnum
{
	/// <summary>
	/// Enumerated value "TrapizoidalCxType".
	/// </summary>
	TrapizoidalCxType = 0,
	/// <summary>
	/// Enumerated value "GenericCxType".
	/// </summary>
	GenericCxType = 1,
        // Members that 076's input creators and validation name.
        SimpleTrapezoidal = 76000,
        Generic = 76001,
        Trapezoidal = 76002,
        TRAPEZOIDAL = 76003,
        // The cross-section kinds 204's element editor base names.
        Circular = 20600, MetaCulvert = 20601, ArchPipe = 20602
}
