using System;

namespace Syrofen.Drawing
{
	/// <summary>
	/// The control structures on a link, as flags. Start and Stop are the structures at the
	/// link's upstream and downstream ends (StartControlStructure and StopControlStructure are
	/// their other names), Center one in its middle (an orifice), FlapGate a flap gate at the
	/// downstream end. Each value that a control structure symbol draws is distinct, because the
	/// symbols are recorded under it.
	/// </summary>
	[Flags]
	public enum LinkControlStructureType : int
	{
		Undefined = 0,
		No = 0,
		Start = 0x01,
		Stop = 0x02,
		Both = Start | Stop,
		Center = 0x04,
		FlapGate = 0x08,
		StopFlapGate = Stop | FlapGate,
		StartControlStructure = Start,
		StopControlStructure = Stop,
		Orifice = Center,
	}
}
