/*
 * Serves as the shared base of the storm and sewer UI model: it routes menu and tool commands to
 * editors and action factories, orders network elements for lists and profiles, opens profiles,
 * runs the old-format database import and the LandXML export, and keeps conduit inverts in step
 * with node invert edits. Element ordering builds a network from the data set, runs an upstream
 * search from each active outlet, then filters the found IDs by type, removes repeats and can
 * append the rest of an element type. The two search objects are instance fields: one sort reuses
 * them across its outlets and nulls them afterwards. A static flag caches the product-or-solver
 * choice, and a static field holds the last constructed instance. Modeless editors disable the
 * owner window when shown and re-enable it in their closed handlers, so each show path and its
 * close path must stay paired.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Text;
using System.IO;
using System.Diagnostics;
using System.Reflection;

using Syrofen.CanvasLibrary.Framework;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Application;
using CommandType = Syrofen.Framework.Application.CommandType;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Framework.Windows.Forms.Grid.Components;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Library;
using Syrofen.Support.Storage;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using FormsLibrary = Syrofen.Framework.Windows.Forms.Library.FormLibrary;
using MessageBoxLibrary = Syrofen.Framework.Windows.Forms.Library.MessageBoxLibrary;
using Syrofen.Framework.Windows.Forms.XtraReports.Application;
using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.Calculations.StormDerivedEngine;
using Syrofen.Calculations.GVFSolver;
using Syrofen.Drawing.Domain;
using Syrofen.Drawing.Control.Support;
using Syrofen.Water.Forms.Application;
using Syrofen.Water.Forms.Support.Actions;
using Syrofen.StormSewer.Application.Components;
using Syrofen.StormSewer.Application.Components.Hydraulics;
using Syrofen.StormSewer.Library;
using Syrofen.StormSewer.Support.Actions;
using Syrofen.StormSewer.Forms;
using Syrofen.StormSewer.Forms.Components;
using Syrofen.StormSewer.Forms.Alternatives;
using Syrofen.Mapping.Forms;
using Syrofen.Domain.StormSewer.Support;
using Syrofen.Domain.StormSewer.Support.Components.Hydraulics;
using Syrofen.Mapping;
using Algorithms = Syrofen.Network.Algorithm;
using StormSewerDesignEngine = Syrofen.Calculations.StormSewer;
using StormSewerSupport = Syrofen.Domain.StormSewer.Support;
using Syrofen.StormSewer.Drawing;
using Syrofen.Mapping.Support;
using TR = Syrofen.TerrainExtractor;

namespace Syrofen.StormSewer.Application
{
	/// <summary>
	/// Base UI model of the sewer parent form.
	/// </summary>
	public abstract class StormSewerParentFormUIModelBase : WaterParentFormUIModelBase
	{
		#region Fields
		/// <summary>
		/// Upstream search reused for every outlet within one sort; created on first use in
		/// GetElementsByDownstreamToUpstreamOrderImpl and set back to null once the sort's outlet
		/// loop ends, so the next sort builds one against its own network.
		/// </summary>
		private Algorithms.CStormCADUpstreamSearch stormCADUpstreamSearch = null;
		/// <summary>
		/// Same lifecycle as stormCADUpstreamSearch, for the search used when
		/// IsStormCADProductOrSolver answers false.
		/// </summary>
		private Algorithms.HmiZendadexUpstreamSearch sewerCADUpstreamSearch = null;
		/// <summary>
		/// Static cache filled by the first IsStormCADProductOrSolver call; null means not yet
		/// computed, and once set the value is shared by every instance and every later call.
		/// </summary>
		private static bool? isStormCADProductOrSolver = null;
		/// <summary>
		/// Report form left from an earlier selection, if any; it is closed and cleared before a
		/// new report is built.
		/// </summary>
		private MultiPickAssistWithQueriesForm m_formReportBySelection = null;
		/// <summary>
		/// Set by each constructor, so Current returns the most recently constructed instance.
		/// </summary>
		private static StormSewerParentFormUIModelBase m_StormSewerInstance;
		#endregion

		#region Native Methods
		/// <summary>
		/// Win32 call that writes the short form of an existing path into the builder;
		/// GetShortPathFromLongPath wraps it to build the import converter's command line.
		/// </summary>
		[DllImport("kernel32.dll", EntryPoint = "GetShortPathName", CharSet = CharSet.Auto)]
		public static extern int GetShortPathName(
			[MarshalAs(UnmanagedType.LPTStr)] string path,
			[MarshalAs(UnmanagedType.LPTStr)] StringBuilder shortPath,
			int shortPathLength);
		#endregion

		#region Constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="StormSewerParentFormUIModelBase"/> class.
		/// </summary>
		/// <param name="formModel">The form model.</param>
		/// <param name="isComClient"></param>
		public StormSewerParentFormUIModelBase(SyrofenParentFormModel formModel, bool isComClient)
			: base(formModel, isComClient)
		{
			// Publishes this instance through the static Current property; a later construction
			// replaces it.
			m_StormSewerInstance = this;
		}
		#endregion

		/// <summary>
		/// Supplies the factory handed to the pond maker action when ExecuteCommand runs a
		/// PondMaker command.
		/// </summary>
		protected abstract IPondMakerFactory GetPondMakerFactory();

		#region Design Fields
		/// <summary>
		/// Maps element type IDs to the IDs of fields a design run may write. Manholes, catch
		/// basins and outfalls each get the node list, which holds invert elevation only. Conduits
		/// get the conduit list. Each entry comes from its own call, so the node types never share
		/// one collection instance. The dictionary is created here; if two type IDs were equal, the
		/// later list would replace the earlier one.
		/// </summary>
		public virtual IHmIDToObjectDictionary GetFieldsSetDuringDesignRunByElementType()
		{
			IHmIDToObjectDictionary fieldsSetDuringDesignRuns = new HmIDToObjectHashtable();

			int manholeElementTypeID = (int)DomainElementType.ManholeElementManager;
			if (!fieldsSetDuringDesignRuns.Contains(manholeElementTypeID))
			{
				fieldsSetDuringDesignRuns.Add(manholeElementTypeID, GetNodeFieldsSetDuringDesignRunImpl());
			}
			else
			{
				fieldsSetDuringDesignRuns[manholeElementTypeID] = GetNodeFieldsSetDuringDesignRunImpl();
			}

			int catchBasinElementTypeID = (int)DomainElementType.CatchBasinElementManager;
			if (!fieldsSetDuringDesignRuns.Contains(catchBasinElementTypeID))
			{
				fieldsSetDuringDesignRuns.Add(catchBasinElementTypeID, GetNodeFieldsSetDuringDesignRunImpl());
			}
			else
			{
				fieldsSetDuringDesignRuns[catchBasinElementTypeID] = GetNodeFieldsSetDuringDesignRunImpl();
			}

			int outfallElementTypeID = (int)DomainElementType.OutfallElementManager;
			if (!fieldsSetDuringDesignRuns.Contains(outfallElementTypeID))
			{
				fieldsSetDuringDesignRuns.Add(outfallElementTypeID, GetNodeFieldsSetDuringDesignRunImpl());
			}
			else
			{
				fieldsSetDuringDesignRuns[outfallElementTypeID] = GetNodeFieldsSetDuringDesignRunImpl();
			}

			int conduitElementTypeID = (int) DomainElementType.ConduitElementManager;
			if (!fieldsSetDuringDesignRuns.Contains(conduitElementTypeID))
			{
				fieldsSetDuringDesignRuns.Add(conduitElementTypeID, GetConduitFieldsSetDuringDesignRunImpl());
			}
			else
			{
				fieldsSetDuringDesignRuns[conduitElementTypeID] = GetConduitFieldsSetDuringDesignRunImpl();
			}


			return fieldsSetDuringDesignRuns;
		}
		#endregion

		#region Element Sorting Methods
		/// <summary>
		/// Orders pipes and nodes from upstream to downstream, one terminal outlet at a time. For
		/// each outfall or headwall that is not a boundary element, a new search runs,
		/// GetSortedNetworkPipesNodes lays out its results, and they are appended. Nothing removes
		/// repeats across outlets, so an element reached from two outlets can appear twice. Returns
		/// an empty collection when no network builder is available.
		/// </summary>
		public HmIDCollection GetAllElementsInUpstreamToDownstreamOrder(IDomainDataSet domainDataSet)
		{
			HmIDCollection sortedElements = new HmIDCollection();

			HmIDCollection allUpstreamPipes = new HmIDCollection();
			HmIDCollection allUpstreamNodes = new HmIDCollection();

			NetworkBuilder.NetworkBuilderBase networkBuilder = NewNetworkBuilder(domainDataSet);

			// NewNetworkBuilder can yield null; each sorting entry point returns an empty
			// collection in that case.
			if (networkBuilder == null)
			{
				return new HmIDCollection();
			}

			Network.HmiNetwork network = networkBuilder.CreateNetwork();

			// Terminal nodes are outfalls followed by headwalls, both limited to those whose
			// boundary condition is not a boundary element.
			HmIDCollection terminalNodes = GetTerminalNodeIDs(domainDataSet);
			foreach (int terminalNode in terminalNodes)
			{
				// execute the upstream search algorithm on
				// each terminal node and add the findings to the results.
				Network.Algorithm.CStormCADUpstreamSearch stormCADUpstreamSearch =
					new Syrofen.Network.Algorithm.CStormCADUpstreamSearch(network);

				// Each terminal node gets its own search object, declared just above and hiding
				// the field of the same name, so one outlet's results cannot carry into the next.
				stormCADUpstreamSearch.StartNode = terminalNode;
				stormCADUpstreamSearch.Run();

				HmIDCollection localAllUpstreamPipes = stormCADUpstreamSearch.UpstreamPipes;
				HmIDCollection localAllUpstreamNodes = stormCADUpstreamSearch.UpstreamNodes;

				allUpstreamPipes.AddRange(localAllUpstreamPipes);
				allUpstreamNodes.AddRange(localAllUpstreamNodes);

				// Only this outlet's node results are passed; GetSortedNetworkPipesNodes places
				// each node between the weirs that end at it and the links that start at it.
				sortedElements.AddRange(GetSortedNetworkPipesNodes(domainDataSet, allUpstreamPipes, localAllUpstreamNodes));
				allUpstreamPipes.Clear();
			}

			return sortedElements;
		}

		/// <summary>
		/// Collects the terminal outlets for GetAllElementsInUpstreamToDownstreamOrder: outfalls
		/// and headwalls whose BoundaryConditionType differs from BoundaryElementType, with the
		/// outfalls first.
		/// </summary>
		private HmIDCollection GetTerminalNodeIDs(IDomainDataSet domainDataSet)
		{
			IDomainElementManager elementManager = domainDataSet.DomainElementManager((int)DomainElementType.OutfallElementManager);
			IDomainElementManager headwallManager = domainDataSet.DomainElementManager((int)DomainElementType.Headwall);

			HmIDCollection outfallIDs = null;

			HmIDCollection headwallIDs = null;

			try
			{
				IField isBoundaryField = elementManager.DomainElementField("BoundaryConditionType", "BoundaryCondition");
				FilterContextCollection outfallFilters = new FilterContextCollection();
				outfallFilters.Add(isBoundaryField, ComparisonOperator.NotEqualTo, (int)BoundaryConditionTypeEnum.BoundaryElementType);
				// The sort context is empty, so the IDs come in whatever order the element manager
				// returns them.
				outfallIDs = (HmIDCollection)elementManager.SelectElementIDs(new SortContextCollection(), outfallFilters);

				IField headwallIsBoundaryField = headwallManager.DomainElementField("BoundaryConditionType", "BoundaryCondition");
				FilterContextCollection headwallFilters = new FilterContextCollection();
				headwallFilters.Add(headwallIsBoundaryField, ComparisonOperator.NotEqualTo, (int)BoundaryConditionTypeEnum.BoundaryElementType);

				headwallIDs = (HmIDCollection)headwallManager.SelectElementIDs(new SortContextCollection(), headwallFilters);

				HmIDCollection terminalIDs = new HmIDCollection(outfallIDs);
				if (headwallIDs.Count > 0)
				{
					terminalIDs.AddRange(headwallIDs);
				}
				
				return terminalIDs;
			}
			finally
			{
				// Both selected collections are disposed even if a field lookup or a selection
				// throws; the returned collection is a separately constructed one.
				DisposeLibrary.SafeDispose<HmIDCollection>(ref outfallIDs);
				DisposeLibrary.SafeDispose<HmIDCollection>(ref headwallIDs);
			}
		}

		/// <summary>
		/// Returns the same elements as GetAllElementsInUpstreamToDownstreamOrder in reverse order.
		/// For example, [5, 8, 13] becomes [13, 8, 5]; an empty result stays empty.
		/// </summary>
		public HmIDCollection GetAllElementsInDownstreamToUpstreamOrder(IDomainDataSet domainDataSet)
		{
			HmIDCollection sortedElements = new HmIDCollection();

			HmIDCollection allElements = GetAllElementsInUpstreamToDownstreamOrder(domainDataSet);
			if (allElements.Count > 0)
			{
				sortedElements = new HmIDCollection(allElements.Count);
				for (int i = allElements.Count - 1; i > -1; i--)
				{
					sortedElements.Add(allElements[i]);
				}
			}

			return sortedElements;
		}

		/// <summary>
		/// Overload that also appends the elements of the type that the search did not reach.
		/// </summary>
		public HmIDCollection GetElementsInDownstreamToUpstreamOrder(IDomainDataSet domainDataSet, int elementTypeID, int product)
		{
			return GetElementsInDownstreamToUpstreamOrder(domainDataSet, elementTypeID, product, true);
		}

		/// <summary>
		/// Sorts elements of one type from the outlets upstream. Each active outlet (outfall,
		/// headwall or wet well) is searched in turn. The found IDs are filtered by type and
		/// repeats are dropped. With includeMissingIDs, the element manager's remaining IDs are
		/// appended at the end. An elementTypeID of -1 accepts every type in the filter passes.
		/// Returns empty when no network builder exists or when the first gathered list is empty.
		/// </summary>
		public HmIDCollection GetElementsInDownstreamToUpstreamOrder(IDomainDataSet domainDataSet, int elementTypeID, int product, bool includeMissingIDs)
		{
			HmIDCollection sortedElements = new HmIDCollection();

			HmIDCollection allUpstreamPipes = new HmIDCollection();
			HmIDCollection allUpstreamNodes = new HmIDCollection();

			NetworkBuilder.NetworkBuilderBase networkBuilder = NewNetworkBuilder(domainDataSet);

			if (networkBuilder == null)
			{
				return new HmIDCollection();
			}

			Network.HmiNetwork network = networkBuilder.CreateNetwork();

			// Leaves out outlets that are inactive in the active topology, and outfalls and
			// headwalls set as boundary elements.
			HmIDCollection outletElementIDs = GetActiveOutletElementIDs(domainDataSet, true);

			object owner = ApplicationModel.UserInterface != null ? ApplicationModel.UserInterface.OwnerWindow : null;
			IProgressIndicator progressIndicator = new ProgressIndicatorForm(true, owner);
			progressIndicator = new NullProgressIndicator();
			// Wait cursor for the sort; the finally block restores the default cursor however the
			// method exits.
			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

			try
			{
				// Three tasks are always added, plus a fourth when missing IDs will be appended.
				// Each IncrementTask below moves to the next task, so the two counts must stay in
				// step.
				progressIndicator.AddTask(TextManager.Current["stswSort_ProcessingOutletElements"]);
				progressIndicator.AddTask(TextManager.Current["stswSort_ProcessingUpstreamNodes"]);
				progressIndicator.AddTask(TextManager.Current["stswSort_ProcessingUpstreamPipes"]);

				if (includeMissingIDs)
				{
					progressIndicator.AddTask(TextManager.Current["stswSort_ProcessingAdditionalElements"]);
				}

				progressIndicator.IncrementTask();
				progressIndicator.BeginTask(outletElementIDs.Count);

				// execute the upstream search algorithm on
				// each outlet element and add the findings to the results.
				foreach (int outletElementID in outletElementIDs)
				{
					progressIndicator.IncrementStep();

					// The callee's ref parameters are ordered (allUpstreamNodes,
					// allUpstreamPipes). So here the local allUpstreamPipes receives the search's
					// UpstreamNodes, and allUpstreamNodes receives its UpstreamPipes. Results from
					// all outlets pile up in these two lists.
					GetElementsByDownstreamToUpstreamOrderImpl(
						outletElementID,
						network,
						domainDataSet,
						elementTypeID,
						product,
						ref allUpstreamPipes,
						ref allUpstreamNodes);
				}

				progressIndicator.EndTask();

				// GetElementsByDownstreamToUpstreamOrderImpl can edit stormCADUpstreamSearch fields that must be reset after run
				stormCADUpstreamSearch = null;
				// The next sort therefore creates new search objects bound to its own network
				// instead of one bound to this network.
				sewerCADUpstreamSearch = null;

				// Output is produced only when this list, which holds the search's node results,
				// is not empty; the other list alone does not count.
				if (allUpstreamPipes.Count > 0)
				{
					// Leaf sub-types of the requested type, plus AbstractStructure and Headwall,
					// are also accepted by the filters below. For example, asking for a base type
					// whose leaf sub-types are A and B accepts elements of A, B, AbstractStructure
					// and Headwall.
					IDomainElementType elementType = domainDataSet.DomainDataSetType().DomainElementType(elementTypeID);
					HmIDCollection subElementTypeIDs = new HmIDCollection();
					GetSubElementTypes(domainDataSet.DomainDataSetType(), elementType.SubElementTypes(), subElementTypeIDs);
					subElementTypeIDs.Add((int)DomainElementType.AbstractStructure);
					subElementTypeIDs.Add((int)DomainElementType.Headwall);

					progressIndicator.IncrementTask();
					progressIndicator.BeginTask(allUpstreamPipes.Count);
					sortedElements = new HmIDCollection(allUpstreamPipes.Count + allUpstreamNodes.Count);
					// Records every ID already emitted, so an element reached from several outlets
					// appears once, at its first position.
					IHmIDToObjectDictionary alreadyIdentifiedElements = new HmIDToObjectHashtable(allUpstreamPipes.Count + allUpstreamNodes.Count);
					// get the results between upstream boundary and outfalls (i.e., allUpstreamPipes)
					for (int i = 0; i < allUpstreamPipes.Count; i++)
					{
						progressIndicator.IncrementStep();
						// For these three broad types no type check is made, and every ID in the
						// list is kept.
						DomainElementType type = (DomainElementType)elementTypeID;
						if (type == DomainElementType.OutletStructure ||
							type == DomainElementType.BaseNodeElementManager ||
							type == DomainElementType.BaseLinkElementManager)
						{
							if (!alreadyIdentifiedElements.Contains(allUpstreamPipes[i]))
							{
								sortedElements.Add(allUpstreamPipes[i]);
								alreadyIdentifiedElements.Add(allUpstreamPipes[i], null);
							}
						}
						else
						{
							int elementTypeFromAllUpstreamPipes =
								domainDataSet.DomainElementTypeID(allUpstreamPipes[i]);
							// An ID is kept when its type is exactly the requested one, when -1
							// asks for all types, or when its type is one of the collected
							// sub-types.
							if (elementTypeFromAllUpstreamPipes == elementTypeID ||
								elementTypeID == -1 ||
								subElementTypeIDs.Contains(elementTypeFromAllUpstreamPipes))
							{
								if (!alreadyIdentifiedElements.Contains(allUpstreamPipes[i]))
								{
									sortedElements.Add(allUpstreamPipes[i]);
									alreadyIdentifiedElements.Add(allUpstreamPipes[i], null);
								}
							}
						}
					}
					progressIndicator.EndTask();
					progressIndicator.IncrementTask();
					progressIndicator.BeginTask(allUpstreamNodes.Count);

					// get all the nodes that are upstream pond outlets.
					for (int j = 0; j < allUpstreamNodes.Count; j++)
					{
						progressIndicator.IncrementStep();
						// IDs of zero or below are skipped before their type is looked up.
						if (allUpstreamNodes[j] > 0)
						{
							int elementTypeFromAllUpstreamNodes =
								domainDataSet.DomainElementTypeID(allUpstreamNodes[j]);
							if (
								elementTypeFromAllUpstreamNodes == elementTypeID ||
								elementTypeID == -1 ||
								subElementTypeIDs.Contains(elementTypeFromAllUpstreamNodes))
							{
								if (!alreadyIdentifiedElements.Contains(allUpstreamNodes[j]))
								{
									sortedElements.Add(allUpstreamNodes[j]);
									alreadyIdentifiedElements.Add(allUpstreamNodes[j], null);
								}
							}
						}
					}
					progressIndicator.EndTask();

					// Missing IDs keep the element manager's order and follow every sorted
					// element; missingDictionary keeps a repeated manager ID from being added
					// twice.
					if (includeMissingIDs)
					{
						IDomainElementManager elementManager = domainDataSet.DomainElementManager(elementTypeID);
						HmIDCollection allIDs = elementManager.ElementIDs();
						progressIndicator.IncrementTask();
						progressIndicator.BeginTask(allIDs.Count);
						HmIDCollection missingElements = new HmIDCollection(allIDs.Count);
						IDictionary<int, bool> missingDictionary = new Dictionary<int, bool>(allIDs.Count);
						for (int i = 0; i < allIDs.Count; i++)
						{
							progressIndicator.IncrementStep();
							if (!alreadyIdentifiedElements.Contains(allIDs[i]) && !missingDictionary.ContainsKey(allIDs[i]))
							{
								missingElements.Add(allIDs[i]);
								missingDictionary.Add(allIDs[i], true);
							}
						}

						progressIndicator.EndTask();

						sortedElements.AddRange(missingElements);
					}

					// Returning from inside the try still runs the finally block, which closes the
					// progress indicator and resets the cursor.
					return sortedElements;
				}
			}
			finally
			{
				progressIndicator.Done();
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
			}
			// Reached when the first gathered list is empty.
			return new HmIDCollection();
		}

		/// <summary>
		/// Passes false for includePondOutlets; the UK branch sort takes the first of these IDs as
		/// its start outlet.
		/// </summary>
		protected HmIDCollection GetActiveTerminalOutletElementIDs(IDomainDataSet domainDataSet)
		{
			return GetActiveOutletElementIDs(domainDataSet, false);
		}

		/// <summary>
		/// Gathers outfall, headwall and wet well IDs, in that order, and keeps those whose
		/// HMIActiveTopologyIsActive value is true. Outfalls and headwalls are also dropped when
		/// their boundary condition type is BoundaryElement, so a boundary element is never treated
		/// as an outlet. Wet wells get no such check.
		/// </summary>
		protected HmIDCollection GetActiveOutletElementIDs(IDomainDataSet domainDataSet, bool includePondOutlets)
		{
			HmIDCollection activeOutletElementIDs = new HmIDCollection();
			// get outfalls and headwalls and their active topology
			HmIDCollection allElementIDs = domainDataSet.DomainElementManager((int)DomainElementType.OutfallElementManager).ElementIDs();

			IField isActiveField = domainDataSet.FieldManager.DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology", "Outfall");
			// Active flags are read in bulk for each element type and then looked up per ID in the
			// loop below.
			IHmIDToObjectDictionary outfallActiveIsActiveDictionary = (IHmIDToObjectDictionary)isActiveField.GetValues(allElementIDs);

			HmIDCollection headwallElementIDs = domainDataSet.DomainElementManager((int)DomainElementType.Headwall).ElementIDs();

			IField isActiveFieldHeadwall = domainDataSet.FieldManager.DomainElementField("HMIActiveTopologyIsActive",
																						 "HMIActiveTopology", "Headwall");
			IHmIDToObjectDictionary headwallActiveIsActiveDictionary = (IHmIDToObjectDictionary)isActiveFieldHeadwall.GetValues(headwallElementIDs);

			HmIDCollection wetWellElementIDs = domainDataSet.DomainElementManager((int)DomainElementType.WetWellElementManager).ElementIDs();

			allElementIDs.AddRange(headwallElementIDs);
			IField isActiveFieldWetWell = domainDataSet.FieldManager.DomainElementField("HMIActiveTopologyIsActive",
																						"HMIActiveTopology",
																						"WetWell");
			IHmIDToObjectDictionary wetwellActiveIsActiveDictionary =
				(IHmIDToObjectDictionary)isActiveFieldWetWell.GetValues(wetWellElementIDs);
			allElementIDs.AddRange(wetWellElementIDs);

			// check the is active boolean from outfall element and its paired HMI active topology
			foreach (int id in allElementIDs)
			{
				// The type is read per ID because the three ID lists were merged into one.
				int elementTypeIDOfElement = domainDataSet.DomainElementTypeID(id);
				bool active = false;
				if (elementTypeIDOfElement == (int)DomainElementType.OutfallElementManager)
				{
					active = (bool)outfallActiveIsActiveDictionary[id];
					IField outletBoundaryConditionTypeField =
						domainDataSet.DomainElementManager((int)DomainElementType.OutfallElementManager).DomainElementField("BoundaryConditionType", "BoundaryCondition");
					if (
						(BoundaryConditionType)outletBoundaryConditionTypeField.GetValue(id) ==
						BoundaryConditionType.BoundaryElement)
					{
						active = false;
					}
				}
				else if (elementTypeIDOfElement == (int)DomainElementType.Headwall)
				{
					active = (bool)headwallActiveIsActiveDictionary[id];
					IField outletBoundaryConditionTypeField =
						domainDataSet.DomainElementManager((int) DomainElementType.Headwall).DomainElementField("BoundaryConditionType", "BoundaryCondition");
					if ((BoundaryConditionType)outletBoundaryConditionTypeField.GetValue(id) == BoundaryConditionType.BoundaryElement)
					{
						active = false;
					}
				}
				else if (elementTypeIDOfElement == (int)DomainElementType.WetWellElementManager)
				{
					active = (bool)wetwellActiveIsActiveDictionary[id];
				}

				if (active)
				{
					activeOutletElementIDs.Add(id);
				}
			}

			return activeOutletElementIDs;
		}

		/// <summary>
		/// UK sort: one search runs from the first active terminal outlet only, and the found
		/// elements are laid out by type. A link that drains a pond pulls the pond's inlet links to
		/// the front of the pending list. It also moves matching upstream nodes two places earlier
		/// in the output, and adds the pond or its inlets when those types are requested. The
		/// pending elements of the type follow, then, if asked, every other element of the type.
		/// Returns empty when there is no builder, no terminal outlet, or nothing found.
		/// </summary>
		public HmIDCollection GetElementsInUKUpstreamToDownstreamOrder(IDomainDataSet domainDataSet, int elementTypeID, int product, bool includeMissingIDs)
		{
			HmIDCollection sortedElements = new HmIDCollection();

			HmIDCollection allUpstreamPipes = new HmIDCollection();
			HmIDCollection allUpstreamNodes = new HmIDCollection();

			NetworkBuilder.NetworkBuilderBase networkBuilder = NewNetworkBuilder(domainDataSet);

			if (networkBuilder == null)
			{
				return new HmIDCollection();
			}

			Network.HmiNetwork network = networkBuilder.CreateNetwork();

			HmIDCollection terminalNodes = GetActiveTerminalOutletElementIDs(domainDataSet);

			IProgressIndicator progressIndicator = new ProgressIndicatorForm(true, this.OwnerWindow);
			progressIndicator = new NullProgressIndicator();

			try
			{
				// The task list matches the IncrementTask calls below: branch retrieval, the two
				// passes, and the missing-element pass when it is asked for.
				progressIndicator.AddTask(TextManager.Current["stswSort_RetrievingElementsByBranch"]);
				progressIndicator.AddTask(TextManager.Current["stswSort_ProcessingUpstreamNodes"]);
				progressIndicator.AddTask(TextManager.Current["stswSort_ProcessingUpstreamPipes"]);

				if (includeMissingIDs)
				{
					progressIndicator.AddTask(TextManager.Current["stswSort_ProcessingAdditionalElements"]);
				}

				progressIndicator.IncrementTask();
				progressIndicator.BeginTask(1);

				// With no active terminal outlet there is nothing to search from; the finally
				// block still closes the indicator.
				if (terminalNodes.Count == 0)
				{
					return new HmIDCollection();
				}

				// As in the downstream sort, the arguments cross over: the local allUpstreamPipes
				// receives the search's node results and allUpstreamNodes its pipe results. Only
				// terminalNodes[0] is searched, unless a derived class overrides the branch
				// method.
				GetElementsByBranchUpstreamToDownstreamOrderImpl(
					terminalNodes[0],
					network,
					domainDataSet,
					elementTypeID,
					product,
					ref allUpstreamPipes,
					ref allUpstreamNodes);

				progressIndicator.IncrementStep();

				progressIndicator.EndTask();

				// GetElementsByDownstreamToUpstreamOrderImpl can edit stormCADUpstreamSearch fields that must be reset after run
				stormCADUpstreamSearch = null;
				sewerCADUpstreamSearch = null;

				if (allUpstreamPipes == null && allUpstreamNodes == null)
				{
					return new HmIDCollection();
				}

				// Unlike the downstream sort, output is produced when either list is non-empty.
				if (allUpstreamPipes.Count > 0 || allUpstreamNodes.Count > 0)
				{
					progressIndicator.IncrementTask();
					progressIndicator.BeginTask(allUpstreamPipes.Count);
					sortedElements = new HmIDCollection(allUpstreamPipes.Count + allUpstreamNodes.Count);
					IHmIDToObjectDictionary alreadyIdentifiedElements = new HmIDToObjectHashtable(allUpstreamPipes.Count + allUpstreamNodes.Count);
					// get the results between upstream boundary and outfalls (i.e., allUpstreamPipes)
					for (int i = 0; i < allUpstreamPipes.Count; i++)
					{
						progressIndicator.IncrementStep();
						DomainElementType type = (DomainElementType)elementTypeID;
						if (type == DomainElementType.OutletStructure ||
							type == DomainElementType.BaseNodeElementManager ||
							type == DomainElementType.BaseLinkElementManager)
						{
							if (!alreadyIdentifiedElements.Contains(allUpstreamPipes[i]))
							{
								sortedElements.Add(allUpstreamPipes[i]);
								alreadyIdentifiedElements.Add(allUpstreamPipes[i], null);
							}
						}
						else if (type == DomainElementType.StructureNode)
						{
							// For a StructureNode request, only junction chambers and manholes are
							// kept.
							int elementTypeFromAllUpstreamPipes = domainDataSet.DomainElementTypeID(allUpstreamPipes[i]);
							if ((elementTypeFromAllUpstreamPipes == (int)DomainElementType.JunctionChamberElementManager || elementTypeFromAllUpstreamPipes == (int)DomainElementType.ManholeElementManager) &&
								!alreadyIdentifiedElements.Contains(allUpstreamPipes[i]))
							{
								sortedElements.Add(allUpstreamPipes[i]);
								alreadyIdentifiedElements.Add(allUpstreamPipes[i], null);
							}
						}
						else
						{
							int elementTypeFromAllUpstreamPipes = domainDataSet.DomainElementTypeID(allUpstreamPipes[i]);
							// This branch adds no sub-types: only an exact type match, or -1, is
							// kept.
							if (elementTypeFromAllUpstreamPipes == elementTypeID || elementTypeID == -1)
							{
								if (!alreadyIdentifiedElements.Contains(allUpstreamPipes[i]))
								{
									sortedElements.Add(allUpstreamPipes[i]);
									alreadyIdentifiedElements.Add(allUpstreamPipes[i], null);
								}
							}
						}
					}
					progressIndicator.EndTask();

					// get all the nodes that are upstream pond outlets.
					List<int> pondNodesToMove = new List<int>();

					// pondNodesToMove holds the positive IDs from the second list in first-seen
					// order. The pond handling below removes and reinserts entries, and whatever
					// remains is appended after the pond work.
					progressIndicator.IncrementTask();
					progressIndicator.BeginTask(allUpstreamNodes.Count);
					for (int j = 0; j < allUpstreamNodes.Count; j++)
					{
						progressIndicator.IncrementStep();

						if (allUpstreamNodes[j] > 0)
						{
							if (!pondNodesToMove.Contains(allUpstreamNodes[j]))
							{
								pondNodesToMove.Add(allUpstreamNodes[j]);
							}
							
							// test if the link is a pond outlet connection
							if (IsLinkAPondOutletConnection(domainDataSet, allUpstreamNodes[j]))
							{
								// get pond ID
								int pondID = 0;
								// Only headwalls and abstract structures carry
								// Physical_UpstreamPondID, so elements of any other type never
								// reach this pond branch.
								List<int> pondInletIDs;
								List<int> pondInletLinkIDs;
								List<int> upstreamNodeIDsOfPondInletLinks;
								GetPondConnectionIDsFromPondOutletNode(domainDataSet, allUpstreamNodes[j],
									out pondID,
									out pondInletIDs,
									out pondInletLinkIDs,
									out upstreamNodeIDsOfPondInletLinks);

								if (pondID != 0)
								{
									// The element that drains the pond leaves the pending list, so
									// it is not appended at the end.
									pondNodesToMove.Remove(allUpstreamNodes[j]);
									
									// move pond inlet links to the beginning of the list of elements to move.
									for (int k = 0; k < pondInletLinkIDs.Count; k++)
									{
										// Each inlet link is moved to index 0, so the links end up
										// at the front in reverse order. For example, inlet links
										// [21, 22] leave the list starting 22, 21.
										int pondInletLinkID = pondInletLinkIDs[k];
										if (pondNodesToMove.Contains(pondInletLinkID))
										{
											pondNodesToMove.Remove(pondInletLinkID);
										}
										pondNodesToMove.Insert(0, pondInletLinkID);
									}

									// move the upstream nodes of the pond inlet links that are already sorted
									for (int k = 0; k < upstreamNodeIDsOfPondInletLinks.Count; k++)
									{
										int upstreamPondInlet = upstreamNodeIDsOfPondInletLinks[k];
										int upstreamPondInletElementTypeID = domainDataSet.DomainElementTypeID(upstreamPondInlet);
										// Only upstream nodes of the requested type that are
										// already in sortedElements are moved.
										if (upstreamPondInletElementTypeID == elementTypeID)
										{
											if (sortedElements.Contains(upstreamPondInlet))
											{
												// find insert location
												int index = sortedElements.IndexOf(upstreamPondInlet);
												sortedElements.RemoveAt(index);

												// this will insert it two slots before where it was originally at.  
												// the main reason for this is structures look correct - the weir and orifices will be between the pond and structures
												// and in lower elevations
												int newIndex = index - 2;
												// For example, an element removed from index 5 is
												// reinserted at 3. One at index 1 would give -1 and
												// goes to 0, as does any element when two or fewer
												// remain after the removal.
												if (newIndex < 0 || sortedElements.Count <= 2)
												{
													newIndex = 0;
												}

												sortedElements.Insert(newIndex, upstreamPondInlet);
											}
										}
									}

									// Add the pond to the list
									if (elementTypeID == (int)DomainElementType.PondElementManager)
									{
										// The pond is added only when ponds are the requested
										// type, and only once.
										if (!alreadyIdentifiedElements.Contains(pondID))
										{
											sortedElements.Add(pondID);
											alreadyIdentifiedElements.Add(pondID, null);
										}
									}

									// loop through pond inlets, and add them to the final list
									if (elementTypeID == (int)DomainElementType.OutfallElementManager ||
										elementTypeID == (int)DomainElementType.Headwall)
									{
										// Pond inlets come from the outfall and headwall managers
										// in GetPondInletsForPond, so they are added only when one
										// of those two types is requested.
										for (int k = 0; k < pondInletIDs.Count; k++)
										{
											int pondInletID = pondInletIDs[k];
											int pondInletElementTypeID = domainDataSet.DomainElementTypeID(pondInletID);
											if (pondInletElementTypeID == elementTypeID)
											{
												if (!alreadyIdentifiedElements.Contains(pondInletID))
												{
													sortedElements.Add(pondInletID);
													alreadyIdentifiedElements.Add(pondInletID, null);
												}
											}
										}
									}
								}
							}
						}
					}

					progressIndicator.EndTask();

					// Pending elements are appended in list order after all pond handling, limited
					// to the requested type, or to every type for -1.
					foreach (int node in pondNodesToMove)
					{
						int nodeElementTypeID = domainDataSet.DomainElementTypeID(node);
						if (nodeElementTypeID == elementTypeID || elementTypeID == -1)
						{
							if (!alreadyIdentifiedElements.Contains(node))
							{
								sortedElements.Add(node);
								alreadyIdentifiedElements.Add(node, null);
							}
						}
					}

					if (includeMissingIDs)
					{
						IDomainElementManager elementManager = domainDataSet.DomainElementManager(elementTypeID);
						HmIDCollection allIDs = elementManager.ElementIDs();
						progressIndicator.IncrementTask();
						progressIndicator.BeginTask(allIDs.Count);
						HmIDCollection missingElements = new HmIDCollection(allIDs.Count);
						IDictionary<int, bool> missingDictionary = new Dictionary<int, bool>(allIDs.Count);
						for (int i = 0; i < allIDs.Count; i++)
						{
							progressIndicator.IncrementStep();
							if (!alreadyIdentifiedElements.Contains(allIDs[i]) && !missingDictionary.ContainsKey(allIDs[i]))
							{
								missingElements.Add(allIDs[i]);
								missingDictionary.Add(allIDs[i], true);
							}
						}

						progressIndicator.EndTask();

						sortedElements.AddRange(missingElements);
					}

					return sortedElements;
				}
			}
			finally
			{
				progressIndicator.Done();
			}
			// Reached when both gathered lists are empty.
			return new HmIDCollection();
		}

		/// <summary>
		/// This method takes the link element ID and looks at its topology.  If there is a pond element ID on its topology, it can potentially be a pond link.
		/// The reason this check is done is to obsolete the "Pond Outlet" field, which is no longer used except to honor some reports that used this field
		/// (e.g. a pipe invert report)
		/// We need to be careful on how we define a pond link - the element must be connected to an outlet structure, and that outlet structure has to have the Pond Element ID
		/// on its topology.
		/// </summary>
		/// <param name="domainDataSet"></param>
		/// <param name="elementID"></param>
		/// <returns></returns>
		private bool IsLinkAPondOutletConnection(IDomainDataSet domainDataSet, int elementID)
		{
			// A positive pond ID means the element is tied to a pond. GetUpstreamPond also answers
			// zero for element types that carry no pond field.
			return GetUpstreamPond(domainDataSet, elementID) > 0;
		}

		/// <summary>
		/// Returns the Physical_UpstreamPondID of a headwall or abstract structure. It returns 0
		/// for any other element type, or when the stored value is not an int, for example null.
		/// </summary>
		private int GetUpstreamPond(IDomainDataSet domainDataSet, int elementId)
		{
			int elementType = domainDataSet.DomainElementTypeID(elementId);
			if (elementType == (int) DomainElementType.Headwall || elementType == (int) DomainElementType.AbstractStructure)
			{
				IDomainElementManager elementManager = domainDataSet.DomainElementManager(elementType);
				IField physicalElementPondIDField = elementManager.DomainElementField("Physical_UpstreamPondID", "Physical");
				object result = physicalElementPondIDField.GetValue(elementId);
				if (result != null && result is int)
				{
					return (int)result;
				}
			}
			return 0;
		}

		/// <summary>
		/// Starts from an element that drains a pond and collects four things: the pond ID; the
		/// pond's inlets (outfalls, then headwalls, whose boundary element is this pond); every
		/// link flowing into those inlets; and the start node of each inlet link that is a conduit,
		/// gutter or channel. When pondID is not positive, all three lists come back empty.
		/// </summary>
		private void GetPondConnectionIDsFromPondOutletNode(IDomainDataSet domainDataSet, int pondOutletID,
			out int pondID, out List<int> pondInletIDs, out List<int> pondInletLinkIDs, out List<int> upstreamNodeIDsOfPondInletLinks)
		{
			pondInletIDs = new List<int>();
			pondInletLinkIDs = new List<int>();
			upstreamNodeIDsOfPondInletLinks = new List<int>();
			pondID = GetUpstreamPond(domainDataSet, pondOutletID);
			if (pondID > 0)
			{
				List<int> pondInletIDsOutfall = GetPondInletsForPond(domainDataSet, (int) DomainElementType.OutfallElementManager, pondID);
				pondInletIDs.AddRange(pondInletIDsOutfall);
				List<int> pondInletIDsHeadwall = GetPondInletsForPond(domainDataSet, (int) DomainElementType.Headwall, pondID);
				pondInletIDs.AddRange(pondInletIDsHeadwall);
			}

			foreach (int pondInletID in pondInletIDs)
			{
				pondInletLinkIDs.AddRange(GetIncomingLinksToPondInletNode(domainDataSet, pondInletID));
			}

			foreach (int pondInletLinkID in pondInletLinkIDs)
			{
				int linkElementTypeID = domainDataSet.DomainElementTypeID(pondInletLinkID);
				if (linkElementTypeID == (int) DomainElementType.ConduitElementManager ||
					linkElementTypeID == (int) DomainElementType.GutterLinkElementManager ||
					linkElementTypeID == (int) DomainElementType.ChannelElementManager)
				{
					IDomainElementManager elementManager = domainDataSet.DomainElementManager(linkElementTypeID);
					IField topologyStartNodeIDField = elementManager.DomainElementField("HMITopologyStartNodeID", "HMIDataSetTopology");
					int topologyStartNodeID = (int)topologyStartNodeIDField.GetValue(pondInletLinkID);
					upstreamNodeIDsOfPondInletLinks.Add(topologyStartNodeID);
				}
			}
		}

		/// <summary>
		/// Selects elements of the given inlet type whose BoundaryElementType_ElementID equals
		/// pondID.
		/// </summary>
		private List<int> GetPondInletsForPond(IDomainDataSet domainDataSet, int pondInletElementType, int pondID)
		{
			List<int> resultIDs = new List<int>();

			IField uniqueField = domainDataSet.FieldManager.AlternativeField(
				"BoundaryElementType_ElementID",
				(int)AlternativeType.BoundaryConditionAlternative, pondInletElementType, 0);

			IDomainElementManager elementManager = domainDataSet.DomainElementManager(pondInletElementType);

			FilterContextCollection filters = new FilterContextCollection();
			FilterContext pondFilter = new FilterContext(uniqueField, ComparisonOperator.EqualTo, pondID);
			filters.Add(pondFilter);

			IScenario currentScenario = (IScenario)domainDataSet.ScenarioManager.Element(domainDataSet.ScenarioManager.ActiveScenarioID);
			// The filter reads the field in the active scenario's boundary condition alternative,
			// so inlets tied to the pond only in another scenario are not returned.
			filters[0].AlternativeID = currentScenario.AlternativeID((int)AlternativeType.BoundaryConditionAlternative);

			// The delayed selection is disposed once its IDs have been copied into the list.
			using (IHmIDDelayedCollection selectedElements = elementManager.SelectElementIDs(new SortContextCollection(), filters))
			{
				foreach (int id in selectedElements)
				{
					resultIDs.Add(id);
				}
			}

			return resultIDs;
		}

		/// <summary>
		/// Gets the IDs of the links that flow into the given node.
		/// </summary>
		/// <param name="domainDataSet"></param>
		/// <param name="nodeID"></param>
		/// <returns></returns>
		private List<int> GetIncomingLinksToPondInletNode(IDomainDataSet domainDataSet, int nodeID)
		{
			List<int> results = new List<int>();

			// The search runs on the current graphical project's data set rather than on the
			// domainDataSet argument.
			IDomainDataSetSearch dataSetSearch = (IDomainDataSetSearch) ((IDomainProject) CurrentGraphicalProject).DomainDataSet;

			HmIDCollection incomingIDs;

			incomingIDs = dataSetSearch.GetIncomingLinkIDsToNode(nodeID);
			foreach (int conduitOrOutletStructureID in incomingIDs)
			{
				results.Add(conduitOrOutletStructureID);
			}
			return results;
		}

		/// <summary>
		/// Hook for the branch search used by the UK sort; the base runs the ordinary upstream
		/// search from the given outlet.
		/// </summary>
		protected virtual void GetElementsByBranchUpstreamToDownstreamOrderImpl(
			int outletElementID,
			Network.HmiNetwork network,
			IDomainDataSet domainDataSet,
			int elementTypeID,
			int product,
			ref HmIDCollection allUpstreamNodes,
			ref HmIDCollection allUpstreamPipes)
		{
			GetElementsByDownstreamToUpstreamOrderImpl(
				outletElementID,
				network,
				domainDataSet,
				elementTypeID,
				product,
				ref allUpstreamNodes,
				ref allUpstreamPipes);
		}

		/// <summary>
		/// Runs one upstream search from outletElementID and appends its node and pipe results to
		/// the two ref lists. Product IDs checked by IsStormCADProductOrSolver, or an active
		/// GVFEngine, use stormCADUpstreamSearch; otherwise sewerCADUpstreamSearch is used. Each
		/// search object is created on first use and kept in its field, so a caller that loops over
		/// outlets reuses it until the caller nulls the field.
		/// </summary>
		protected void GetElementsByDownstreamToUpstreamOrderImpl(
			int outletElementID,
			Network.HmiNetwork network,
			IDomainDataSet domainDataSet,
			int elementTypeID,
			int product,
			ref HmIDCollection allUpstreamNodes,
			ref HmIDCollection allUpstreamPipes)
		{
			//StormCAD
			if (IsStormCADProductOrSolver(product, domainDataSet))
			{
				HmIDCollection resultAllUpstreamNodes;
				HmIDCollection resultAllUpstreamPipes;

				if (stormCADUpstreamSearch == null)
				{
					stormCADUpstreamSearch = new Algorithms.CStormCADUpstreamSearch(network);
				}

				// execute the upstream search algorithm on
				// the outlet element and add the findings to the results.
				stormCADUpstreamSearch.StartNode = outletElementID;
				stormCADUpstreamSearch.Run();

				resultAllUpstreamNodes = stormCADUpstreamSearch.UpstreamNodes;
				resultAllUpstreamPipes = stormCADUpstreamSearch.UpstreamPipes;

				// Node results go to the first ref list and pipe results to the second, whichever
				// lists the caller passed in those positions.
				allUpstreamNodes.AddRange(resultAllUpstreamNodes);
				allUpstreamPipes.AddRange(resultAllUpstreamPipes);

				return;
			}

			//SewerCAD
			if (sewerCADUpstreamSearch == null)
			{
				sewerCADUpstreamSearch = new Algorithms.HmiZendadexUpstreamSearch(network);
			}

			sewerCADUpstreamSearch.StartNode = outletElementID;
			sewerCADUpstreamSearch.Run();

			HmIDCollection allUpstreamNodesSewer = sewerCADUpstreamSearch.UpstreamNodes;
			HmIDCollection allUpstreamPipesSewer = sewerCADUpstreamSearch.UpstreamPipes;

			allUpstreamNodes.AddRange(allUpstreamNodesSewer);
			allUpstreamPipes.AddRange(allUpstreamPipesSewer);
		}

		/// <summary>
		/// Decides once per process which search applies. It answers true for the two checked
		/// product IDs; otherwise it answers true when the active scenario's numerical engine is
		/// named GVFEngine. The answer is cached in a static field on the first call, so later
		/// calls with another product or data set get the first answer.
		/// </summary>
		protected static bool IsStormCADProductOrSolver(int product, IDomainDataSet domainDataSet)
		{
			if (!isStormCADProductOrSolver.HasValue)
			{
				bool stormCADProductOrSolver = product == HmiProduct.StormCAD ||
				                               product == HmiProduct.StormCADV8i;
				if (!stormCADProductOrSolver)
				{
					stormCADProductOrSolver =
						ActiveEngineLibrary.GetActiveNumericalEngineName(domainDataSet, 
					                                                     domainDataSet.ScenarioManager.
					                                                     	ActiveScenarioID)
						== "GVFEngine";
				}

				isStormCADProductOrSolver = stormCADProductOrSolver;
			}
			return isStormCADProductOrSolver.Value;
		}

		/// <summary>
		/// Walks the sub-type tree depth first and adds only leaf types to masterElementTypes. For
		/// example, sub-types [A, C], where A has none and C has leaves [D, E], add A, D and E.
		/// </summary>
		private void GetSubElementTypes(IDomainDataSetType domainDataSetType, HmIDCollection subElementTypes, HmIDCollection masterElementTypes)
		{
			for (int i = 0; i < subElementTypes.Count; i++)
			{
				IDomainElementType node = domainDataSetType.DomainElementType(subElementTypes[i]);
				HmIDCollection ids = node.SubElementTypes();
				if (ids.Count == 0)
				{
					masterElementTypes.Add(subElementTypes[i]);
				}
				else
				{
					GetSubElementTypes(domainDataSetType, ids, masterElementTypes);
				}
			}
		}

		/// <summary>
		/// Reverses the downstream-to-upstream order, built without missing IDs. It then appends
		/// every element of the type that the search did not reach, in element manager order. The
		/// dictionary Add cannot meet a duplicate, because the downstream result already has its
		/// repeats removed.
		/// </summary>
		public HmIDCollection GetElementsInUpstreamToDownstreamOrder(IDomainDataSet domainDataSet, int elementTypeID, int product)
		{
			HmIDCollection sortedElements = new HmIDCollection();
			HmIDCollection elementsInDownstreamToUpstreamOrder = GetElementsInDownstreamToUpstreamOrder(domainDataSet, elementTypeID, product, false);
			IDictionary<int, bool> alreadyIdentifiedElements =
				new Dictionary<int, bool>(elementsInDownstreamToUpstreamOrder.Count);

			if (elementsInDownstreamToUpstreamOrder.Count > 0)
			{
				elementsInDownstreamToUpstreamOrder.ReverseInPlace();
				sortedElements = new HmIDCollection(elementsInDownstreamToUpstreamOrder.Count);
				for (int i = 0; i < elementsInDownstreamToUpstreamOrder.Count; i++)
				{
					sortedElements.Add(elementsInDownstreamToUpstreamOrder[i]);
					alreadyIdentifiedElements.Add(elementsInDownstreamToUpstreamOrder[i], true);
				}
			}

			// Add the missing ids
			IDomainElementManager elementManager = domainDataSet.DomainElementManager(elementTypeID);
			HmIDCollection allIDs = elementManager.ElementIDs();
			for (int i = 0; i < allIDs.Count; i++)
			{
				if (!alreadyIdentifiedElements.ContainsKey(allIDs[i]))
				{
					sortedElements.Add(allIDs[i]);
				}
			}

			return sortedElements;
		}

		#endregion

		#region Initialization
		/// <summary>
		/// Gets a value indicating whether the application supports attribute profiling.
		/// </summary>
		public override bool SupportsAttributeProfiling
		{
			// The storm products build a profile manager list instead; see InitializeUserControls.
			get { return false; }
		}

		/// <summary>
		/// Moves the parent form from an uninitialized state to fully initialized asynchronously. Returns true if initialization
		/// was already complete or false if it is deferred. 
		/// </summary>
		public override bool DoLazyInitialization()
		{
			bool retVal = false; // assume we have not completed initialization

			// attempt base lazy intialization
			if (base.DoLazyInitialization())
				return true; // base intialization completed already

			try
			{
				// IsInitializingControls is raised only around the profiles setup and is cleared
				// in finally, even if the setup throws. Apart from the base's early true, the
				// method returns false.
				IsInitializingControls = true;
				DoProfilesLazyInitialization();
				retVal = false; // return in an uninitialized state
			}
			finally
			{
				IsInitializingControls = false;
			}
			return retVal;
		}

		/// <summary>
		/// The storm products' profiles panel is their profile manager list (the base makes its attribute
		/// profile panel only where attribute profiling is supported, which the storm products are not):
		/// its proxy is made here, beside the others, for DoProfilesLazyInitialization to load.
		/// </summary>
		protected override void InitializeUserControls()
		{
			// The base controls are created first; the profiles proxy is added after them, and its
			// activation is routed through the shared proxy handler.
			base.InitializeUserControls();

			ProfilesProxy = new ProfileManagerListViewControlProxy("ProfileManagerListViewControlProxy");
			ProfilesProxy.ProxyActivated += new Syrofen.Framework.Windows.Forms.Components.ProxyActivatedHandler(UserControlProxy_ProxyActivated);
		}

		/// <summary>
		/// The order matters: the proxy is initialized before its wrapped control is loaded with a
		/// Profiles docking model, and post-initialization and help setup follow the load.
		/// </summary>
		protected virtual void DoProfilesLazyInitialization()
		{
			ProfilesProxy.DoLazyInitialization();
			// setting the first ID for this user control
			((ProfileManagerListViewControl) ProfilesProxy.WrappedControl).LoadUserControl(
				NewDockingUserControlModel(DockingManagerType.Profiles));
			ProfilesProxy.PostInitialization();

			InitializeHelpEx(ProfilesProxy.WrappedControl, ((int)HelpFileContext.ProfilesWindow).ToString());
		}

		/// <summary>
		/// Dispatches storm and sewer commands, and anything unmatched goes to the base. Feature
		/// tracking begins before the switch and ends in finally, so it covers every path,
		/// including early returns and exceptions. Cases that break out of the switch return true.
		/// </summary>
		public override object ExecuteCommand(CommandType type, object data)
		{
			try
			{
				ApplicationModel.LicensedFeatureSet.BeginFeatureTracking();

				switch (type)
				{
					case CommandType.DimensionlessUnitHydrograph:
						OpenDimensionlessUnitHydrograph();
						break;
					case CommandType.CompositeOutletStructures:
					case CommandType.CompositeOutletStructureEditor:
						ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ComponentsCompositeOutletStructures);
						// Both composite outlet commands return the opened form itself.
						return OpenCompositeOutletStructure(data);
					case CommandType.ExtremeFlowFactorEditor:
						return OpenComponentEditor(type, data);
					case CommandType.ExtremeFlowFactorSetupEditor:
						return OpenComponentEditor(type, data);
					case CommandType.PatternSetupEditor:
						return OpenComponentEditor(type, data);
					case CommandType.UnitSanitaryLoadEditor:
						return OpenComponentEditor(type, data);
					case CommandType.WeirDepthCoefficient:
						OpenWeirDepthCoefficient();
						break;
					case CommandType.WeirSubmergence:
						OpenWeirSubmergence();
						break;
					case CommandType.InletEditor:
						LaunchInletEditorForm(true);
						return true;
					case CommandType.VortexValves:
					case CommandType.VortexValve:
						OpenVortexValves();
						break;
					case CommandType.CumulativeRainfallCurves:
					case CommandType.MenuImportIdfStormEvents:
						LaunchIDFStormEvents();
						return true;
					case CommandType.PipeCatalog:
					case CommandType.MenuImportComponents:
						LaunchCatalogConduit();
						return true;
					case CommandType.GutterCatalog:
					case CommandType.ComponentEditorGutter:
						LaunchCatalogGutter();
						return true;
					case CommandType.MenuComponentsPipeInventory:
						LaunchPipeInventory();
						return true;
					case CommandType.MenuComponentsInletInventory:
						System.Windows.Forms.MessageBox.Show("CommandType.InletInventory: Not yet implemented");
						return true;
					case CommandType.FlowHeadlossCurves:
					case CommandType.FlowHeadlossCurveEditor:
						// Data that is not an int opens the editor with ID 0.
						LaunchFlowHeadlossCurves(data is int ? (int)data : 0);
						return true;
					case CommandType.DefaultDesignConstraints:
						ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(
							FeatureTrackingGUIDs.ComponentsDefaultDesignConstraints);
						OpenDefaultDesignConstraints();
						return true;
					case CommandType.EngineeringLibrary:
					case CommandType.MenuComponentsEngineeringLibraries:
						ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ComponentsEngineeringLibraries);
						EngineeringLibrariesForm engineeringLibrariesForm = new StormSewer.Forms.EngineeringLibraries.StormSewerEngineeringLibrariesForm(ApplicationModel, false);
						Syrofen.Framework.Windows.Forms.Library.FormLibrary.ShowDialog(engineeringLibrariesForm, ParentOwnerWindow, true);
						return true;
					case CommandType.InflowControlCenter:
						OpenSanitaryInflowControlCenter(data);
						break;
					case CommandType.PondMaker:
					case CommandType.PondMakerForm:
						// The pond maker opens for the element type passed as int data, or for 0
						// otherwise.
						int elementTypeId = 0;
						if (data != null && data is int)
						{
							elementTypeId = (int) data;
						}
						return ApplicationModel.GetActionFactory<StormSewerActionFactory>().GetOpenPondMakerAction(elementTypeId, GetPondMakerFactory(), this).Execute();
					case CommandType.LoadControlCenter:
						OpenSanitaryLoadsControlCenter(data);
						break;
					case CommandType.ReportBySelection:
						ReportBySelection();
						break;
					case CommandType.TRex:
					case CommandType.OpenTRex:
						// Data that is not a terrain spatial client becomes null through the as
						// cast.
						return ApplicationModel.GetActionFactory<StormSewerActionFactory>().GetOpenTRexAction(data as TR.Support.ITRexSpatialClient).Execute();
					case CommandType.DesignStandards:
					case CommandType.OpenDesignStandards:
						ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ComponentsDesignStandards);
						return ApplicationModel.GetActionFactory<StormSewerActionFactory>().GetOpenDesignStandardDefinitionsAction().Execute();
					case CommandType.InterpolationTool:
						ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ToolsElementPropertyInferencing);
						OpenInterpolationTool();
						break;
					case CommandType.LandXmlExport:
						ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.FileExportLandXML);
						ExportLandXmlData();
						break;
					case CommandType.MXDrainageExport:
						ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.FileExportMXDrainage);
						ExportLandXmlData();
						break;
					case CommandType.ScenarioCreator:
						// data must be a boxed bool; any other value makes the cast throw.
						return ApplicationModel.GetActionFactory<StormSewerActionFactory>().GetOpenScenarioCreatorAction((bool)data).Execute();
					case CommandType.ScenarioComparison:
						// Every numerical engine type of the current data set's type is offered to
						// the comparison by name.
						System.Collections.Specialized.StringCollection comparisonEngineTypes = new System.Collections.Specialized.StringCollection();
						foreach (INumericalEngineType comparisonEngineType in CurrentGraphicalProject.DomainDataSet.DomainDataSetType().NumericalEngineTypes())
						{
							comparisonEngineTypes.Add(comparisonEngineType.Name);
						}
						RunScenarioComparison(comparisonEngineTypes);
						return true;
					case CommandType.ProfileNode:
						int elementTypeIDNode;
						int elementIDNode;

						// Profile commands expect data as object[] { elementTypeID, elementID }.
						object[] dataArray = (object[])data;

						elementTypeIDNode = (int)dataArray[0];
						elementIDNode = (int)dataArray[1];

						// Wait cursor while the profile is built. Only an ApplicationException is
						// turned into a warning; other exceptions propagate, and finally restores
						// the cursor either way.
						System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
						try
						{
							CreateAndShowNodeProfile(elementTypeIDNode, elementIDNode);
						}
						catch (ApplicationException ex)
						{
							MessageBoxLibrary.ShowWarning(ApplicationModel.UserInterface.OwnerWindow as IWin32Window, ex.Message, ApplicationModel.Description.Label);
						}
						finally
						{
							System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
						}

						return true;
					case CommandType.ProfileLink:
						int elementTypeIDLink;
						int elementIDLink;
						// Reuses the dataArray local declared in the ProfileNode case, with the
						// same layout.
						dataArray = (object[])data;

						elementTypeIDLink = (int)dataArray[0];
						elementIDLink = (int)dataArray[1];

						System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
						try
						{
							CreateAndShowLinkProfile(elementTypeIDLink, elementIDLink);
						}
						catch (ApplicationException ex)
						{
							MessageBoxLibrary.ShowWarning(ApplicationModel.UserInterface.OwnerWindow as IWin32Window, ex.Message, ApplicationModel.Description.Label);
						}
						finally
						{
							System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
						}

						return true;
					case CommandType.ProfileLinksAndNodes:
						System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
						try
						{
							// Data that is not an HmIDCollection reaches ProfileShortestPath as
							// null, which then starts with both IDs at zero.
							ProfileShortestPath(data as HmIDCollection);
						}
						finally
						{
							System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
						}
						return true;
					case CommandType.LIDControls:
						return ApplicationModel.GetActionFactory<StormSewerActionFactory>().GetOpenLIDControlsEditorAction().Execute();
					case CommandType.Pollutants:
						return ApplicationModel.GetActionFactory<StormSewerActionFactory>().GetOpenPollutantEditorAction().Execute();
					case CommandType.Pollutograph:
						return ApplicationModel.GetActionFactory<StormSewerActionFactory>().GetOpenPollutographEditorAction().Execute();
					case CommandType.PumpCurves:
						return ApplicationModel.GetActionFactory<WaterActionFactory>().GetOpenPumpDefinitionEditorAction(-1).Execute();
					case CommandType.LogicalControls:
						return ApplicationModel.GetActionFactory<WaterActionFactory>().OpenLogicalControlsEditor().Execute();
					case CommandType.MinorLossCoefficients:
						return ApplicationModel.GetActionFactory<WaterActionFactory>().OpenMinorLossCoefficientsEditor().Execute();
					case CommandType.AssignTapsToLinksTool:
						return ApplicationModel.GetActionFactory<WaterActionFactory>().GetAssignTapsToLinksAction().Execute();
					case CommandType.MenuAnalyzeCrossSections:
						// data must be an int here, or the cast throws.
						return ApplicationModel.GetActionFactory<StormSewerActionFactory>().GetCrossSectionAction((int)data, this).Execute();
					default:
						return base.ExecuteCommand(type, data);
				}
			}
			finally
			{
				ApplicationModel.LicensedFeatureSet.EndFeatureTracking();
			}

			// Reached by every case that breaks instead of returning.
			return true;
		}

		public UnitSystem DetermineUnitSystem(IProject project)
		{
			return Syrofen.StormSewer.Library.UnitLibrary.DetermineUnitSystem(project);
		}

		public UnitConversionManager.UnitSystemIndex DetermineUnitSystemIndex(IProject project)
		{
			return Syrofen.StormSewer.Library.UnitLibrary.DetermineUnitSystemIndex(project);
		}

		#endregion

		#region Properties

		public StormSewerEditorFormModelFactory StormSewerEditorFormModelFactory
		{
			// The cast requires the graphical model's factory to be a
			// StormSewerEditorFormModelFactory, or it throws.
			get { return (StormSewerEditorFormModelFactory)GraphicalParentFormModel.GraphicalEditorFormModelFactory; }
		}

		public virtual bool SupportsUpstreamDownstreamNetwork
		{
			get
			{
				return true;
			}
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Gets the current instance of the StormSewer UI Model.
		/// </summary>
		/// <value>The current instance of the StormSewer UI Model.</value>
		public static StormSewerParentFormUIModelBase Current
		{
			// Static, so it returns whichever instance was constructed last in the process.
			get { return m_StormSewerInstance; }
		}

		/// <summary>
		/// Gets a value indicating whether profiles can show the energy grade line.
		/// </summary>
		public virtual bool SupportsEGLInProfiles
		{
			get { return true; }
		}

		/// <summary>
		/// Routes support element editing to the storm action factory's editors; element types
		/// without a case here fall through to the base.
		/// </summary>
		protected override void OpenComponentEditor(int elementId, SupportElementType supportElementType)
		{
			switch (supportElementType)
			{
				case SupportElementType.CatalogConduitElementManager:
					ApplicationModel.GetActionFactory<StormSewerActionFactory>().GetOpenCatalogConduitClassEditor(elementId).Execute();
					break;
				case SupportElementType.ExtremeFlowFactorElementManager:
					ApplicationModel.GetActionFactory<StormSewerActionFactory>().OpenExtremeFlowFactorEditor(elementId).Execute();
					break;
				case SupportElementType.ExtremeFlowSetupElementManager:
					ApplicationModel.GetActionFactory<StormSewerActionFactory>().OpenExtremeFlowFactorSetupEditor(elementId).Execute();
					break;
				case SupportElementType.InletElementManager:
					// The inlet editor opens with design support on, and elementId is not passed
					// to it.
					ApplicationModel.GetActionFactory<StormSewerActionFactory>().GetOpenInletsEditorAction(true).Execute();
					break;
				case SupportElementType.PatternSetupElementManager:
					ApplicationModel.GetActionFactory<StormSewerActionFactory>().GetOpenPatternSetupEditorAction(elementId).Execute();
					break;
				case SupportElementType.PollutantElementManager:
					ApplicationModel.GetActionFactory<StormSewerActionFactory>().GetOpenPollutantEditorAction().Execute();
					break;
				case SupportElementType.PollutographElementManager:
					ApplicationModel.GetActionFactory<StormSewerActionFactory>().GetOpenPollutographEditorAction().Execute();
					break;
				case SupportElementType.UnitSanitaryLoadElementManager:
					ApplicationModel.GetActionFactory<StormSewerActionFactory>().GetOpenUnitSanitaryLoadEditorAction().Execute();
					break;
				case SupportElementType.VortexValve:
					ApplicationModel.GetActionFactory<StormSewerActionFactory>().GetOpenVortexEditorAction().Execute();
					break;
				case SupportElementType.WeirDepthCoefficientManager:
					ApplicationModel.GetActionFactory<StormSewerActionFactory>().GetOpenWeirDepthCoefficientEditorAction().Execute();
					break;
				case SupportElementType.WeirSubmergenceManager:
					ApplicationModel.GetActionFactory<StormSewerActionFactory>().GetOpenWeirSubmergenceEditorAction().Execute();
					break;
				default:
					// other types handled by base class
					base.OpenComponentEditor(elementId, supportElementType);
					break;
			}
		}

		/// <summary>
		/// Returns whether a LandXML file was chosen. The choice comes either from a local open
		/// dialog filtered to existing .xml files or from GetFileFromProjectWise with an .xml
		/// extension. The local dialog is disposed right after its file name is read, and fileName
		/// is assigned even when the user cancels.
		/// </summary>
		protected bool ImportLandXMLFileName(out string fileName, bool fromLocalFile)
		{
			bool isFileNameSet;
			if (fromLocalFile)
			{
				OpenFileDialog openFileDialog = new OpenFileDialog();

				openFileDialog.CheckFileExists = true;
				openFileDialog.CheckPathExists = true;
				openFileDialog.DefaultExt = "xml";
				openFileDialog.Filter = "LandXML (*.xml)|*.xml";
				openFileDialog.ShowReadOnly = false;
				openFileDialog.Title = TextManager.Current["LandXmlImportDialogTitle"];

				// The dialog is shown with no owner window.
				isFileNameSet = openFileDialog.ShowDialog(null) == DialogResult.OK;
				fileName = openFileDialog.FileName;
				openFileDialog.Dispose();
			}
			else
			{
				isFileNameSet = GetFileFromProjectWise(out fileName, ".xml");
			}

			return isFileNameSet;
		}

		/// <summary>
		/// True when the scenario runs a design calculation. The scenario is the one whose ID
		/// arrives as int data, or the active scenario otherwise. For products other than
		/// HmiProduct.StormCAD, an EPS time analysis returns false before the GVF calculation type
		/// is checked.
		/// </summary>
		protected bool IsDesignRun(object data, string engineTypeName)
		{
			IScenario currentScenario = null;
			if (data != null && data is int)
			{
				currentScenario = (IScenario)CurrentGraphicalProject.DomainDataSet.ScenarioManager.Element((int)data);
			}
			else
			{
				currentScenario = (IScenario)CurrentGraphicalProject.DomainDataSet.ScenarioManager.Element(CurrentGraphicalProject.DomainDataSet.ScenarioManager.ActiveScenarioID);
			}

			int calculationOptionsID = currentScenario.CalculationOptionsID(engineTypeName);
			ICalculationOptionsManager manager = CurrentGraphicalProject.DomainDataSet.ScenarioManager.CalculationOptionsManager(engineTypeName);

			if (ApplicationModel.Description.HmiProduct != HmiProduct.StormCAD)
			{
				IField timeAnalysisTypeField = manager.CalculationOptionsField("TimeAnalysisType");
				if ((EpaNetEngine_TimeAnalysisTypeEnum)timeAnalysisTypeField.GetValue(calculationOptionsID) == EpaNetEngine_TimeAnalysisTypeEnum.EpsType)
				{
					return false;
				}
			}

			IField gvfCalculationTypeField = manager.CalculationOptionsField("GvfCalculationType");
			int calculationType = (int)gvfCalculationTypeField.GetValue(calculationOptionsID);

			return calculationType == (int)GVFCalculationType.Design;
		}

		/// <summary>
		/// Decides whether a design run may go ahead and, for design runs, offers to make a new
		/// physical alternative first. It returns Yes for an EPS analysis (products other than
		/// HmiProduct.StormCAD), for a run that is not a design run, or after a new alternative is
		/// made. No and Cancel pass the user's answer through, and cancelling the name box also
		/// gives Cancel.
		/// </summary>
		protected DialogResult PromptForDesignAlternative(object data, string engineTypeName)
		{
			IScenario currentScenario = null;
			if(data != null && data is int)
			{
				currentScenario = (IScenario)CurrentGraphicalProject.DomainDataSet.ScenarioManager.Element((int)data);
			}
			else
			{
				currentScenario = (IScenario)CurrentGraphicalProject.DomainDataSet.ScenarioManager.Element(CurrentGraphicalProject.DomainDataSet.ScenarioManager.ActiveScenarioID);
			}

			int calculationOptionsID = currentScenario.CalculationOptionsID(engineTypeName);
			ICalculationOptionsManager manager = CurrentGraphicalProject.DomainDataSet.ScenarioManager.CalculationOptionsManager(engineTypeName);

			if (ApplicationModel.Description.HmiProduct != HmiProduct.StormCAD)
			{
				IField timeAnalysisTypeField = manager.CalculationOptionsField("TimeAnalysisType");
				if ((EpaNetEngine_TimeAnalysisTypeEnum)timeAnalysisTypeField.GetValue(calculationOptionsID) == EpaNetEngine_TimeAnalysisTypeEnum.EpsType)
				{
					return DialogResult.Yes;
				}
			}

			IField gvfCalculationTypeField = manager.CalculationOptionsField("GvfCalculationType");
			int calculationType = (int)gvfCalculationTypeField.GetValue(calculationOptionsID);

			// The label of the scenario's current physical alternative is inserted into the
			// question text.
			int physicalAlternativeID = currentScenario.AlternativeID("Physical");
			IAlternative alternative = (IAlternative)CurrentGraphicalProject.DomainDataSet.AlternativeManager("Physical").Element(physicalAlternativeID);
			string label = alternative.Label;

			if (calculationType == (int)GVFCalculationType.Design)
			{
				DialogResult result = MessageBoxLibrary.ShowQuestionWithCancel(
					(IWin32Window)ApplicationModel.UserInterface.OwnerWindow, 
					TextManager.Current["DesignQuestion", label], 
					TextManager.Current["DesignCaption", currentScenario.Label]
				);

				IAlternativeManager alternativeManager =
					CurrentGraphicalProject.DomainDataSet.AlternativeManager("Physical");

				// The text key is the alternative type name plus Alternative, lower-cased with the
				// invariant culture; a type name of Physical would give the key
				// physicalalternative.
				string scenarioTextLabel = TextManager.Current[(alternativeManager.AlternativeType().Name + "Alternative").ToLower(CultureInfo.InvariantCulture)];

				string suggestedLabel = UntitledNameLibrary.NewElementLabel(scenarioTextLabel, alternativeManager);

				switch (result)
				{
					case DialogResult.Yes:
						// The name box allows up to 256 characters and is pre-filled with the
						// suggested label.
						InputBoxForm inputBoxDialog =
							new InputBoxForm(
								TextManager.Current["NewPhysicalAlternative"],
								TextManager.Current["AlternativeName"],
								suggestedLabel, 
								256,
								null, true, 
								false);

						try
						{
							if (FormsLibrary.ShowDialog(inputBoxDialog, ApplicationModel.UserInterface.OwnerWindow, false) == DialogResult.OK)
							{
								// Create a new alernative.
								int newAlternativeID = alternativeManager.Add(physicalAlternativeID);
								// The new alternative is created from the current physical
								// alternative's ID, then attached to the scenario and made local;
								// only then is its label set and listeners notified.
								currentScenario.AlternativeID("Physical", newAlternativeID);
								currentScenario.MakeAlternativeLocal((int)AlternativeType.PhysicalAlternative);

								IEditField labelField = (IEditField)alternativeManager.ModelingElementField("Label");
								labelField.SetValue(newAlternativeID, inputBoxDialog.InputText);

								((IDomainApplicationModel)ApplicationModel).ScenarioEventChannel.NotifyAlternativeAdded(this,
								                                                             currentScenario.Id,
								                                                             newAlternativeID,
								                                                             alternativeManager.AlternativeType().Id);
							}
							else
							{
								return DialogResult.Cancel;
							}
						}
						finally
						{
							// The input box is disposed on every path, including the Cancel
							// return.
							inputBoxDialog.Dispose();
						}
						break;
					case DialogResult.No:
						return DialogResult.No;
					case DialogResult.Cancel:
						return DialogResult.Cancel;
				}
			}

			// Also reached for every calculation type other than design.
			return DialogResult.Yes;
		}

		protected bool OpenSanitaryLoadsControlCenter(object info)
		{
			return ApplicationModel.GetActionFactory<StormSewerActionFactory>().GetOpenSanitaryLoadsControlCenterAction().Execute();
		}

		protected bool OpenInflowControlCenter(object info)
		{
			return ApplicationModel.GetActionFactory<StormSewerActionFactory>().GetOpenInflowControlCenterAction().Execute();
		}

		protected bool OpenSanitaryInflowControlCenter(object data)
		{
			return ApplicationModel.GetActionFactory<StormSewerActionFactory>().GetOpenSanitaryInflowControlCenterAction().Execute();
		}

		/// <summary>
		/// Profiles get the storm profile manager list model, with a delegate that supplies default
		/// annotation definitions on request. The pond maker gets its model from the storm editor
		/// factory, and other panels come from the base.
		/// </summary>
		protected override SyrofenDockingUserControlModel NewDockingUserControlModel(DockingManagerType atypeDockingManager)
		{
			switch (atypeDockingManager)
			{
				case DockingManagerType.Profiles:
					// The cast requires the editor factory to return the storm profiling list
					// model.
					Syrofen.StormSewer.Support.Profiling.ProfileManagerListViewControlModel listViewModel = (Syrofen.StormSewer.Support.Profiling.ProfileManagerListViewControlModel)EditorFormModelFactory.NewProfileManagerListViewControlModel();
					listViewModel.EngineeringProfileDefaultAnnotationDefinitionsDelegate = GetEngineeringProfileDefaultAnnotationDefinitions;
					return listViewModel;
				case DockingManagerType.PondMaker:
					return ((StormSewerEditorFormModelFactory)GraphicalParentFormModel.GraphicalEditorFormModelFactory).NewPondMakerDockingUserControlModel();
				default:
					return base.NewDockingUserControlModel(atypeDockingManager);
			}
		}

		/// <summary>
		/// Products that use profiling must override this; the base throws, and
		/// GetEngineeringProfileDefaultAnnotationDefinitions reaches it whenever no saved defaults
		/// file exists.
		/// </summary>
		protected virtual CanvasAnnotationDefinition[] CreateEngineeringProfileDefaultAnnotationDefinitions()
		{
			throw new NotImplementedException("Override in applications that use Profiling");
		}

		/// <summary>
		/// Loads profile annotation defaults from the user's saved file in the local settings
		/// directory and turns each stored definition into a canvas annotation definition.
		/// Free-form definitions keep their field list and text; the others keep their single field
		/// with prefix and suffix. Without the file, the product's built-in defaults are used.
		/// </summary>
		protected virtual CanvasAnnotationDefinition[] GetEngineeringProfileDefaultAnnotationDefinitions()
		{
			string defaultsFileFullPath = Path.Combine(ApplicationModel.Description.LocalUserSettingsDirectory,
			                                           Syrofen.CanvasLibrary.Framework.Windows.Forms.Application.CanvasProfileDrawingFormModel.ANNOTATION_DEFAULTS_STORAGE_FILE_NAME);
			if (File.Exists(defaultsFileFullPath))
			{
				IStorageFile storageFile = new XmlStorageFileBase(Syrofen.CanvasLibrary.Framework.Windows.Forms.Application.CanvasProfileDrawingFormModel.ANNOTATION_DEFAULTS_STORAGE_FILE_LABEL,
																  defaultsFileFullPath);

				StorageManagerBase storage = new StorageManagerBase(storageFile);
				// The first read loads the header so its product version can choose a loader; a
				// second read after registering fills the chosen manager.
				storage.Read();

				ElementSymbologyAnnotationDefinitionManager manager;
				if (storageFile.Header.ProductVersionLastModified >= new Version(1, 0, 0, 0) && storageFile.Header.ProductVersionLastModified < new Version(8, 0, 0, 0))
				{
					ElementSymbologyManagerCollection managers =
						new ElementSymbologyManagerCollection((IMappingApplicationModel)ApplicationModel, CurrentGraphicalProject);
					storage.Register(managers);
					storage.Read();

					manager = managers.ElementSymbologyAnnotationDefinitionManager;
				}
				else
				{
					manager = new ElementSymbologyAnnotationDefinitionManager(10, new SymbologyDefinitionsManager());
					storage.Register(manager);
					storage.Read();
				}
				storage.Close();
	
				List<CanvasAnnotationDefinition> retVal = new List<CanvasAnnotationDefinition>();
				ElementListManagerElementCollection annotationDefinitions = manager.Elements();
				for (int i = 0; i < annotationDefinitions.Count; i++)
				{
					ElementSymbologyAnnotationDefinition def = (ElementSymbologyAnnotationDefinition)annotationDefinitions[i];
					if (def.IsFreeFormAnnotation)
					{
						retVal.Add(
							new CanvasAnnotationDefinition(
								def.FieldNames,
								def.ElementTypeID,
								def.Label,
								def.FreeFormText,
								def.HeightMultiplier,
								def.InitialOffset,
								def.Active)
						);
					}
					else
					{
						retVal.Add(
							new CanvasAnnotationDefinition(
								def.FieldName,
								def.ElementTypeID,
								def.Label,
								def.Prefix,
								def.Suffix,
								def.HeightMultiplier,
								def.InitialOffset,
								def.Active)
						);
					}
				}

				return retVal.ToArray();
			}
			else
			{
				return CreateEngineeringProfileDefaultAnnotationDefinitions();
			}
		}

		/// <summary>
		/// Initialize any internal events that the object has.
		/// </summary>
		protected override void InitializeEvents()
		{
			// Node invert edits are watched so that connected conduits can be reported modified;
			// the handler is hooked before the base's events.
			if (ApplicationModel != null)
			{
				((IDomainApplicationModel)ApplicationModel).DomainElementEventChannel.ElementsChanged += DomainElementEventChannel_ElementsChanged;
			}

			base.InitializeEvents();
		}

		/// <summary>
		/// Destroy any internal events that the object has.
		/// </summary>
		protected override void DisposeEvents()
		{
			// Unhooked with the same guard as in InitializeEvents; the profiles control is then
			// unloaded and disposed after the base has released its own events.
			if (ApplicationModel != null)
			{
				((IDomainApplicationModel)ApplicationModel).DomainElementEventChannel.ElementsChanged -= DomainElementEventChannel_ElementsChanged;
			}

			base.DisposeEvents();

			if (ProfilesProxy != null && ProfilesProxy.WrappedControl != null)
			{
				((ProfileManagerListViewControl)ProfilesProxy.WrappedControl).UnloadUserControl();
				ProfilesProxy.WrappedControl.Dispose();
			}
		}

		/// <summary>
		/// Opens the design constraints editor modally for the Design alternative of the active
		/// scenario.
		/// </summary>
		protected void OpenDefaultDesignConstraints()
		{
			int scenarioID = CurrentGraphicalProject.DomainDataSet.ScenarioManager.ActiveScenarioID;
			IScenario scenario = (IScenario)CurrentGraphicalProject.DomainDataSet.ScenarioManager.Element(scenarioID);

			IAlternativeManager alternativeManager = CurrentGraphicalProject.DomainDataSet.AlternativeManager("Design");

			int designConstraintsSystemAlternativeID = scenario.AlternativeID("Design");

			IAlternative designConstraintsSystemAlternative = (IAlternative)alternativeManager.Element(designConstraintsSystemAlternativeID);

			StormSewer.Application.Alternatives.DesignConstraintsSystemAlternativeEditorFormModel formModel =
				new StormSewer.Application.Alternatives.DesignConstraintsSystemAlternativeEditorFormModel(ApplicationModel, designConstraintsSystemAlternative);

			StormSewer.Forms.Alternatives.DefaultDesignConstraintsEditorForm form = new Syrofen.StormSewer.Forms.Alternatives.DefaultDesignConstraintsEditorForm(formModel);
			FormsLibrary.ShowDialog(form, ApplicationModel.UserInterface.OwnerWindow, true);
		}

		/// <summary>
		/// Gets the type of the stand alone flex table.
		/// </summary>
		/// <returns></returns>
		protected override Type GetStandAloneFlexTableType()
		{
			return typeof(StormSewerFlexTableEditorForm);
		}

		/// <summary>
		/// Maps component commands to their editors, passing an int argument as the element ID or 0
		/// otherwise; returns the action's result, or -1 for commands with no editor here.
		/// </summary>
		protected virtual int OpenComponentEditor(CommandType component, object args)
		{
			switch (component)
			{
				case CommandType.UnitSanitaryLoadEditor:
					return OpenUnitSanitaryLoadEditor();
				case CommandType.PatternSetupEditor:
					return OpenPatternSetupEditor(args is int ? (int)args : 0);
				case CommandType.ExtremeFlowFactorEditor:
					return OpenExtremeFlowFactorEditor(args is int ? (int)args : 0);
				case CommandType.ExtremeFlowFactorSetupEditor:
					return OpenExtremeFlowSetupEditor(args is int ? (int)args : 0);
				default:
					return -1;
			}
		}

		/// <summary>
		/// Groups element identifiers by element type into selection set items, one per type, each
		/// holding that type's IDs in input order. Returns null rather than an empty collection.
		/// For example, (3, 10), (3, 11) and (5, 20) give item 3 with [10, 11] and item 5 with
		/// [20].
		/// </summary>
		protected Syrofen.Framework.Support.SelectionSetItemCollection GetSelectedElements(Syrofen.Support.Support.ElementIdentifier[] elementIdentifiers)
		{
			Syrofen.Support.Support.IHmIDToObjectDictionary ids = new Syrofen.Support.Support.HmIDToObjectHashtable(12);

			for (int i = 0; i < elementIdentifiers.Length; i++)
			{
				if (!ids.Contains(elementIdentifiers[i].ElementTypeID))
				{
					ids[elementIdentifiers[i].ElementTypeID] = new Syrofen.Support.Support.HmIDCollection();
				}
				Syrofen.Support.Support.HmIDCollection collection = (Syrofen.Support.Support.HmIDCollection)ids[elementIdentifiers[i].ElementTypeID];
				collection.Add(elementIdentifiers[i].ID);
			}

			Syrofen.Support.Support.IHmIDToObjectDictionaryEnumerator enumerator = ids.GetEnumerator();
			Syrofen.Framework.Support.SelectionSetItemCollection selectionItems = new Syrofen.Framework.Support.SelectionSetItemCollection();
			while (enumerator.MoveNext())
			{
				selectionItems.Add(new Syrofen.Framework.Support.SelectionSetItem(enumerator.Int32Key, (Syrofen.Support.Support.HmIDCollection)enumerator.Value));
			}

			if (selectionItems.Count > 0)
			{
				return selectionItems;
			}

			return null;
		}

		/// <summary>
		/// The base answers false, so ImportSmallTalk passes this check; a derived product can
		/// return true to block the import and have its failure message shown.
		/// </summary>
		protected virtual bool TestProcess()
		{
			return false;
		}

		/// <summary>
		/// Hook called with the converted database file after the project opens; it does nothing
		/// here.
		/// </summary>
		protected virtual void ProductSpecificFile(string fileName)
		{
		}

		/// <summary>
		/// Opens a direct, writable connection to the file and compacts it with CompleteOperations.
		/// </summary>
		protected virtual void CompactDatasource(string fileName)
		{
			IDataSource dataSource = NewDataSource();
			IDataSourceConnection dataSourceConnection = (IDataSourceConnection)dataSource;
			dataSourceConnection.SetConnectionProperty(ConnectionProperty.FileName, fileName);
			dataSourceConnection.SetConnectionProperty(ConnectionProperty.ConnectionType, ConnectionType.DirectConnection);
			dataSourceConnection.SetConnectionProperty(ConnectionProperty.ReadOnlyFlag, false);
			dataSourceConnection.Compact(CompactOperationContext.CompleteOperations);
		}

		/// <summary>
		/// Imports from SmallTalk version of StormSewer, which stored data in the file system.
		/// </summary>
		/// <param name="failMessage"></param>
		/// <param name="exePath"></param>
		/// <param name="extension"></param>
		/// <param name="data">If data is an array of objects, the first element is the path of the 
		///     database and the second element tells whether to import in the old duration.
		///     If data is null, the user is shown the file dialog.</param>
		/// <returns></returns>
		protected bool ImportSmallTalk(string failMessage, string exePath, string extension, object data)
		{
			// The failure text is looked up using failMessage as a text key.
			if (TestProcess())
			{
				MessageBox.Show(this, TextManager.Current[failMessage]);
				return false;
			}

			// Refuses the import, showing the project manager's message, when it reports too many
			// open projects.
			try
			{
				((ProjectManagerBase)ApplicationModel.ProjectManager).CheckExceededMaxOpenProjects();
			}
			catch (ProjectException error)
			{
				MessageBox.Show(error.Message);
				return false;
			}

			string fileName = string.Empty;
			bool importInOldDuration = false;

			// Works out the file to import: an object[] { path, importInOldDuration }, null to ask
			// the user, or any other value's string form.
			if (data is object[])
			{
				object[] results = data as object[];
				fileName = (string) results[0];
				importInOldDuration = (bool) results[1];
			}
			else if (data == null)
			{
				if (!GetSmallTalkImportDatabaseFileName(out fileName, extension))
				{
					return false;
				}
			}
			else
			{
				fileName = data.ToString();
			}

			string name = Path.GetFileName(fileName);
			string path = ApplicationModel.Description.LocalUserTemporaryDirectory;
			string plainTestFilePath = Path.Combine(path, name);
			// The source is copied into the temporary directory, replacing an earlier copy, and
			// its attributes are reset to Normal, so a read-only source still gives a writable
			// copy for the converter.
			File.Copy(fileName, plainTestFilePath, true);
			File.SetAttributes(plainTestFilePath, FileAttributes.Normal);

			// launch process
			string aFilesDir = ApplicationModel.Description.AppFilesDirectory;
			// exePath is joined to the application files directory by plain string concatenation,
			// not Path.Combine.
			string aFullExePath = aFilesDir + exePath;

			//NB.  This only works if there are no spaces in the long file name.
			string aLongPath = GetShortPathFromLongPath(plainTestFilePath);
			// The file name without extension is taken from the short path; it later serves as the
			// prefix when temporary files are purged.
			string aPlainTestFileNoExtension = Path.GetFileNameWithoutExtension(aLongPath);

			//options for calling the converter
			string aOptions = "/m " + "/export " + aLongPath;

			//this is the stm and .out file this will be useful for checking name of out version
			string aOutFile = aLongPath + ".mdb";
			// Both expected converter outputs, the database and its .out side file, are named from
			// the short path given in the converter's options.
			string aOutFileOut = aLongPath + ".mdb.out";

			Process aProcess = new Process();
			aProcess.StartInfo.FileName = aFullExePath;
			aProcess.StartInfo.Arguments = aOptions;
			aProcess.Start();
			// Waits for the converter to exit before its output is read.
			ProcessLibrary.WaitForExit(aProcess);

			// Saved so that the unit system forced by the side file can be restored after the
			// project opens.
			UnitSystem restoreUnitSystem = ApplicationModel.UserOptions.DefaultUnitSystem;

			string underlayFileName = string.Empty;
			string[] underlayFileNames = new string[0];
			if (File.Exists(aOutFileOut))
			{
				TextReader reader = new StreamReader(aOutFileOut);
				string line = reader.ReadLine();
				// The side file's first line is comma separated: field 1 sets the unit system (si
				// picks SI, any other value US customary) and field 2 names the underlay file. The
				// whole array is later passed to ValidateSmalltalkImport. For example, the line
				// x,si,map.dxf selects SI and the underlay map.dxf.
				underlayFileNames = line.Split(',');

				// switch unit system here before other work done so that all adapters use the correct unit system
				if (underlayFileNames.Length > 1)
				{
					if (underlayFileNames[1] == "si")
						ApplicationModel.UserOptions.DefaultUnitSystem = UnitSystem.Si;
					else
						ApplicationModel.UserOptions.DefaultUnitSystem = UnitSystem.UsCustomary;
				}

				if (underlayFileNames.Length > 2)
					underlayFileName = underlayFileNames[2];

				reader.Close();
				// The side file is deleted once read; when it is absent, the import stops and
				// returns false.
				File.Delete(aOutFileOut);
			}
			else
				return false;

			if (File.Exists(aOutFile))
			{
				// The converted database is compacted before it is opened.
				CompactDatasource(aOutFile);
			}

			// The converted database is opened through the regular OpenProject command, with the
			// arguments true and importInOldDuration.
			bool returnResult = (bool)ExecuteCommand(CommandType.OpenProject, new object[] { aOutFile, true, importInOldDuration });

			aProcess.Close();
			aProcess.Dispose();

			// if an underlay file was defined, addd it.  the file name in the database should be relative with the project
			if (underlayFileName != string.Empty)
			{
				// An underlay path that does not exist as stored is retried by its file name in
				// the folder of the original import file. For example, a missing stored
				// folder\map.dxf is looked for as map.dxf beside the imported file.
				if (File.Exists(underlayFileName))
				{
					LayoutController.FeatureManager.AddBackgroundFile((IDomainProject)ParentFormModel.CurrentProject, underlayFileName);
				}
				else
				{
					string currentPath = Path.GetDirectoryName(fileName);
					string probableFileName = Path.GetFileName(underlayFileName);
					string probableFullyQualifiedFileName = Path.Combine(currentPath, probableFileName);
					if (File.Exists(probableFullyQualifiedFileName))
					{
						LayoutController.FeatureManager.AddBackgroundFile((IDomainProject)ParentFormModel.CurrentProject, probableFullyQualifiedFileName);
					}
				}
			}

			ProductSpecificFile(aOutFile);

			// Removes the temporary copy, then every file in the temporary directory whose name
			// starts with the short-path file name.
			if (File.Exists(plainTestFilePath))
			{
				File.Delete(plainTestFilePath);
				PurgeTestFiles(path, aPlainTestFileNoExtension);   
			}

			// Restores the user's unit system after the project has opened.
			ApplicationModel.UserOptions.DefaultUnitSystem = restoreUnitSystem;

			// do validation but delay it until everything is loaded
			string[] outFileStrings = underlayFileNames;
			// Import notifications are added to the project's list even when there are none; the
			// message box appears only when some exist.
			IUserNotification[] results2 = ValidateSmalltalkImport(outFileStrings);
			if (results2.Length > 0)
			{
				MessageBoxLibrary.ShowInfo(ApplicationModel.UserInterface.OwnerWindow as IWin32Window, TextManager.Current["ImportUserNotificationsPresent"], ApplicationModel.Description.Label);
			}

			CurrentGraphicalProject.UserNotificationManager.AddRange(new ArrayList(results2));

			CurrentGraphicalProject.UserNotificationManager.Refresh();

			return returnResult;
		}
		
		/// <summary>
		/// The base import validation reports nothing.
		/// </summary>
		protected virtual IUserNotification[] ValidateSmalltalkImport(string[] outFileStrings)
		{
			IUserNotification[] results = new CalculationUserNotification[0];
			return results;
		}

		/// <summary>
		/// Import requires temporary files be written to the LocalUserTemporaryDirectory.
		/// These files must be eliminated when no longer needed.  This routine will 
		/// purge the files in the directory with names similar to the name of the
		/// imported database.
		/// </summary>
		/// <param name="directory"></param>
		/// <param name="fileName"></param>
		public void PurgeTestFiles(string directory, string fileName)
		{
			// Matches every file in the directory whose name starts with fileName; each failed
			// delete is ignored, so one locked file does not stop the rest.
			string [] files = Directory.GetFiles(directory, fileName + "*");
			for (int i = 0; i < files.Length; i++)
			{
				try
				{
					string file = files[i];
					File.Delete(file);
				}
				catch{}
			}
		}

		// Convert LongPath names to ShortPath names which have no spaces
		protected string GetShortPathFromLongPath(string longpath)
		{
			// Buffer of 255 characters; the API fills it with the short form of the path, and the
			// path must exist for that to work.
			StringBuilder shortPath = new StringBuilder(255);
			GetShortPathName(longpath, shortPath, shortPath.Capacity);
			return shortPath.ToString();
		}


		/// <summary>
		/// Asks the user for an old-format database with an open dialog whose filter text combines
		/// the application name with an *.stm pattern; returns whether OK was pressed.
		/// </summary>
		private bool GetSmallTalkImportDatabaseFileName(out string fileName, string extension)
		{
			bool returnValue = false;
			OpenFileDialog openFileDialog = new OpenFileDialog();

			openFileDialog.CheckFileExists = true;
			openFileDialog.CheckPathExists = true;
			openFileDialog.DefaultExt = extension;
			string fileExtension = String.Format("(*.{0})|*.{1}", extension, extension);
			openFileDialog.Filter = TextManager.Current["DatabaseImportFilter", ((ApplicationDescriptionBase)ParentFormModel.ApplicationDescription).ApplicationName, "(*.stm)|*.stm"];
			openFileDialog.ShowReadOnly = false;

			returnValue = (openFileDialog.ShowDialog(null) == DialogResult.OK);
			fileName = openFileDialog.FileName;
			openFileDialog.Dispose();

			return returnValue;
		}

		#endregion

		private void ExportLandXmlData()
		{
			// Both the LandXML and the MX drainage export commands arrive here.
			ExportLandXmlFile();
		}

		private void ExportLandXmlFile()
		{
			// The save prompt is not tied to a project, and the chosen file name reaches
			// SaveLandXML through the delegate.
			Syrofen.ProjectWiseFacade.SaveFileWrapper fileWrapper = new Syrofen.ProjectWiseFacade.SaveFileWrapper();
			fileWrapper.CheckPathExists = true;
			fileWrapper.OverwritePrompt = true;
			fileWrapper.DefaultExt = "xml";
			fileWrapper.Filter = string.Format("{0} (*.xml)|*.xml", TextManager.Current["LandXmlFileFilter"]);
			fileWrapper.Title = TextManager.Current["LandXmlFileSaveLandXmlExportDialogTitle"];
			fileWrapper.HasAProjectAssociated = false;

			fileWrapper.ShowPrompt(new Syrofen.ProjectWiseFacade.SaveDelegate(SaveLandXML), null);
		}

		/// <summary>
		/// Writes the LandXML file through the product's ExportLandXml, using the project's unit
		/// system. Any notifications replace the project's list and request the notifications
		/// panel, and the warning box is skipped during test-unit runs. Returns true in every case.
		/// </summary>
		private bool SaveLandXML(ref string fileName, object param, Syrofen.ProjectWiseFacade.SaveOptions options)
		{
			IStormSewerProject project = (IStormSewerProject)ParentFormModel.CurrentProject;

			IDomainDataSet domainDataSet = project.DomainDataSet;
			UnitConversionManager.UnitSystemIndex unitSystemIndex = DetermineUnitSystemIndex(ParentFormModel.CurrentProject);

			IUserNotification[] notifications = ExportLandXml(domainDataSet, fileName, unitSystemIndex, project);
			if (notifications.Length > 0)
			{
				CurrentGraphicalProject.UserNotificationManager.Clear();
				CurrentGraphicalProject.UserNotificationManager.AddRange(new ArrayList(notifications));
				CurrentGraphicalProject.UserNotificationManager.Refresh();
				ApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.ShowUserNotifications);
				if (!TestUnitPermission.IsTestUnitRunning())
				{
					MessageBoxLibrary.ShowInfo(ApplicationModel.UserInterface.OwnerWindow as IWin32Window,
					                           TextManager.Current["LandXmlExportWithWarnings"],
					                           ApplicationModel.Description.Label);
				}
			}
			else
			{
				MessageBoxLibrary.ShowInfo(Owner,
				                           TextManager.Current["LandXmlCompletedSuccessfully"],
				                           FormModel.ApplicationDescription.Label);
			}

			return true;
		}

		protected abstract IUserNotification[] ExportLandXml(IDomainDataSet dataSet, string fileName, UnitConversionManager.UnitSystemIndex systemIndex, IStormSewerProject project);

		protected NetworkBuilder.NetworkBuilderBase NewNetworkBuilder(IDomainDataSet domainDataSet)
		{
			// Returns the application factory's network builder for the data set; callers treat
			// null as no network and return an empty sort.
			return ((Syrofen.Drawing.Control.Application.GraphicalApplicationModel)ApplicationModel).FactoryModel.NetworkFactory.NewNetworkBuilder(domainDataSet);
		}

		/// <summary>
		/// Wraps each argument in angle brackets followed by a newline: ("A", "B") yields
		/// "&lt;A&gt;\n&lt;B&gt;\n".
		/// </summary>
		protected string FormatEngineeringProfileAnnotationNoUnits(params string[] args)
		{
			StringBuilder port = new StringBuilder();
			for (int i = 0; i < args.Length; i++)
			{
				port.AppendFormat("<{0}>\n", args[i]);
			}
			return port.ToString();
		}

		/// <summary>
		/// Pressure pipes, wet wells, pumps, pressure junctions, pump batteries and air valves are
		/// profiled by shortest path instead of by downstream trace in CreateAndShowNodeProfile.
		/// </summary>
		protected virtual bool IsPressureElement(int id)
		{
			DomainElementType elementType = (DomainElementType)CurrentGraphicalProject.DomainDataSet.DomainElementTypeID(id);
			switch(elementType)
			{
				case DomainElementType.PressurePipeElementManager:
				case DomainElementType.WetWellElementManager:
				case DomainElementType.PumpElementManager:
				case DomainElementType.PressureJunctionElementManager:
				case DomainElementType.VariableSpeedPumpBatteryElementManager:
				case DomainElementType.AirValveElementManager:
					return true;
				default:
					return false;
			}
		}

		/// <summary>
		/// Callback for the shortest path query and for the single-link shortcut. A path of fewer
		/// than three IDs gets a default message unless the query supplied one. An empty message
		/// ends the call without a warning, and a non-empty one is shown. A valid path is
		/// interleaved and made into a profile, which is shown unless creation returns -1.
		/// </summary>
		protected virtual void HandleProfileShortestPathQueryResults(HmIDCollection ids, string errorMessage)
		{
			if (!IsProfilePathCountValid(ids) && errorMessage == null)
			{
				errorMessage = TextManager.Current["haa.UnableToFindAPathToProfile"];
			}

			if (errorMessage != null)
			{
				if (errorMessage.Length > 0)
				{
					MessageBoxLibrary.ShowWarning(ApplicationModel.UserInterface.OwnerWindow as IWin32Window, errorMessage, ApplicationModel.Description.Label);
				}
				return;
			}

			HmIDCollection rearrangedIds = RearrangeNetworkResultsForProfiling(ids);
			IProfileDomainManager profileDomainManager = LayoutController.DomainManager as IProfileDomainManager;
			int profileID = profileDomainManager.CreateDomainProfile(rearrangedIds, CurrentGraphicalProject);

			if (profileID != -1)
			{
				ApplicationModel.ShowFormRequestedEventChannel.NotifyShowFormRequested(ShowFormRequestType.ViewSpecificProfile, profileID, true);
			}
		}

		/// <summary>
		/// A profile needs at least a node, a link and a node, so null or fewer than three IDs is
		/// invalid.
		/// </summary>
		protected virtual bool IsProfilePathCountValid(HmIDCollection ids)
		{
			if (ids == null || ids.Count < 3)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Collects the trace IDs that have an outfall boundary condition value, still exist, and
		/// are not boundary elements; returns true when more than one is found.
		/// </summary>
		protected virtual bool HasMultipleTerminatingOutfallsInTraceResults(HmIDCollection traceResults, IDomainDataSet dataSet, out HmIDCollection outfallsInTrace)
		{
			outfallsInTrace = new HmIDCollection();
			IDomainElementManager outfallManager = dataSet.DomainElementManager((int) DomainElementType.OutfallElementManager);
			IField boundaryConditionField = outfallManager.DomainElementField("BoundaryConditionType", "BoundaryCondition");
			IHmIDToObjectDictionary boundaryConditions = (IHmIDToObjectDictionary)boundaryConditionField.GetValues();

			for(int i = 0; i < traceResults.Count; i++)
			{
				int id = traceResults[i];
				if (boundaryConditions.Contains(id))
				{
					if (dataSet.Exists(id))
					{
						BoundaryConditionTypeEnum type = (BoundaryConditionTypeEnum)boundaryConditions[id];
						if (type != BoundaryConditionTypeEnum.BoundaryElementType)
						{
							outfallsInTrace.Add(id);
						}
					}
				}
			}
			return outfallsInTrace.Count > 1;
		}

		/// <summary>
		/// Interleaves the first ids.Count/2 + 1 entries with the rest. For example, [N1, N2, N3,
		/// L1, L2] gives pathSize 3 and [N1, L1, N2, L2, N3]; the three IDs [S, E, L] give [S, L,
		/// E].
		/// </summary>
		protected virtual HmIDCollection RearrangeNetworkResultsForProfiling(HmIDCollection ids)
		{
			HmIDCollection rearranged = new HmIDCollection(ids.Count);
			int pathSize = ids.Count/2 + 1;
			for (int i = 0; i < pathSize; i++)
			{
				rearranged.Add(ids[i]);
				if ((pathSize + i) < ids.Count)
				{
					rearranged.Add(ids[pathSize + i]);
				}
			}
			return rearranged;
		}

		protected override ActionFactory NewActionFactory()
		{
			return new StormSewer.Support.Actions.StormSewerActionFactory(GetQueryApplicationState<IQueryGraphicalApplicationState>());
		}

		/// <summary>
		/// Derived products return true so that node profiles can offer a choice among several
		/// downstream outfalls.
		/// </summary>
		protected virtual bool AppCanHaveComplexDownstreamPaths
		{
			get { return false; }
		}

		private void OpenDesignConstraintsAlternative(int alternativeID)
		{
		}

		/// <summary>
		/// The node invert elevation is the only field ID in this list.
		/// </summary>
		protected HmIDCollection GetNodeFieldsSetDuringDesignRunImpl()
		{
			IDomainElementManager nodeManager = CurrentGraphicalProject.DomainDataSet.DomainElementManager((int)DomainElementType.BaseNodeElementManager);
			IField invertElevationField = nodeManager.DomainElementField("Physical_InvertElevation", "Physical");
			HmIDCollection result = new HmIDCollection();
			result.Add(invertElevationField.Id);

			return result;
		}

		/// <summary>
		/// Lists the conduit fields a design run may set: the invert flags and values at both ends,
		/// the barrel count, the conduit type and the catalog pipe. Physical_ConduitShapeLabel is
		/// added only when its lookup succeeds, and any exception from that lookup is swallowed.
		/// </summary>
		protected virtual HmIDCollection GetConduitFieldsSetDuringDesignRunImpl()
		{
			IDomainElementManager conduitManager = CurrentGraphicalProject.DomainDataSet.DomainElementManager((int)DomainElementType.ConduitElementManager);
			IField setInvertToStartNodeField = conduitManager.DomainElementField("Physical_SetInvertToUpstream", "Physical");
			IField startNodeInvertField = conduitManager.DomainElementField("Physical_UpstreamInvert", "Physical");
			IField setInvertToEndNodeField = conduitManager.DomainElementField("Physical_SetInvertToDownstream", "Physical");
			IField endNodeInvertField = conduitManager.DomainElementField("Physical_DownstreamInvert", "Physical");
			IField numberOfBarrelsField = conduitManager.DomainElementField("Physical_NumberOfBarrels", "Physical");
			IField conduitTypeField = conduitManager.DomainElementField("ConduitType", "Physical");
			IField catalogPipeTypeIDField = conduitManager.DomainElementField("CatalogPipeType_CatalogPipeID", "Physical");
			IField conduitShapeLabelField = null;
			try
			{
				conduitShapeLabelField =
					conduitManager.DomainElementField("Physical_ConduitShapeLabel", "Physical");
			}
			catch
			{
			}

			HmIDCollection result = new HmIDCollection();
			result.Add(setInvertToStartNodeField.Id);
			result.Add(startNodeInvertField.Id);
			result.Add(setInvertToEndNodeField.Id);
			result.Add(endNodeInvertField.Id);
			result.Add(numberOfBarrelsField.Id);
			result.Add(conduitTypeField.Id);
			result.Add(catalogPipeTypeIDField.Id);
			if(conduitShapeLabelField != null) result.Add(conduitShapeLabelField.Id);

			return result;
		}

		protected void LaunchInletEditorForm(bool supportsDesign)
		{
			ApplicationModel.GetActionFactory<StormSewerActionFactory>().GetOpenInletsEditorAction(supportsDesign).Execute();
		}

		protected virtual void LaunchIDFStormEvents()
		{
			ApplicationModel.GetActionFactory<StormSewerActionFactory>().GetOpenStormDataAction().Execute();
		}

		private void LaunchCatalogConduit()
		{
			ApplicationModel.GetActionFactory<StormSewerActionFactory>().GetOpenCatalogConduitEditor(-2).Execute();
		}

		private void LaunchCatalogGutter()
		{
			ApplicationModel.GetActionFactory<StormSewerActionFactory>().GetOpenCatalogGutterEditor().Execute();
		}

		private void LaunchPipeInventory()
		{
			ApplicationModel.GetActionFactory<StormSewerActionFactory>().GetOpenPipeInventory().Execute();
		}

		private void LaunchFlowHeadlossCurves(int id)
		{
			ApplicationModel.GetActionFactory<StormSewerActionFactory>().OpenFlowHeadlossCurveEditor(id).Execute();
		}

		private int OpenUnitSanitaryLoadEditor()
		{
			return ApplicationModel.GetActionFactory<StormSewerActionFactory>().GetOpenUnitSanitaryLoadEditorAction().Execute();
		}

		private int OpenPatternSetupEditor(int id)
		{
			return ApplicationModel.GetActionFactory<StormSewerActionFactory>().GetOpenPatternSetupEditorAction(id).Execute();
		}

		private int OpenExtremeFlowFactorEditor(int id)
		{
			return ApplicationModel.GetActionFactory<StormSewerActionFactory>().OpenExtremeFlowFactorEditor(id).Execute();
		}

		private int OpenExtremeFlowSetupEditor(int id)
		{
			return ApplicationModel.GetActionFactory<StormSewerActionFactory>().OpenExtremeFlowFactorSetupEditor(id).Execute();
		}

		/// <summary>
		/// Opens the interpolation tool modelessly. The owner is disabled and the feature context
		/// is set before the form is shown, and ElementInterpolationForm_Closed undoes both when
		/// the form closes.
		/// </summary>
		private void OpenInterpolationTool()
		{
			// Create the form model.
			StormSewer.Application.Tools.InterpolationToolEditorFormModel interpolationToolFormModel =
				new StormSewer.Application.Tools.InterpolationToolEditorFormModel(ApplicationModel, LayoutController.FeatureManager, LayoutController);

			StormSewer.Forms.Tools.InterpolationToolEditorForm elementInterpolationForm =
				new StormSewer.Forms.Tools.InterpolationToolEditorForm(interpolationToolFormModel);

			elementInterpolationForm.Closed += ElementInterpolationForm_Closed;

			// Disable OwnerWindow
			Syrofen.Framework.Windows.Forms.Library.FormLibrary.DisableOwnerWindow(ApplicationModel.UserInterface.OwnerWindow);

			// Set the context
			Syrofen.Framework.Application.ContextManager.Context = FeatureTrackingGUIDs.ToolsElementPropertyInferencing;

			// Show form non-modally
			Syrofen.Framework.Windows.Forms.Library.FormLibrary.Show(elementInterpolationForm, ApplicationModel.UserInterface.OwnerWindow);
		}

		/// <summary>
		/// Handles the Closed event of the element interpolation form.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void ElementInterpolationForm_Closed(object sender, EventArgs e)
		{
			// Unhooks itself first, then resets the context and re-enables the owner window that
			// OpenInterpolationTool disabled.
			Form form = sender as Form;
			form.Closed -= ElementInterpolationForm_Closed;

			// Clear the context.
			Syrofen.Framework.Application.ContextManager.ResetContext();

			// Enable OwnerWindow.
			Syrofen.Framework.Windows.Forms.Library.FormLibrary.EnableOwnerWindow(ApplicationModel.UserInterface.OwnerWindow);
		}

		private void OpenWeirDepthCoefficient()
		{
			ApplicationModel.GetActionFactory<StormSewerActionFactory>().GetOpenWeirDepthCoefficientEditorAction().Execute();
		}

		private void OpenWeirSubmergence()
		{
			ApplicationModel.GetActionFactory<StormSewerActionFactory>().GetOpenWeirSubmergenceEditorAction().Execute();
		}

		private void OpenVortexValves()
		{
			ApplicationModel.GetActionFactory<StormSewerActionFactory>().GetOpenVortexEditorAction().Execute();
		}

		private void OpenDimensionlessUnitHydrograph()
		{
			ApplicationModel.GetActionFactory<StormSewerActionFactory>().GetOpenDimensionlessUnitHydrographAction().Execute();
		}

		/// <summary>
		/// Opens the composite outlet structure editor modelessly and returns the form. Data that
		/// is not outlet structure topology is replaced with null before the form model is made.
		/// The owner is disabled and the UI is told its state changed; OutletStructureForm_Closed
		/// re-enables the owner.
		/// </summary>
		private object OpenCompositeOutletStructure(object data)
		{
			if (!(data is IOutletStructureTopologyData))
			{
				data = null; // if topology data is not IOutletStructureTopologyData, pass null to the factory.
			}
			CompositeOutletStructureEditorFormModelBase formModel = NewCompositeOutletStructureEditorFormModel((IOutletStructureTopologyData)data);
			formModel.OwnerWindow = ApplicationModel.UserInterface.OwnerWindow;


			if (data != null && data is int)
			{
				formModel.SelectedOutletStructureId = (int)data;
			}

			Syrofen.StormSewer.Forms.Components.Hydraulics.CompositeOutletStructureEditorForm form = new Syrofen.StormSewer.Forms.Components.Hydraulics.CompositeOutletStructureEditorForm(formModel);

			FormsLibrary.DisableOwnerWindow(ApplicationModel.UserInterface.OwnerWindow);
			ApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.UserInterfaceStateChanged);

			form.FormClosed += OutletStructureForm_Closed;
			FormsLibrary.Show(form, ApplicationModel.UserInterface.OwnerWindow);

			return form;
		}

		/// <summary>
		/// Derived products supply the form model; the base returns null.
		/// </summary>
		protected virtual CompositeOutletStructureEditorFormModelBase NewCompositeOutletStructureEditorFormModel(IOutletStructureTopologyData topology)
		{
			return null;
		}

		#region Profiling

		/// <summary>
		/// Creates and shows profile.
		/// </summary>
		/// <param name="elementTypeID">The element type ID.</param>
		/// <param name="elementID">The element ID.</param>
		/// <exception cref="ApplicationException">If profile creation fails.</exception>
		private void CreateAndShowNodeProfile(int elementTypeID, int elementID)
		{
			// A single query parameter holding elementID feeds the downstream trace.
			Syrofen.Framework.Support.QueryParameter parameter = new Syrofen.Framework.Support.QueryParameter("", "", typeof(int), null, "", "", elementID);
			Syrofen.Framework.Support.QueryParameter[] parameters = new Syrofen.Framework.Support.QueryParameter[] { parameter };

			IPredefinedQueries predefinedQueries = ((Syrofen.Drawing.Control.Application.GraphicalApplicationModel)ApplicationModel).FactoryModel.PredefinedQueryWrapper;
			string errorMessage;
			HmIDCollection ids = predefinedQueries.ExecuteQuery(DrawingQueryType.TraceDownstream, CurrentGraphicalProject, parameters, null, null, out errorMessage);

			// A one-element trace that ends on a pressure element, or an empty trace from a
			// pressure element, is profiled by shortest path instead.
			if (ids.Count == 1 && IsPressureElement(ids[0]))
			{
				ProfileShortestPath(ids);
				return;
			}

			if (ids.Count == 0 && IsPressureElement(elementID))
			{
				ProfileShortestPath(new HmIDCollection(new int[] { elementID }));
				return;
			}
			// Fewer than three IDs cannot form a node-link-node profile, so this message replaces
			// any message from the query.
			if (ids.Count < 3)
			{
				errorMessage = TextManager.Current["unableToCreateProfileFromThisNodeToOutfall"];
			}

			if (errorMessage != null)
			{
				MessageBoxLibrary.ShowWarning(ApplicationModel.UserInterface.OwnerWindow as IWin32Window, errorMessage,
				                              ApplicationModel.Description.Label);
				return;
			}

			// In products with complex downstream paths, a shortest path from the node to an
			// outfall in the trace is profiled. With several outfalls the user picks one, and
			// cancelling ends without a profile; with exactly one, it is used directly.
			if (AppCanHaveComplexDownstreamPaths)
			{
				HmIDCollection outfallIDsInTrace;

				// If the trace has multiple outfalls let the user pick one
				if (HasMultipleTerminatingOutfallsInTraceResults(ids, ((IDomainProject)CurrentGraphicalProject).DomainDataSet, out outfallIDsInTrace))
				{
					IDomainElementManager outfallManager = ((IDomainProject)CurrentGraphicalProject).DomainDataSet.DomainElementManager((int)DomainElementType.OutfallElementManager);
					IHmIDToObjectDictionary outfallLabels = (IHmIDToObjectDictionary)outfallManager.ModelingElementField("Label").GetValues();
					ArrayList dictionary = new ArrayList(outfallIDsInTrace.Count);
					for (int i = 0; i < outfallIDsInTrace.Count; i++)
					{
						dictionary.Add(new DictionaryEntry(outfallIDsInTrace[i], outfallLabels[outfallIDsInTrace[i]]));
					}

					SimpleChoiceFormModel formModel =
						new SimpleChoiceFormModel(TextManager.Current["MultipleOutfallProfileChoiceTitle"],
						                          TextManager.Current["MultipleOutfallProfileChoicePrompt"],
						                          TextManager.Current["MultipleOutfallProfileChoiceLabel"],
												  dictionary, 
											      "Value", 
												  "Key"
						                          );
					SimpleChoiceForm choice = new SimpleChoiceForm(formModel);

					if (FormsLibrary.ShowDialog(choice, ApplicationModel.UserInterface.OwnerWindow, true) ==
					    DialogResult.OK)
					{
						int outfallID = (int) formModel.SelectedObject;
						ProfileShortestPath(new HmIDCollection(new int[] {elementID, outfallID}));
					}

					return;
				}
				else if (outfallIDsInTrace.Count > 0)
				{
					ProfileShortestPath(new HmIDCollection(new int[] {elementID, outfallIDsInTrace[0]}));
					return;
				}
			}

			// Otherwise the trace is interleaved and then reversed. For example, [N1, N2, N3, L1,
			// L2] becomes [N1, L1, N2, L2, N3] and then [N3, L2, N2, L1, N1].
			HmIDCollection rearrangedIds = RearrangeNetworkResultsForProfiling(ids);
			Syrofen.Support.Library.ArrayLibrary.ReverseIDCollectionInPlace(rearrangedIds);
			IProfileDomainManager profileDomainManager = LayoutController.DomainManager as IProfileDomainManager;
			int profileID = profileDomainManager.CreateDomainProfile(rearrangedIds, CurrentGraphicalProject);

			if (profileID != -1)
			{
				ApplicationModel.ShowFormRequestedEventChannel.NotifyShowFormRequested(ShowFormRequestType.ViewSpecificProfile, profileID, true);
			}
		}

		/// <summary>
		/// Creates and shows profile.
		/// </summary>
		/// <param name="elementTypeID">The element type ID.</param>
		/// <param name="elementID">The element ID.</param>
		/// <exception cref="ApplicationException">If profile creation fails.</exception>
		private void CreateAndShowLinkProfile(int elementTypeID, int elementID)
		{
			// A link is profiled from its start node, through the link, to its stop node, read
			// from the data set topology fields.
			IDomainElementManager domainElementManager = CurrentGraphicalProject.DomainDataSet.DomainElementManager(elementTypeID);
			IField startNodeField = domainElementManager.DomainElementField("HMITopologyStartNodeID", "HMIDataSetTopology");
			IField stopNodeField = domainElementManager.DomainElementField("HMITopologyStopNodeID", "HMIDataSetTopology");

			int startNodeID = (int) startNodeField.GetValue(elementID);
			int stopNodeID = (int) stopNodeField.GetValue(elementID);

			IProfileDomainManager profileDomainManager = LayoutController.DomainManager as IProfileDomainManager;
			int profileID = profileDomainManager.CreateDomainProfile(
				new HmIDCollection(new int[] { startNodeID, elementID, stopNodeID }),
				CurrentGraphicalProject);

			if (profileID != -1)
			{
				ApplicationModel.ShowFormRequestedEventChannel.NotifyShowFormRequested(ShowFormRequestType.ViewSpecificProfile, profileID, true);
			}
		}

		/// <summary>
		/// Profiles the path between the first and second IDs. Tap nodes, which are primitive
		/// elements, are refused. A lone conduit or channel is profiled directly from its topology;
		/// everything else goes to the shortest path query, which reports back through
		/// HandleProfileShortestPathQueryResults.
		/// </summary>
		private void ProfileShortestPath(HmIDCollection ids)
		{
			ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ProfileShortestPath);

			int elementTypeIDOne = 0;
			int elementIDOne = 0;
			int elementIDTwo = 0;

			if (ids != null && ids.Count > 0)
			{
				elementIDOne = ids[0];
				if (elementIDOne > 0)
				{
					elementTypeIDOne = CurrentGraphicalProject.DomainDataSet.DomainElementTypeID(elementIDOne);
				}

				if (ids.Count > 1)
				{
					elementIDTwo = ids[1];
				}
			}

			if (((elementIDOne > 0 && CurrentGraphicalProject.DomainDataSet.DomainElementTypeID(elementIDOne) == (int)DomainElementType.PrimitiveElement)
				|| (elementIDTwo > 0 && CurrentGraphicalProject.DomainDataSet.DomainElementTypeID(elementIDTwo) == (int)DomainElementType.PrimitiveElement)))
			{
				MessageBoxLibrary.ShowWarning(ApplicationModel.UserInterface.OwnerWindow as IWin32Window, TextManager.Current["TapNodeCanNotInProfile"], ApplicationModel.Description.Label);
				return;
			}

			if (elementIDOne > 0 && elementIDTwo <= 0)
			{
				if (elementTypeIDOne == (int)DomainElementType.ChannelElementManager || elementTypeIDOne == (int)DomainElementType.ConduitElementManager)
				{
					int elementTypeID = (int)DomainElementType.BaseLinkElementManager;

					int elementID = elementIDOne;

					IDomainElementManager linkManager = ((IDomainProject)CurrentGraphicalProject).DomainDataSet.DomainElementManager(elementTypeID);
					IField startNodeField = linkManager.DomainElementField("HMITopologyStartNodeID", "HMIDataSetTopology");
					IField stopNodeField = linkManager.DomainElementField("HMITopologyStopNodeID", "HMIDataSetTopology");

					int startNodeID = (int)startNodeField.GetValue(elementID);
					int stopNodeID = (int)stopNodeField.GetValue(elementID);

					// Listed as start, stop, link, which HandleProfileShortestPathQueryResults
					// interleaves into start, link, stop.
					HmIDCollection results = new HmIDCollection(3);
					results.Add(startNodeID);
					results.Add(stopNodeID);
					results.Add(elementID);

					HandleProfileShortestPathQueryResults(results, null);
					return;
				}
			}

			StormSewer.Drawing.StormSewerPredefinedQueries predefinedQueries =
				(StormSewer.Drawing.StormSewerPredefinedQueries) ((Syrofen.Drawing.Control.Application.GraphicalApplicationModel)ApplicationModel).FactoryModel.PredefinedQueryWrapper;

			// The query is told to use both endpoints only when both IDs are positive, and tapping
			// is turned on.
			predefinedQueries.FindShortestPathIds(
				DrawingQueryType.GetShortestPath, 
				CurrentGraphicalProject, 
				LayoutController.FeatureManager,
				this, 
				elementIDOne, 
				elementIDTwo,
				new QueryResultsDelegate(HandleProfileShortestPathQueryResults), 
				elementIDOne > 0 && elementIDTwo > 0, 
				true // Turn on tapping by default.
				);
		}
		#endregion

		#region Element Sorting

		/// <summary>
		/// Lays out one outlet's upstream nodes together with their links. Links are indexed by
		/// start node, except weir structures, which are indexed by stop node. Nodes are walked
		/// from last to first, and each node comes after the weirs ending at it and before the
		/// other links starting at it. A link already emitted is skipped. For example, nodes [10,
		/// 20, 30] with link 5 from 30 to 20 and link 6 from 20 to 10 give 30, 5, 20, 6, 10.
		/// </summary>
		private HmIDCollection GetSortedNetworkPipesNodes(IDomainDataSet domainDataSet,
													   HmIDCollection aAllUpstreamPipes,
													   HmIDCollection aAllUpstreamNodes)
		{
			// Map the links by the node they start from or end at,
			// so sorting goes much faster

			IDomainElementManager connectivityManager = domainDataSet.DomainElementManager((int)DomainElementType.BaseLinkElementManager);
			IField upstreamField = connectivityManager.DomainElementField("HMITopologyStartNodeID", "HMIDataSetTopology");
			IField downstreamField = connectivityManager.DomainElementField("HMITopologyStopNodeID", "HMIDataSetTopology");
			HmIDCollection outfallIDs = new HmIDCollection();

			IDictionary sortingTable = new Hashtable();
			IDictionary invertSortingTable = new Hashtable();

			#region Node connectivity hash table

			// Every link in the data set is indexed, not only those the search found.
			HmIDCollection ids = domainDataSet.DomainElementManager((int)DomainElementType.BaseLinkElementManager).ElementIDs();

			foreach (int id in ids)
			{
				if (domainDataSet.DomainElementTypeID(id) == (int)DomainElementType.WeirStructure)
				{
					object key = downstreamField.GetValue(id);
					if (!invertSortingTable.Contains(key))
					{
						IList entry = new ArrayList();
						entry.Add(id);
						invertSortingTable.Add(key, entry);
					}
					else
					{
						IList entry = (IList)invertSortingTable[key];
						entry.Add(id);
					}
				}
				else
				{
					object key = upstreamField.GetValue(id);
					if (!sortingTable.Contains(key))
					{
						IList entry = new ArrayList();
						entry.Add(id);
						sortingTable.Add(key, entry);
					}
					else
					{
						IList entry = (IList)sortingTable[key];
						entry.Add(id);
					}
				}
			}

			for (int i = aAllUpstreamNodes.Count - 1; i >= 0; i--)
			{
				int element = aAllUpstreamNodes[i];
				if (invertSortingTable.Contains(element))
				{
					IList pipesFromCurrentNode = (IList)invertSortingTable[element];
					for (int j = 0; j < pipesFromCurrentNode.Count; j++)
					{
						int pipeElement = (int)pipesFromCurrentNode[j];
						if (!outfallIDs.Contains(pipeElement))
						{
							outfallIDs.Add(pipeElement);
						}
					}
				}

				// Nodes are added without a repeat check; only links are checked for repeats.
				outfallIDs.Add(element);

				if (sortingTable.Contains(element))
				{
					IList pipesFromCurrentNode = (IList)sortingTable[element];
					for (int j = 0; j < pipesFromCurrentNode.Count; j++)
					{
						int pipeElement = (int)pipesFromCurrentNode[j];
						if (!outfallIDs.Contains(pipeElement))
						{
							outfallIDs.Add(pipeElement);
						}
					}
				}
			}

			#endregion
			return outfallIDs;
		}

		#endregion //Element Sorting

		#region Events
		/// <summary>
		/// Rainfall intensity and design alternatives open storm-specific editors; other
		/// alternative types go to the base.
		/// </summary>
		protected override void AlternativeTreeViewControl_AlternativeEdited(AlternativeEditedEventArgs e)
		{
			switch (e.AlternativeType)
			{
				case AlternativeType.RainfallIntensityAlternatives:
					ApplicationModel.GetActionFactory<StormSewerActionFactory>().GetOpenHydrologyAlternativeAction(e).Execute();
					break;
				case AlternativeType.DesignAlternative:
					ApplicationModel.GetActionFactory<StormSewerActionFactory>().GetOpenDesignConstraintsAlternativeAction(e.AlternativeId).Execute();
					break;
				default:
					base.AlternativeTreeViewControl_AlternativeEdited(e);
					break;
			}
		}

		/// <summary>
		/// When the invert elevation changes on a manhole, junction chamber, outfall or catch
		/// basin, every conduit flowing into or out of the changed nodes is reported modified for
		/// its upstream and downstream invert fields. Each conduit is reported once.
		/// </summary>
		protected virtual void DomainElementEventChannel_ElementsChanged(object sender, DomainElementsChangedEventArgs e)
		{
			if (e.AttributeIds == null)
			{
				// the entire dataset domain manager is being changed, so this is not the right routine to handle this event
				return;
			}

			switch (e.ElementTypeID)
			{
				case (int)DomainElementType.ManholeElementManager:
				case (int)DomainElementType.JunctionChamberElementManager:
				case (int)DomainElementType.OutfallElementManager:
				case (int)DomainElementType.CatchBasinElementManager:
					IField physicalInvertElevationField =
						((IDomainProject)CurrentGraphicalProject).DomainDataSet.FieldManager.
							DomainElementField("Physical_InvertElevation", (int)AlternativeType.PhysicalAlternative,
							                   (int)DomainElementType.BaseNodeElementManager);
					// Edits to other node fields are ignored.
					if (e.AttributeIds.IndexOf(physicalInvertElevationField.Id) > -1)
					{
						IField conduitPhysicalInvertUpstreamField =
							((IDomainProject)CurrentGraphicalProject).DomainDataSet.FieldManager.
								DomainElementField("Physical_UpstreamInvert",
								                   (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.ConduitElementManager);
						IField conduitPhysicalInvertDownstreamField =
							((IDomainProject)CurrentGraphicalProject).DomainDataSet.FieldManager.
								DomainElementField("Physical_DownstreamInvert",
								                   (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.ConduitElementManager);
						HmIDCollection fieldIDs = new HmIDCollection();
						fieldIDs.Add(conduitPhysicalInvertUpstreamField.Id);
						fieldIDs.Add(conduitPhysicalInvertDownstreamField.Id);

						IDomainDataSetSearch ddSearch =
						(IDomainDataSetSearch)(((IDomainProject)CurrentGraphicalProject).DomainDataSet);
						HmIDCollection changedIDs = new HmIDCollection();
						HmIDCollection changedNodeIDs = new HmIDCollection();
						IDictionary<int, bool> changedIds = new Dictionary<int, bool>();
						IDictionary<int, bool> changedNodeIds = new Dictionary<int, bool>();

						// The dictionaries track which link IDs were already collected, so each
						// connected link is collected only once across all changed nodes.
						for (int i = 0; i < e.ElementIds.Count; i++)
						{
							int id = e.ElementIds[i];
							HmIDCollection incomingIDs = ddSearch.GetIncomingLinkIDsToNode(id);

							for (int j = 0; j < incomingIDs.Count; j++)
							{
								if (((IDomainProject) CurrentGraphicalProject).DomainDataSet.DomainElementTypeID(incomingIDs[j]) ==
									(int) DomainElementType.ConduitElementManager)
								{
									if (!changedIds.ContainsKey(incomingIDs[j]))
									{
										changedIds.Add(incomingIDs[j], true);
										changedIDs.Add(incomingIDs[j]);
									}
								}
								else if (((IDomainProject) CurrentGraphicalProject).DomainDataSet.DomainElementTypeID(incomingIDs[j]) ==
										 (int) DomainElementType.WeirStructure)
								{
									if (!changedNodeIds.ContainsKey(incomingIDs[j]))
									{
										changedNodeIds.Add(incomingIDs[j], true);
										changedNodeIDs.Add(incomingIDs[j]);
									}
								}
							}

							incomingIDs = ddSearch.GetOutcomingLinkIDsFromNode(id);

							for (int j = 0; j < incomingIDs.Count; j++)
							{
								if (((IDomainProject) CurrentGraphicalProject).DomainDataSet.DomainElementTypeID(incomingIDs[j]) ==
									(int) DomainElementType.ConduitElementManager)
								{
									if (!changedIds.ContainsKey(incomingIDs[j]))
									{
										changedIds.Add(incomingIDs[j], true);
										changedIDs.Add(incomingIDs[j]);
									}
								}
								else if (((IDomainProject) CurrentGraphicalProject).DomainDataSet.DomainElementTypeID(incomingIDs[j]) ==
										 (int) DomainElementType.WeirStructure)
								{
									if (!changedNodeIds.ContainsKey(incomingIDs[j]))
									{
										changedNodeIds.Add(incomingIDs[j], true);
										changedNodeIDs.Add(incomingIDs[j]);
									}
								}
							}
						}

						// A single notification covers all the collected conduits and names just
						// the two invert fields.
						if (changedIDs.Count > 0)
						{
							((DomainApplicationModel) ApplicationModel).DomainElementEventChannel.NotifyElementsModified(
								(int) DomainElementType.ConduitElementManager,
								changedIDs,
								fieldIDs,
								CurrentGraphicalProject);
						}
					}
					break;
				default:
					break;
			}
		}
		#endregion

		#region Report By Selection

		/// <summary>
		/// Runs when the report selection ends. The selection change is always announced. A
		/// completed, non-empty selection is flattened into one ID list across element types, any
		/// earlier report form is closed, and a modal element details form shows the report.
		/// </summary>
		private void ReportBySelection_SelectionEnded(object sender, MultiSelectExSelectionEndedEventArgs e)
		{
			ApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.SelectionChanged);

			if (!e.Cancelled && e.Ids.Count > 0)
			{
				// Generate an ID collection of the elements. (For ReportInteractionHelper)
				HmIDCollection ids = new HmIDCollection();
				for (int inx = 0; inx < e.Ids.Count; inx++)
				{
					SelectionSetItem item = e.Ids[inx];
					for (int jnx = 0; jnx < item.Ids.Count; jnx++)
					{
						ids.Add(item.Ids[jnx]);
					}
				}

				if (m_formReportBySelection != null)
				{
					m_formReportBySelection.Close();
				}
				m_formReportBySelection = null;

				IReportInteraction reportInteractionHelper = new ReportInteraction(ApplicationModel, (ApplicationModel.ProjectManager.CurrentProject as IDomainProject).DomainDataSet, TextManager.Current["MultipleElementReport", Assembly.GetAssembly(typeof(Syrofen.Framework.Windows.Forms.Reporting.Support.IReportSectionDefinition))], Graphics.MeasureString);

				// Create form model and form
				Syrofen.Framework.Windows.Forms.Forms.ElementResultsEditorForm form = new Syrofen.Framework.Windows.Forms.Forms.ElementResultsEditorForm(new Syrofen.Framework.Application.ElementResultsEditorFormModel(ApplicationModel, ids, reportInteractionHelper, TextManager.Current["ElementDetailsEditor"]));

				FormsLibrary.ShowDialog(form, ApplicationModel.UserInterface.OwnerWindow, false);
			}
		}
		#endregion

		/// <summary>
		/// Closing handler for the inflow control center: re-enables the parent owner window and
		/// announces that structured data changed.
		/// </summary>
		protected void InflowControlCenterForm_Closed(object sender, System.EventArgs e)
		{
			Syrofen.Framework.Windows.Forms.Library.FormLibrary.EnableOwnerWindow(ParentOwnerWindow);

			ApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.StructuredDataChanged);
		}

		/// <summary>
		/// Pairs with OpenCompositeOutletStructure: re-enables the owner window it disabled and
		/// announces that structured data changed.
		/// </summary>
		private void OutletStructureForm_Closed(object sender, FormClosedEventArgs e)
		{
			Syrofen.Framework.Windows.Forms.Library.FormLibrary.EnableOwnerWindow(ApplicationModel.UserInterface.OwnerWindow);
			ApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this,
			                                                                  ApplicationChangeType.StructuredDataChanged);
		}
	}
}
