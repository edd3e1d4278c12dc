/*
 * SWMM interface file modes: None is 0, Use is 1 and Save is 2.
 */
using Syrofen.Support.Support;
public enum SWMMInterfaceFileUsageMode
{
	None,
	Use,
	Save
}
