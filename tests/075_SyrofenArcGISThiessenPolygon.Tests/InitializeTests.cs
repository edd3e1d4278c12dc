/*
 * Runs HThiessenPolygon.Initialize against a small model in a temporary SQLite data source and
 * checks what it leaves in the CreatePolygonLayer singleton. The test builds a network data set
 * type with a point junction element type, adds two junctions with geometry in a new scenario, and
 * selects both. HostManager and HostProject stand in for the GIS host; constructing the manager is
 * enough, and no reference to it is kept. The finally block clears the singleton and closes and
 * removes the workspace, data source and file, and the Sequential collection runs these tests one
 * at a time.
 */
using System;
using System.IO;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;

using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;

using Syrofen.ArcGIS.ThiessenPolygon.Support;
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Application;
using Syrofen.Support.Library;
using Syrofen.Support.Support;

using Xunit;

namespace Syrofen.ArcGIS.ThiessenPolygon.Tests
{
	[Collection("Sequential")]
	public class InitializeTests
	{
		/// <summary>The host's project: answers the model's data set and nothing else.</summary>
		private sealed class HostProject : RealProxy
		{
			private readonly IDomainDataSet m_DataSet;

			public HostProject(IDomainDataSet dataSet) : base(typeof(IDomainProject)) { m_DataSet = dataSet; }

			/// <summary>
			/// Every call made on the transparent proxy arrives here. The DomainDataSet getter
			/// returns the data set, every other member returns null, and no out arguments are
			/// passed back.
			/// </summary>
			public override IMessage Invoke(IMessage msg)
			{
				IMethodCallMessage call = (IMethodCallMessage)msg;
				object result = call.MethodName == "get_DomainDataSet" ? m_DataSet : null;
				return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
			}
		}

		/// <summary>The GIS host's application manager with its open project.</summary>
		private sealed class HostManager : ApplicationManagerBase, IArcGISProject
		{
			private readonly IDomainProject m_Project;

			public HostManager(IDomainProject project) { m_Project = project; }
			/// <summary>
			/// The manager reports itself as the current project, so DomainDataSet comes from the
			/// wrapped proxy; its other project members return null or false.
			/// </summary>
			public override IArcGISProject CurrentProject { get { return this; } }
			public IDomainProject Project { get { return m_Project; } }
			public IDomainDataSet DomainDataSet { get { return m_Project.DomainDataSet; } }
			public IArcGISProjectGeodatabase ArcGISProjectGeodatabase { get { return null; } }
			public ESRI.ArcGIS.Geodatabase.IWorkspace Workspace { get { return null; } }
			public IArcGISSelection Selection { get { return null; } }
			public bool IsSI { get { return false; } }
		}

		/// <summary>
		/// Initialize with a feature dataset and a selection: the dataset's workspace becomes the
		/// output, and of the selected elements the junctions give the points to build polygons round.
		/// </summary>
		[Fact]
		public void InitializeGathersTheSelectedJunctionPoints()
		{
			string fileName = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".sqlite");
			GenericDataSource source = new GenericDataSource();
			source.SetConnectionProperty(ConnectionProperty.ConnectionType, ConnectionType.Sqlite);
			source.SetConnectionProperty(ConnectionProperty.FileName, fileName);
			source.Create();
			source.Open();
			MemoryWorkspace output = new MemoryWorkspace(Path.GetRandomFileName());
			try
			{
				// The schema changes go between BeginSchemaEdit and EndSchemaEdit: the data set
				// type, its geometry alternative type and the junction element type.
				source.BeginSchemaEdit();
				IDomainDataSetType type = source.AddDomainDataSetType("Network");
				type.AddStandardAlternativeType("HmiDataSetGeometry");
				// The water product's junctions, under their standard element type id.
				IDomainElementType junction = type.AddDomainElementType("Junction", DomainElementShapeType.Point, 0);
				((IElementTypeUpdatable)junction).SetId((int)DomainElementType.IdahoJunctionElementManager);
				DomainDataSetTypeLoaderLibrary.LoadDomainDataSetType(type, new SchemaVersion(1, 0, 0, 0));
				source.EndSchemaEdit();
				source.ActiveDataSetTypeID = type.Id;
				IDomainDataSet dataSet = source.DomainDataSetManager.AddDomainDataSet(type.Id, "Model");
				// The new scenario gets a new HmiDataSetGeometry alternative and is made active.
				// The junction geometry written below is set through that alternative's field.
				int scenarioID = dataSet.ScenarioManager.Add();
				((IScenario)dataSet.ScenarioManager.Element(scenarioID)).AlternativeID("HmiDataSetGeometry", dataSet.AlternativeManager("HmiDataSetGeometry").Add());
				dataSet.ScenarioManager.ActiveScenarioID = scenarioID;

				IDomainElementManager junctions = dataSet.DomainElementManager((int)DomainElementType.IdahoJunctionElementManager);
				HmIDCollection selection = new HmIDCollection();
				// Adds two junctions at (10, 20) and (30, 40) and selects both, in that order.
				foreach (double[] xy in new[] { new[] { 10.0, 20.0 }, new[] { 30.0, 40.0 } })
				{
					int id = junctions.Add();
					((IEditField)junctions.DomainElementField("HMIGeometry", "HmiDataSetGeometry")).SetValue(id, new GeometryPoint(xy[0], xy[1]));
					selection.Add(id);
				}
				new HostManager((IDomainProject)new HostProject(dataSet).GetTransparentProxy());
				IFeatureDataset target = output.CreateFeatureDataset("base", null);

				new HThiessenPolygon(null).Initialize(target, (IScenario)dataSet.ScenarioManager.Element(scenarioID), selection);

				// The output workspace must be the one that created the target dataset. The ids
				// must match the selection in order, and there must be one point per junction, the
				// second at (30, 40).
				CreatePolygonLayer layer = CreatePolygonLayer.Current;
				Assert.Same(output, layer.OutputWorkspace);
				Assert.Same(target, layer.OutputFeatDataSet);
				Assert.Equal(new object[] { selection[0], selection[1] }, layer.arrayHmID.ToArray());
				Assert.Equal(2, layer.m_PolygonPoint.Count);
				Assert.Equal(30.0, ((IPoint)layer.m_PolygonPoint[1]).X);
				Assert.Equal(40.0, ((IPoint)layer.m_PolygonPoint[1]).Y);
			}
			finally
			{
				// Clearing the singleton keeps this test's state from reaching the next test.
				CreatePolygonLayer.FinalizeSingleton();
				output.Close();
				source.Close();
				File.Delete(fileName);
			}
		}
	}
}
