// The caption keys of the plug-in's top-level menus that AnalysisMenu names. Each key's text ships in
// Resources/SyrofenStrings.resx, read through the text manager.
namespace Syrofen.Idaho.ArcGIS.UI
{
	public static class GlobalMenuResources
	{
		public const string ANALYSIS = "AnalysisMenu";
	}
}
