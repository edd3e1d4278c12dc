using Syrofen.Support.Support;
/// <summary>
/// Gradual is 0 and abrupt 1.
/// </summary>
public enum TransitionTypeEnum
{
	GradualType,
	AbruptType,
        // Members that 076's input creators and validation name.
        GradualTransition = 76000
}
