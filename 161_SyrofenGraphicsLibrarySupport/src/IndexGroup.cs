using System;

namespace Syrofen.GraphicsLibrary.Support {
	/// <summary>
	/// Flags can be combined. All = 0x07 selects start, stop and intermediate vertices.
	/// </summary>
	[Flags]
	public enum IndexGroup : byte {
		None = 0x00,
		Start = 0x01,
		Stop = 0x02,
		Intermediates = 0x04,
		All = Start | Stop | Intermediates,
		// The label, input and result index groups (the drawing domain, 142).
		Label = 0x08, Input = 0x10, Result = 0x20
	}
}
