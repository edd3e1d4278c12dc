using Syrofen.Support.Support;
/// <summary>
/// Gradual is 0 and abrupt 1.
/// </summary>
public enum TransitionTypeEnum
{
	GradualType,
	AbruptType
}
