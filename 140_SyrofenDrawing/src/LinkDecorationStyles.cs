using System;

namespace Syrofen.Drawing
{
	/// <summary>
	/// Where a link decoration sits on its link, as flags: Left near the upstream end, Center at
	/// the middle, and otherwise near the downstream end, where Upstream and Downstream tell which
	/// way the marker points.
	/// </summary>
	[Flags]
	public enum LinkDecorationStyles : int
	{
		None = 0,
		Upstream = 0x01,
		Downstream = 0x02,
		Left = 0x04,
		Center = 0x08,
	}
}
