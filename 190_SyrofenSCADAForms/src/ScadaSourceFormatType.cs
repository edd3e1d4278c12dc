/*
 * In this two-value enum, Single is 0 and Multiple is 1 by declaration order.
 */
using System;

namespace Syrofen.SCADA.Forms
{
	public enum ScadaSourceFormatType
	{
		Single,
		Multiple
	}
}
