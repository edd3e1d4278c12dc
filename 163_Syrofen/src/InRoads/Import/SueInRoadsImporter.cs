/*
 * Imports a Sue variant of an InRoads project by handing each element kind to its own importer and
 * running them in a fixed order. ExportDataLayer records the source path and enters a
 * bulk-operation state. It then adds inlets, manholes with headwalls, outfalls, transitions,
 * pipes, culverts, utility nodes and utility links, each as its own status task, and exits the
 * bulk state in a finally block. Importers get their processors from lazily created, cached
 * properties. The inlet, manhole, headwall and utility-node importers therefore share one
 * SueNodeProcessor, and the pipe and culvert importers share one SueLinkProcessor.
 */
using System.Windows.Forms;
using Syrofen.Framework.Application;
using Syrofen.StormSewer.Support.InRoads.Data;
using Syrofen.StormSewer.Support.InRoads.Import;
using Syrofen.StormSewer;
using Syrofen.Support.Support;
using Syrofen.InRoads;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.StormSewer.Support.InRoads;


namespace Syrofen.InRoads.Import
{
	public class SueInRoadsImporter : InRoadsImporterBase
	{

		/// <summary>
		/// Initializes a new instance of the <see cref="SueInRoadsImporter"/> class.
		/// </summary>
		/// <param name="pProject">The project.</param>
		public SueInRoadsImporter(IProject pProject): base (pProject)
		{}

		/// <summary>
		/// Inlets are created as SewerNode elements; the node processor is shared with the manhole,
		/// headwall and utility-node importers.
		/// </summary>
		protected override InRoadsNodeImporter GetInletImporter()
		{
			return new SueInRoadsNodeImporter(ProjectData, SueInRoadsNodeProcessor, DomainElementType.SewerNode);
		}
		/// <summary>
		/// Utility nodes go in as InpJunction elements; AddUtilityNodes calls this, and it must run
		/// before AddUtilities so that link ends already carry an HMId.
		/// </summary>
		public virtual InRoadsNodeImporter GetUtilityNodeImporter()
		{
			return new SueInRoadsNodeImporter(ProjectData, SueInRoadsNodeProcessor, DomainElementType.InpJunction);
		}
		public virtual SueInRoadsUtilityImporter GetUtilityImporter()
		{
			return new SueInRoadsUtilityImporter(ProjectData, UtilityProcessor);
		}
		/// <summary>
		/// Headwalls have no Add method here; ExportDataLayer builds and runs this importer itself
		/// during the manhole task.
		/// </summary>
		protected override InRoadsNodeImporter GetHeadwallImporter()
		{
			return new SueInRoadsNodeImporter(ProjectData, SueInRoadsNodeProcessor, (DomainElementType.HmiHeadwall));
		}

		protected override InRoadsNodeImporter GetManholeImporter()
		{
			return new SueInRoadsNodeImporter(ProjectData, SueInRoadsNodeProcessor, DomainElementType.SewerStructure);
		}

		protected override InRoadsTransitionImporter GetTransitionImporter()
		{
			return new SueInRoadsTransitionImporter(ProjectData, SueTransProcessor);
		}

		protected override InRoadsOutletImporter GetOutfallImporter()
		{
			return new SueInRoadsOutfallImporter(ProjectData, SueInRoadsOutfallProcessor);
		}

		/// <summary>
		/// Pipes and culverts both use ConduitProcessor, so they share one cached SueLinkProcessor.
		/// </summary>
		protected override InRoadsLinkImporter GetPipeImporter()
		{
			return new SueInRoadsLinkImporter(ProjectData, ConduitProcessor);
		}

		protected override InRoadsLinkImporter GetCulvertImporter()
		{
			return new SueInRoadsCulvertImporter(ProjectData, ConduitProcessor);
		}

		/// <summary>
		/// No area importer is supplied; ExportDataLayer here adds no areas, channels or gutters.
		/// </summary>
		protected override InRoadsAreaImporter GetAreaImporter()
		{
			return null;
		}

		protected override InRoadsChannelImporter GetChannelImporter()
		{
			return null;
		}

		protected override InRoadsGutterImporter GetGutterImporter()
		{
			return null;
		}
		protected override bool AddInlets()
		{
			// SetData runs only after CreateAllElements returns true; every path returns true, so
			// a null importer or a false result is not passed on to the caller.
			bool done = true;
			InRoadsNodeImporter nodeImporter = GetInletImporter();
			if (nodeImporter != null && nodeImporter.CreateAllElements() == done)
			{
				nodeImporter.SetData();
				return (true );
			}
			else 
			{
				return true;
			}
		}

		/// <summary>
		/// Follows the AddInlets pattern for utility links: create all, then set data, and report
		/// true on every path.
		/// </summary>
		public virtual bool AddUtilities()
		{
			bool done = true;
			SueInRoadsUtilityImporter utilImporter = GetUtilityImporter();
			if (utilImporter != null && utilImporter.CreateAllElements() == done)
			{
				utilImporter.SetData();
				return true;
			}
			else
			{
				return true;
			}
		}
		public virtual bool AddUtilityNodes()
		{
			bool done = true;
			InRoadsNodeImporter nodeImporter = GetUtilityNodeImporter();
			if (nodeImporter != null && nodeImporter.CreateAllElements() == done)
			{
				nodeImporter.SetData();
				return true;
			}
			else
			{
				return true;
			}
		}

