/*
 * Runs skeletonizer workers over small water models kept in temporary SQLite files and checks what
 * each run reports and leaves behind. Each test builds nodes and pipes through WaterModel, which
 * puts every element into both the domain data set and the topology network, then hands the model
 * to RunOperation with a run manager. Workers that share one run manager add to the same
 * statistics in call order, so the first test checks the trimmer and the series remover together.
 * Sorted turns id collections into sorted arrays so the asserts do not depend on the order the ids
 * come back in.
 */
using System;
using System.IO;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Network;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Xunit;

namespace Syrofen.Water.Skeletonizer.Engine.Tests
{
	public class SkeletonizerTests
	{
		/// <summary>
		/// A new water model on SQLite, made as the program makes one.
		/// </summary>
		private sealed class WaterModel : IDisposable
		{
			/// <summary>
			/// A random name in the temp folder keeps each test's database apart, and Dispose
			/// deletes the file.
			/// </summary>
			public readonly string FileName = Path.Combine(Path.GetTempPath(), "ske225-" + Path.GetRandomFileName() + ".sqlite");
			public readonly IdahoDataSource Source = new IdahoDataSource();
			public IdahoDomainDataSet DataSet { get { return Source.IdahoDomainDataSet; } }
			/// <summary>
			/// The network is built alongside the data set, and Node and Pipe add to both with the
			/// same ids. An element added to only one of them would leave the data set and the
			/// network out of step.
			/// </summary>
			public readonly HmiIdahoNetwork Network = new HmiIdahoNetwork();
			/// <summary>
			/// Id of the one pattern element made in the constructor; every demand row that Node
			/// writes points to it.
			/// </summary>
			public int Pattern;

			public WaterModel()
			{
				// The order matters: the connection properties are set before Create, Open comes
				// before the schema edit, and the domain data set type is added before any element
				// manager is used. Pattern needs the data set, so it is made last.
				Source.SetConnectionProperty(ConnectionProperty.ConnectionType, ConnectionType.Sqlite);
				Source.SetConnectionProperty(ConnectionProperty.FileName, FileName);
				Source.Create();
				Source.Open();
				Source.BeginSchemaEdit();
				Source.AddDomainDataSetType(Source.ExpectedDomainDataSetTypeName);
				Source.EndSchemaEdit();
				Pattern = DataSet.SupportElementManager((int)SupportElementType.IdahoPatternElementManager).Add();
			}

			/// <summary>
			/// Adds an element to whatever manager is given (reservoir, junction, tank or TCV), but
			/// registers it in the network as a JUNCTION vertex every time. A demand of zero or
			/// less adds no demand row, so Node(junctions, 0.002) gives one row with base flow
			/// 0.002 and the shared pattern.
			/// </summary>
			public int Node(IDomainElementManager manager, double demand)
			{
				int id = manager.Add();
				Network.AddVertex(id, HmiIdahoNetwork.JUNCTION, true);
				if (demand > 0)
				{
					IEditField demands = (IEditField)manager.DomainElementField("DemandCollection", "Demand");
					ICollectionFieldListManager list = (ICollectionFieldListManager)demands.GetValue(id);
					int row = list.Add();
					((IEditField)list.Field("DemandCollection_BaseFlow")).SetValue(row, demand);
					((IEditField)list.Field("DemandCollection_DemandPattern")).SetValue(row, Pattern);
					// The filled list is set back on the element's Demand field.
					demands.SetValue(id, list);
				}
				return id;
			}

			/// <summary>
			/// Stores both end nodes, the diameter and the length, marking the length as
			/// user-defined, then adds a PIPE edge under the same id. Merged lengths add up: 120
			/// and 80 become 200 in the first test.
			/// </summary>
			public int Pipe(int start, int stop, double diameter, double length)
			{
				IDomainElementManager pipes = DataSet.IdahoPipeElementManager;
				int id = pipes.Add();
				((IEditField)pipes.DomainElementField("HMITopologyStartNodeID", "HMIDataSetTopology")).SetValue(id, start);
				((IEditField)pipes.DomainElementField("HMITopologyStopNodeID", "HMIDataSetTopology")).SetValue(id, stop);
				((IEditField)pipes.DomainElementField("Physical_PipeDiameter", "Physical")).SetValue(id, diameter);
				((IEditField)pipes.DomainElementField("Physical_IsUserDefinedLength", "Physical")).SetValue(id, true);
				((IEditField)pipes.DomainElementField("Physical_UserDefinedLength", "Physical")).SetValue(id, length);
				Network.AddEdge(id, start, stop, HmiIdahoNetwork.PIPE, true);
				return id;
			}

