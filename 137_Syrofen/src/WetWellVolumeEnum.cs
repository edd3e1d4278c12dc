/*
 * Wet well volume inputs: depth-area is 0, constant area 1 and volume function 2.
 */
using Syrofen.Support.Support;
public enum WetWellVolumeEnum
{
	WetWellDepthAreaType,
	WetWellConstantAreaType,
	WetWellVolumeFunctionType
}