		/// <summary>
		/// Order matters: utility nodes are added before utility links because
		/// SueInRoadsUtilityImporter.IsValid rejects a line whose end elements have no positive
		/// HMId.
		/// </summary>
		protected override void ExportDataLayer()
		{
			Syrofen.StormSewer.Support.InRoads.Data.InRoadsProjectData DataObject = this.InRoadsProject;
			Syrofen.StormSewer.Support.InRoads.InRoadsProjectBase ProjData = this.ProjectData;

			// Finds the original file name and directory the file is in
			if (DataObject.IsImportedFromProjectWise)
			{
				// When IsImportedFromProjectWise is set, SDBProjectWisePath is recorded; otherwise
				// SDBFileName is recorded.
				ProjData.AddProjectData(DataObject.SDBProjectWisePath);
			}
			else
			{
				ProjData.AddProjectData(DataObject.SDBFileName);
			}

			// Everything up to the finally block runs in the InRoadsImporter bulk state, and the
			// finally exit keeps that state from staying open if any step throws.
			BulkOperations.EnterBulkOperationState(BulkOperationType.InRoadsImporter);

			try
			{
				// Each step opens a status task, advances it one step, runs the import and ends
				// the task; a throw skips EndTask but still reaches the finally block.
				Status.AddTask(Support.Support.TextManager.Current["AddingInlets"]);
				Status.IncrementTaskStep();
				this.AddInlets();
				Status.EndTask();

				Status.AddTask(Support.Support.TextManager.Current["AddingManholes"]);
				Status.IncrementTaskStep();
				this.AddManholes();
				// Headwalls are reported under the manhole task, and their data is set only when
				// CreateAllElements returns true.
				InRoadsNodeImporter headwallImporter = GetHeadwallImporter();
				if (headwallImporter != null && headwallImporter.CreateAllElements())
				{
					headwallImporter.SetData();
				}
				Status.EndTask();

				Status.AddTask(Support.Support.TextManager.Current["AddingOutfalls"]);
				Status.IncrementTaskStep();
				this.AddOutfalls();
				Status.EndTask();

				Status.AddTask(Support.Support.TextManager.Current["AddingTransitions"]);
				Status.IncrementTaskStep();
				this.AddTransitions();
				Status.EndTask();

				Status.AddTask(Support.Support.TextManager.Current["AddingPipes"]);
				Status.IncrementTaskStep();
				this.AddPipes();
				Status.EndTask();

				Status.AddTask(Support.Support.TextManager.Current["AddingCulverts"]);
				Status.IncrementTaskStep();
				this.AddCulverts();
				Status.EndTask();

				Status.AddTask(Support.Support.TextManager.Current["AddingUtilityNodes"]);
				Status.IncrementTaskStep();
				this.AddUtilityNodes();
				Status.EndTask();

				Status.AddTask(Support.Support.TextManager.Current["AddingUtilityLinks"]);
				Status.IncrementTaskStep();
				this.AddUtilities();
				Status.EndTask();
			}
			finally
			{
				BulkOperations.ExitBulkOperationState();
			}
		}

		/// <summary>
		/// Created on first read from DomainDataSet and ProjectData.Units, then reused, so both
		/// must be ready before any importer that needs it is built.
		/// </summary>
		protected SueNodeProcessor SueInRoadsNodeProcessor
		{
			get
			{
				if (_sueInRoadsNodeProcessor == null)
				{
					_sueInRoadsNodeProcessor = new SueNodeProcessor(DomainDataSet, this.ProjectData.Units);
				}
				return _sueInRoadsNodeProcessor;
			}
		}
		protected SueOutfallProcessor SueInRoadsOutfallProcessor
		{
			get
			{
				if (_sueInRoadsOutfallProcessor == null)
				{
					_sueInRoadsOutfallProcessor = new SueOutfallProcessor(DomainDataSet, this.ProjectData.Units);
				}
				return _sueInRoadsOutfallProcessor;
			}
		}

		/// <summary>
		/// One instance serves both pipes and culverts.
		/// </summary>
		protected SueLinkProcessor ConduitProcessor
		{
			get
			{
				if (_conduitProcessor == null)
				{
					_conduitProcessor = new SueLinkProcessor(DomainDataSet, this.ProjectData.Units);
				}
				return _conduitProcessor;
			}
		}
		/// <summary>
		/// Same lazy pattern; feeds SueInRoadsUtilityImporter.
		/// </summary>
		protected SueUtilityProcessor UtilityProcessor
		{
			get
			{
				if (_utilityProcessor == null)
				{
					_utilityProcessor = new SueUtilityProcessor(DomainDataSet, this.ProjectData.Units);
				}
				return _utilityProcessor;
			}
		}

		/// <summary>
		/// Lazily built processor whose registered field names match what
		/// SueInRoadsTransitionImporter.SetData writes.
		/// </summary>
		protected SueTransitionProcessor SueTransProcessor
		{
			get
			{
				if (_transitionProcessor == null)
				{
					_transitionProcessor = new SueTransitionProcessor(DomainDataSet, this.ProjectData.Units);
				}
				return _transitionProcessor;
			}
		}

		/// <summary>
		/// Each cache field stays null until its property is first read and is never reset
		/// afterwards.
		/// </summary>
		SueNodeProcessor _sueInRoadsNodeProcessor;
		SueOutfallProcessor _sueInRoadsOutfallProcessor;
		SueLinkProcessor _conduitProcessor;
		SueUtilityProcessor _utilityProcessor;
		SueTransitionProcessor _transitionProcessor;
	}
}