			/// <summary>
			/// Sums the base flow over every demand row, so a junction with no rows gives 0. It
			/// reads only through the junction manager, so it is meant for junction ids.
			/// </summary>
			public double Demand(int node)
			{
				ICollectionFieldListManager list = (ICollectionFieldListManager)DataSet.IdahoJunctionElementManager.DomainElementField("DemandCollection", "Demand").GetValue(node);
				double total = 0;
				for (int row = 0; row < list.Count; row++)
					total += Convert.ToDouble(list.Field("DemandCollection_BaseFlow").GetValue(row));
				return total;
			}

			public void Dispose()
			{
				// The source is closed before its file is deleted.
				Source.Close();
				if (File.Exists(FileName))
					File.Delete(FileName);
			}
		}

		/// <summary>
		/// Runs one worker over the model as the native process did: the data brokers, candidate
		/// manager, operation and property cache handed to InitializeOperation, then Run.
		/// </summary>
		private static unsafe void RunOperation(CWorker worker, WaterModel model, CSkeProcessRunManager run, double diameterTolerance,
			string option = null, int immuneNode = 0, double diameterBelow = 0, bool preview = false)
		{
			CDataBrokerManager dataMan = new CDataBrokerManager(model.DataSet, 1, 1e-6);
			CImmuneElementManager immune = new CImmuneElementManager(dataMan);
			// An immuneNode of 0 means no node is protected.
			if (immuneNode != 0)
				immune.AddNode(immuneNode);
			// The candidate manager is built over the immune manager, and that is how a protected
			// node reaches the worker. The preview flag goes both here and to InitializeOperation.
			CCandidateElementManager candidates = new CCandidateElementManager(dataMan, immune, true, preview);
			// The operation and the cache are native allocations. The finally block deletes them
			// even when Run or the completion assert throws.
			COperation* operation = COperation.Create();
			CPropertyCache* cache = CPropertyCache.Create();
			try
			{
				((CToleranceBasedOperation*)operation)->set_tolerance(CToleranceBasedWorker.PipeDiameterTolerance, diameterTolerance);
				// A named option is switched on with the value 1; null leaves every option unset.
				if (option != null)
					operation->set_option(option, 1);
				// A diameter condition is added only for a positive threshold, using condition
				// code 2 as given.
				if (diameterBelow > 0)
					operation->add_condition(CScrubber.PipeDiameterAttribute, 2, diameterBelow);
				worker.InitializeOperation(run, operation, candidates, dataMan, model.Network, preview, cache);
				worker.Run();
				// Each run must report itself complete, or the test fails here.
				Assert.True(worker.OperationComplete());
			}
			finally
			{
				COperation.Delete(operation);
				CPropertyCache.Delete(cache);
			}
		}

		/// <summary>
		/// Traced: the trimmer removes dead end j3 with p4 and moves its 0.001 onto j1, giving
		/// 0.002 + 0.001 = 0.003. The series remover then joins p2 and p3 through j2, which has no
		/// demand, into one j1-to-tank pipe of 120 + 80 = 200. That leaves p1 and the merged pipe,
		/// so the network has 2 edges.
		/// </summary>
		[Fact]
		public void TrimmingAndSeriesRemovalTakeOutTheBranchAndTheSeriesPipes()
		{
			using (WaterModel model = new WaterModel())
			{
				UnitConversionManager.UnitIndex metres = UnitConversionManager.UnitIndex.Meters;
				int reservoir = model.Node(model.DataSet.IdahoReservoirElementManager, 0);
				int j1 = model.Node(model.DataSet.IdahoJunctionElementManager, 0.002);
				int j2 = model.Node(model.DataSet.IdahoJunctionElementManager, 0);
				int j3 = model.Node(model.DataSet.IdahoJunctionElementManager, 0.001);
				int tank = model.Node(model.DataSet.IdahoTankElementManager, 0);
				// reservoir -p1- j1 -p2- j2 -p3- tank, and the dead-end branch j1 -p4- j3. p1 is
				// wider than the tolerance allows, so j1 stays once the branch is gone.
				int p1 = model.Pipe(reservoir, j1, 0.5, 100);
				int p2 = model.Pipe(j1, j2, 0.2, 120);
				int p3 = model.Pipe(j2, tank, 0.2, 80);
				int p4 = model.Pipe(j1, j3, 0.1, 50);

				CSkeProcessRunManager run = new CSkeProcessRunManager();
				RunOperation(new CBranchTrimmer(), model, run, 0.01);
				RunOperation(new CSeriesPipeRemover(), model, run, 0.01);

				IProcessStatistics statistics = run.Statistics;
				Assert.Equal(new[] { p2, p3, p4 }, Sorted(statistics.DeletedPipes));
				Assert.Equal(new[] { j2, j3 }, Sorted(statistics.DeletedNodes));
				Assert.Equal(1, statistics.PipesCreatedCount);
				// Exactly one pipe was created, so index 0 is the merged pipe.
				int merged = statistics.CreatedPipes[0];

				// The data set holds the trimmed, merged network; the branch's demand went to j1.
				IDomainElementManager pipes = model.DataSet.IdahoPipeElementManager;
				Assert.Equal(new[] { p1, merged }, Sorted(pipes.ElementIDs()));
				Assert.Equal(j1, pipes.DomainElementField("HMITopologyStartNodeID", "HMIDataSetTopology").GetValue(merged));
				Assert.Equal(tank, pipes.DomainElementField("HMITopologyStopNodeID", "HMIDataSetTopology").GetValue(merged));
				Assert.Equal(200.0, Convert.ToDouble(pipes.DomainElementField("Physical_UserDefinedLength", "Physical").GetValue(merged)), 6);
				Assert.Equal(new[] { j1 }, Sorted(model.DataSet.IdahoJunctionElementManager.ElementIDs()));
				Assert.Equal(0.003, model.Demand(j1), 9);
				Assert.Equal(2, model.Network.NumberOfEdges);
				run.CloseProcess();
			}
		}

