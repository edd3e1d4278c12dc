using Syrofen.Domain;

namespace Syrofen.ArcGIS
{
	/// <summary>
	/// The Thiessen-polygon generator as the GIS host plug-in calls it: Initialize with the output
	/// target, scenario and selection, ShowApplication for the dialog, Finalize for the feature class.
	/// (HThiessenPolygon implements it.)
	/// </summary>
	public interface IHThiessenPolygon
	{
		void Initialize(object ipGxObject, IScenario pScenario, Syrofen.Support.Support.HmIDCollection selection);
		void ShowApplication(int hWnd, Syrofen.Framework.Application.IDomainProject currentProject, Syrofen.Framework.Application.IApplicationModel applicationModel);
		bool Finalize(out object FeatureClass);
		Syrofen.Framework.Application.IDomainProject CurrentProject { get; }
	}
}
