/// <summary>
/// Arch data input modes.
/// </summary>
public enum ArchDataTypeEnum
{
	 ArchRiseAndSpan = 0,
	 StandardArchCode = 1,
}
