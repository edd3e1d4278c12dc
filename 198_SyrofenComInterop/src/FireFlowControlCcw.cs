/*
 * Declares a COM-creatable UserControl with a fixed GUID and ProgId whose constructor adds no
 * child controls.
 */
using Microsoft.Win32;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Syrofen.ComInterop
{
	[GuidAttribute("ED4AD7CB-5870-4644-9BF5-716E5BBB4E9F"), ProgId("Syrofen.SyrofenFireFlowControl")]
	public class FireFlowControlCcw : UserControl, System.IDisposable
	{
		#region Constructor
        public FireFlowControlCcw()
		{
        }
		#endregion
	}
}
