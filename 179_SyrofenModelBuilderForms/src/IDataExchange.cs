using Syrofen.Framework.Application;
using Syrofen.Framework.Support;

namespace Syrofen.ModelBuilder.Forms
{
	/// <summary>
	/// The model builder's window as its hosts (the drawing's model builder action, the CAD and GIS
	/// platforms) open it: shown over a project, it reports whether the model changed.
	/// </summary>
	public interface IDataExchange
	{
		bool ShowDialog(object parentFormOwner, IProject currentProject, ISyrofenArcGisHelper arcGisHelper, bool supportsPolygonElementTypes, bool shouldManuallyLoadBentleyDlls);

		bool ControlsModified { get; }
	}
}
