/// <summary>
/// Two culvert equation forms, numbered 0 and 1 in order.
/// </summary>
public enum CulvertEquationFormEnum
{
	 CulvertForm1Type = 0,
	 CulvertForm2Type = 1,
}
