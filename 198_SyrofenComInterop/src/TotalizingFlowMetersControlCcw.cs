/*
 * Exposes an empty UserControl to COM under its own ProgId and CLSID; the parameterless
 * constructor adds no child controls.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Microsoft.Win32;

using Syrofen.Drawing.Control.Components;

namespace Syrofen.ComInterop
{
	[ProgId("Syrofen.SyrofenTotalizingFlowMetersUserControl")]
	[Guid("C3B71A5E-9B8B-4208-9803-271E26A03C8C")]
	public class TotalizingFlowMetersControlCcw : UserControl, IDisposable
	{	
		public TotalizingFlowMetersControlCcw()
		{
		}
	}
}
