using Syrofen.Framework.Application;
using Syrofen.StormSewer.Forms.Components.Rainfall;

namespace Syrofen.StormSewer.Forms.EngineeringLibrary.Rainfall
{
	/// <summary>
	/// The dialog in which a dimensionless rainfall curve of the engineering library is edited: it shows
	/// the rainfall curve element control over its form model, with OK and Cancel.
	/// (Its caller is RainfallDictionaryEngineeringLibraryElementEditorModel.)
	/// </summary>
	public class RainfallCurveDictionaryLibraryElementEditorForm : RainfallLibraryElementEditorFormBase
	{
		public RainfallCurveDictionaryLibraryElementEditorForm(SyrofenFormModel aformmodel)
			: base(aformmodel, new RainfallCurveDictionaryLibraryElementUserControl(), "RainfallCurveDictionaryLibraryElementEditorForm")
		{
		}
	}
}
