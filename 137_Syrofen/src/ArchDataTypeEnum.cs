/// <summary>
/// Arch data input modes.
/// </summary>
public enum ArchDataTypeEnum
{
	 ArchRiseAndSpan = 0,
	 StandardArchCode = 1,
        // Members that 076's input creators and validation name.
        RiseSpan = 76000
}
