/*
 * Declares a report editor model with only an empty constructor; it holds no state and creating
 * one does nothing else.
 */
using Syrofen.Support.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Framework.Support;
using Syrofen.Water.Forms.Support.Components.Curves;

namespace Syrofen.Water.Forms.EditorModel.Components.Curves
{
	public class TotalizingFlowMeterSingleElementReportEditorModel
	{
		#region Constructors (1) 

		public TotalizingFlowMeterSingleElementReportEditorModel()
		{
		}

		#endregion Constructors 
	}
}
