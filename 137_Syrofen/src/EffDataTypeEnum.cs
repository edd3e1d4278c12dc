/// <summary>
/// Two kinds of Eff data: a table (0) or an equation (1).
/// </summary>
public enum EffDataTypeEnum
{
	 EffTableType = 0,
	 EffEquationType = 1,
}