		/// <summary>
		/// j2 is protected, so j1 never becomes a dead end; the trimmer deletes nothing and both
		/// pipes stay.
		/// </summary>
		[Fact]
		public void AProtectedDeadEndStaysAndSoDoesItsBranch()
		{
			using (WaterModel model = new WaterModel())
			{
				int reservoir = model.Node(model.DataSet.IdahoReservoirElementManager, 0);
				int j1 = model.Node(model.DataSet.IdahoJunctionElementManager, 0);
				int j2 = model.Node(model.DataSet.IdahoJunctionElementManager, 0);
				int p1 = model.Pipe(reservoir, j1, 0.2, 100);
				int p2 = model.Pipe(j1, j2, 0.2, 100);

				CSkeProcessRunManager run = new CSkeProcessRunManager();
				RunOperation(new CBranchTrimmer(), model, run, 0.01, null, j2);

				Assert.Equal(0, run.Statistics.PipesDeletedCount);
				Assert.Equal(new[] { p1, p2 }, Sorted(model.DataSet.IdahoPipeElementManager.ElementIDs()));
			}
		}

		/// <summary>
		/// In preview the statistics list p2 as deleted, yet the data set keeps both pipes and both
		/// junctions, and no demand moves to j1.
		/// </summary>
		[Fact]
		public void PreviewModeReportsTheTrimButLeavesTheModel()
		{
			using (WaterModel model = new WaterModel())
			{
				int reservoir = model.Node(model.DataSet.IdahoReservoirElementManager, 0);
				int j1 = model.Node(model.DataSet.IdahoJunctionElementManager, 0);
				int j2 = model.Node(model.DataSet.IdahoJunctionElementManager, 0.001);
				int p1 = model.Pipe(reservoir, j1, 0.2, 100);
				int p2 = model.Pipe(j1, j2, 0.2, 100);

				CSkeProcessRunManager run = new CSkeProcessRunManager();
				RunOperation(new CBranchTrimmer(), model, run, 0.01, null, 0, 0, true);

				// j1 then ends the branch but joins the reservoir, which takes no load: it stays.
				Assert.Equal(new[] { p2 }, Sorted(run.Statistics.DeletedPipes));
				Assert.Equal(new[] { p1, p2 }, Sorted(model.DataSet.IdahoPipeElementManager.ElementIDs()));
				Assert.Equal(new[] { j1, j2 }, Sorted(model.DataSet.IdahoJunctionElementManager.ElementIDs()));
				Assert.Equal(0.0, model.Demand(j1), 9);
			}
		}

