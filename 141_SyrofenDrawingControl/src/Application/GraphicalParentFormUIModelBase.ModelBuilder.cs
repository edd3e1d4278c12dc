namespace Syrofen.Drawing.Control.Application
{
	public abstract partial class GraphicalParentFormUIModelBase
	{
		partial void SetModelBuilderHelpFile()
		{
                // The external database connection manager reads its help path from a static
                // field. It is set before any user control is created.
                Syrofen.ModelBuilder.HmExternalDBConnectionManager.HelpFilePath =
                    ApplicationModel.Description.HelpFile;
		}
	}
}
