/// <summary>
/// Number of rectangular sidewalls removed: None is 0, One is 1 and Both is 2.
/// </summary>
public enum SwmmRecSidewallRemove
{
	None,
	One,
	Both
}
