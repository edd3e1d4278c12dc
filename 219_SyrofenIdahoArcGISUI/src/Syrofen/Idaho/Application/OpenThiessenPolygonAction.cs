// The water product's Thiessen polygon tool inside the GIS host, which the plug-in's Thiessen polygon
// command asks the core for (CommandType.ThiessenPolygon); the storm product's own action
// opens its tool the same way. The GIS host's generator is 075's (HThiessenPolygon), which reads the nodes
// from the model and writes the polygons into the project's geodatabase itself.
using System.Collections;
using System.Windows.Forms;
using Syrofen.ArcGIS;
using Syrofen.ArcGIS.ThiessenPolygon;
using Syrofen.Domain;
using Syrofen.Drawing.Control.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support.Actions;
using Syrofen.Support.Support;

namespace Syrofen.Idaho.Application
{
	/// <summary>
	/// Makes, in the project's feature dataset, the polygon feature class of the Thiessen cells of the
	/// junctions, reservoirs and tanks selected in the host's map, or of all of them when none is
	/// selected: the generator's dialog asks for the class's name, its node ID field and the buffer
	/// round the nodes. True when the polygons were made.
	/// </summary>
	public class OpenThiessenPolygonAction : ActionBase<bool, IQueryGraphicalApplicationState>
	{
		// The node types whose points the generator takes.
		private static readonly int[] NodeTypes = { (int)DomainElementType.IdahoJunctionElementManager,
			(int)DomainElementType.IdahoReservoirElementManager, (int)DomainElementType.IdahoTankElementManager };

		public OpenThiessenPolygonAction(IQueryGraphicalApplicationState queryApplicationState)
			: base("OpenThiessenPolygonAction", queryApplicationState)
		{
		}

		protected override bool ExecuteImpl(IQueryGraphicalApplicationState queryApplicationState)
		{
			IApplicationModel applicationModel = queryApplicationState.QueryApplicationModel<IApplicationModel>();
			IApplicationManager manager = ApplicationManagerBase.GetInstance();
			IArcGISProject project = manager.CurrentProject;
			IDomainDataSet domainDataSet = project.DomainDataSet;

			HmIDCollection nodes = new HmIDCollection();
			Hashtable selected = new Hashtable();
			project.Selection.GetSelectedHmIDandTypeIDHashtable(selected);
			foreach (DictionaryEntry entry in selected)
			{
				if (System.Array.IndexOf(NodeTypes, (int)entry.Value) >= 0)
					nodes.Add((int)entry.Key);
			}
			if (nodes.Count == 0)
			{
				foreach (int nodeType in NodeTypes)
					nodes.AddRange(domainDataSet.DomainElementManager(nodeType).ElementIDs());
			}

			HThiessenPolygon generator = new HThiessenPolygon(project.Project);
			generator.Initialize(project.ArcGISProjectGeodatabase.FeatureDataset,
				(IScenario)domainDataSet.ScenarioManager.Element(domainDataSet.ScenarioManager.ActiveScenarioID), nodes);
			generator.ShowApplication(manager.ParentFormSurrogate.Handle.ToInt32(), project.Project, applicationModel);
			object featureClass;
			return generator.Finalize(out featureClass);
		}
	}
}
