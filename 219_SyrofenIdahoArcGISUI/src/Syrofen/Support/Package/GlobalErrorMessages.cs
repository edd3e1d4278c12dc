// The text keys of the error messages that the plug-in's analysis commands show (namespace
// Syrofen.Support.Package, which the commands name). Each key's text ships in
// Resources/SyrofenStrings.resx, read through the text manager.
namespace Syrofen.Support.Package
{
	public static class GlobalErrorMessages
	{
		/// <summary>The title of the warning shown when a compute or validation fails.</summary>
		public const string ENGINE_ERROR = "ENGINE_ERROR";
	}
}
