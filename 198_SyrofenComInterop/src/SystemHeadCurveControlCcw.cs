/*
 * Declares an empty UserControl that COM clients can create, with its own ProgId and CLSID and no
 * child controls.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Microsoft.Win32;

using Syrofen.Drawing.Control.Components;

namespace Syrofen.ComInterop
{
	[ProgId("Syrofen.SyrofenSystemHeadCurveUserControl")]
	[Guid("7D10A55F-6EAE-4c3c-8B65-BF2B5054B14C")]
	public class SystemHeadCurveControlCcw : UserControl, IDisposable
	{	
		public SystemHeadCurveControlCcw()
		{
		}
	}
}
