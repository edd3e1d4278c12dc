using Syrofen.Support.Support;
/// <summary>
/// Gradual is 0 and abrupt 1.
/// </summary>
public enum TransitionTypeEnum
{
	GradualType,
	AbruptType,
        // Members that 076's input creators and validation name; none plainly the same as a member above.
        GradualTransition = 76000
}
