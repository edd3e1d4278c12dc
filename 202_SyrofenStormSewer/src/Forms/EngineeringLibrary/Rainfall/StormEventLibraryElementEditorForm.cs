using Syrofen.Framework.Application;
using Syrofen.StormSewer.Forms.Components.Rainfall;

namespace Syrofen.StormSewer.Forms.EngineeringLibrary.Rainfall
{
	/// <summary>
	/// The dialog in which a storm event of the engineering library is edited: it shows the storm event
	/// element control over the storm event library element form model, with OK and Cancel.
	/// (Its caller is StormEventEngineeringLibraryElementEditorModel.ShowStormEventEditor.)
	/// </summary>
	public class StormEventLibraryElementEditorForm : RainfallLibraryElementEditorFormBase
	{
		public StormEventLibraryElementEditorForm(SyrofenFormModel aformmodel)
			: base(aformmodel, new StormEventLibraryElementUserControl(), "StormEventLibraryElementEditorForm")
		{
		}
	}
}