		/// <summary>
		/// The two pipes join the same junctions in opposite directions and still count as
		/// parallel. A tolerance of 0.5 lets diameters 0.2 and 0.3 be merged. The narrow pipe is
		/// deleted and the wide one takes the equivalent diameter, about 0.336 here.
		/// </summary>
		[Fact]
		public void ParallelRemovalKeepsTheWiderPipeAtTheEquivalentDiameter()
		{
			using (WaterModel model = new WaterModel())
			{
				int j1 = model.Node(model.DataSet.IdahoJunctionElementManager, 0);
				int j2 = model.Node(model.DataSet.IdahoJunctionElementManager, 0);
				int narrow = model.Pipe(j1, j2, 0.2, 100);
				int wide = model.Pipe(j2, j1, 0.3, 100);

				CSkeProcessRunManager run = new CSkeProcessRunManager();
				RunOperation(new CParallelPipeRemover(), model, run, 0.5, "UseEquivalentPipes");

				Assert.Equal(new[] { narrow }, Sorted(run.Statistics.DeletedPipes));
				Assert.Equal(new[] { wide }, Sorted(run.Statistics.UpdatedPipes));
				// Equal lengths and Hazen-Williams C: D^2.63 = 0.3^2.63 + 0.2^2.63.
				double expected = Math.Pow(Math.Pow(0.3, 2.63) + Math.Pow(0.2, 2.63), 1 / 2.63);
				Assert.Equal(expected, Convert.ToDouble(model.DataSet.IdahoPipeElementManager.DomainElementField("Physical_PipeDiameter", "Physical").GetValue(wide)), 6);
			}
		}

		/// <summary>
		/// The TCV node sits between two pipes; with AllowRemovalOfTCVs the TCV and both pipes go,
		/// one merged pipe is made, and a new isolation valve refers to it.
		/// </summary>
		[Fact]
		public void AnInlineTCVBecomesAnIsolationValveOnTheMergedPipe()
		{
			using (WaterModel model = new WaterModel())
			{
				int j1 = model.Node(model.DataSet.IdahoJunctionElementManager, 0);
				int tcv = model.Node(model.DataSet.DomainElementManager("TCV"), 0);
				int j2 = model.Node(model.DataSet.IdahoJunctionElementManager, 0);
				int p1 = model.Pipe(j1, tcv, 0.2, 30);
				int p2 = model.Pipe(tcv, j2, 0.2, 40);

				CSkeProcessRunManager run = new CSkeProcessRunManager();
				RunOperation(new CInlineIsolatingValveReplacer(), model, run, 0.01, "AllowRemovalOfTCVs");

				IProcessStatistics statistics = run.Statistics;
				Assert.Equal(new[] { tcv }, Sorted(statistics.DeletedTcvs));
				Assert.Equal(new[] { p1, p2 }, Sorted(statistics.DeletedPipes));
				int merged = statistics.CreatedPipes[0];
				int valve = statistics.CreatedIsolationValves[0];
				IDomainElementManager isolationValves = model.DataSet.DomainElementManager("PressureIsolationValve");
				Assert.Equal(merged, isolationValves.DomainElementField("HMITopologyReferenceNodeLinkID", "HMIDataSetTopology").GetValue(valve));
				Assert.Equal(0, model.DataSet.DomainElementManager("TCV").ElementIDs().Count);
			}
		}

		/// <summary>
		/// Both 0.1 pipes fall below the 0.15 condition. Removing the loop pipe j3-j1 still leaves
		/// j1, j2 and j3 joined through the 0.3 pipes.
		/// </summary>
		[Fact]
		public void TheScrubberRemovesASmallLoopPipeButNotASmallBranch()
		{
			using (WaterModel model = new WaterModel())
			{
				int reservoir = model.Node(model.DataSet.IdahoReservoirElementManager, 0);
				int j1 = model.Node(model.DataSet.IdahoJunctionElementManager, 0);
				int j2 = model.Node(model.DataSet.IdahoJunctionElementManager, 0);
				int j3 = model.Node(model.DataSet.IdahoJunctionElementManager, 0);
				int j4 = model.Node(model.DataSet.IdahoJunctionElementManager, 0);
				model.Pipe(reservoir, j1, 0.3, 100);
				model.Pipe(j1, j2, 0.3, 100);
				model.Pipe(j2, j3, 0.3, 100);
				int loop = model.Pipe(j3, j1, 0.1, 100);
				model.Pipe(j3, j4, 0.1, 100);

				CSkeProcessRunManager run = new CSkeProcessRunManager();
				RunOperation(new CScrubber(), model, run, 0.01, null, 0, 0.15);

				// The branch to j4 is the only way to j4, so integrity keeps it.
				Assert.Equal(new[] { loop }, Sorted(run.Statistics.DeletedPipes));
				Assert.Equal(0, run.Statistics.NodesDeletedCount);
			}
		}

		/// <summary>
		/// Copies the ids into an array and sorts it, so sets can be compared without regard to
		/// order; an empty collection gives an empty array.
		/// </summary>
		private static int[] Sorted(HmIDCollection ids)
		{
			int[] array = new int[ids.Count];
			ids.CopyTo(array);
			Array.Sort(array);
			return array;
		}
	}
}
