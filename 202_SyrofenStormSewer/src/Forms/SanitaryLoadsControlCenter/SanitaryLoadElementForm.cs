using Syrofen.Framework.Application;
using Syrofen.StormSewer.Forms.InflowControlCenter;

namespace Syrofen.StormSewer.Forms.SanitaryLoadsControlCenter
{
	/// <summary>
	/// The sanitary load control center's dialog on the picked elements: the rows of the sanitary
	/// load element editor model (load definition, pattern and base flow, unit load and count).
	/// </summary>
	public class SanitaryLoadElementForm : InflowElementEditorForm
	{
		public SanitaryLoadElementForm(SyrofenFormModel formModel)
			: base(formModel)
		{
		}
	}
}
