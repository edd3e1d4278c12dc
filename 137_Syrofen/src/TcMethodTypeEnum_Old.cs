/*
 * Time of concentration methods are numbered implicitly, from UserDefinedTcType at 0 to
 * KirpichPAType at 12.
 */
using Syrofen.Support.Support;
public enum TcMethodTypeEnum_Old
{
	UserDefinedTcType,
	CarterType,
	EaglesonType,
	FAAType,
	KerbyHathawayType,
	KirpichTNType,
	LengthAndVelocityType,
	ScsLagType,
	Tr55SheetFlowType,
	Tr55ShallowConcentratedFlowType,
	Tr55ChannelFlowType,
	EspeyWinslowType,
	KirpichPAType
}
