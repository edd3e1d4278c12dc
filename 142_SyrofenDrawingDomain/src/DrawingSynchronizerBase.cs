/*
 * Brings the CAD drawing layer in line with the hydraulic domain model, one scenario and symbology
 * definition at a time, inside one batch feature transaction that subclasses open and close.
 * Execute asks the feature manager for every scenario/symbology pair in use and runs ExecuteImpl
 * for each pair. ExecuteImpl runs up to three progress-tracked phases: annotation definitions,
 * drawing objects per element manager, and decorations plus flow arrows. Subclasses supply the
 * transaction handling and the actual create, synchronize and decoration writes. This base class
 * gathers the element ids and field values those overrides receive. Execute must run first so that
 * the stored open count used to pick modified elements is set.
 */
using System;
using System.Collections;
using System.Globalization;
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Mapping.Support;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;

namespace Syrofen.Drawing.Domain
{
	/// <summary>
	/// Subclasses receive ready-made id-to-value dictionaries and only write them to the drawing,
	/// so the field names, unit choice and element selection stay in this base class.
	/// </summary>
	public abstract class DrawingSynchronizerBase
	{
		#region Constructors

		/// <summary>
		/// Only stores the collaborators. ailistDomainElementManager is an untyped list that is
		/// later enumerated as IDomainElementManager, so every item must implement that interface
		/// or the foreach loops throw InvalidCastException.
		/// </summary>
		public DrawingSynchronizerBase(IProgressIndicator aprogressindicator, IFeatureManager afeaturemanager, ElementSymbologyManagerCollection acollection, NumericPresentationManager anumericPresentationManager, IList ailistDomainElementManager, DrawingSynchronizerDecorationSupportBase drawingSynchronizerDecorationSupport)
		{
			m_iprogressindicator = aprogressindicator;
			m_ifeaturemanager   = afeaturemanager;
			m_elementsymbologymanagercollection = acollection;
			m_numericPresentationManager = anumericPresentationManager;
			m_ilistDomainElementManager = ailistDomainElementManager;
			m_drawingSynchronizerDecorationSupport = drawingSynchronizerDecorationSupport;
		}

		#endregion

		#region Implementation


		/// <summary>
		/// Must be overrided by subclasses and each one should call FeatureManager.CommitBatchFeatureTransaction or FeatureManager.RollbackBatchFeatureTransaction.
		/// </summary>
		protected abstract void BeginTransaction(IDomainProject project, BatchFeatureTransactionType atransactiontype);
		/// <summary>
		/// Called from a finally block after every Execute and SynchronizeDecorations run, even
		/// when an exception is propagating. aboolChanges tells the override whether any element
		/// type produced updates.
		/// </summary>
		protected abstract void EndTransaction(IDomainProject project, bool aboolChanges);

		#region Drawing object creation methods that must be specialized

		/// <summary>
		/// Used only for BatchFeatureTransactionType.ImportFromDatabase. Each dictionary is keyed
		/// by element id and may be empty but is never null when called from this class.
		/// </summary>
		protected abstract void CreateLinkDrawingObjects(IDomainProject project, int scenarioId, int aiElementTypeId, HmIDCollection ahidc, IHmIDToObjectDictionary aidGeometryPoint, IHmIDToObjectDictionary aidIsActive, IHmIDToObjectDictionary aidStartNodeId, IHmIDToObjectDictionary aidStopNodeId);
		protected abstract void CreateNodeDrawingObjects(IDomainProject project, int scenarioId, int aiElementTypeId, HmIDCollection ahidc, IHmIDToObjectDictionary aidGeometryPoint, IHmIDToObjectDictionary aidIsActive);
		protected abstract void CreatePolygonDrawingObjects(IDomainProject project, int scenarioId, int aiElementTypeId, HmIDCollection ahidc, IHmIDToObjectDictionary aidGeometryPoints, IHmIDToObjectDictionary aidIsActive);

		#endregion

		#region Drawing object sync methods that must be specialized

		/// <summary>
		/// Used only for BatchFeatureTransactionType.SynchronizeWithDatabase. The returned ids get
		/// "elements added" symbology afterwards, so the result must not be null, because
		/// UpdateAddedSymbology reads its Count.
		/// </summary>
		protected abstract HmIDCollection SynchronizeLinkDrawingObjects(IDomainProject project, int scenarioId, int aiElementTypeId, HmIDCollection ahidc, IHmIDToObjectDictionary aidGeometryPoint, IHmIDToObjectDictionary aidIsActive, IHmIDToObjectDictionary aidStartNodeId, IHmIDToObjectDictionary aidStopNodeId);
		protected abstract HmIDCollection SynchronizeNodeDrawingObjects(IDomainProject project, int scenarioId, int aiElementTypeId, HmIDCollection ahidc, IHmIDToObjectDictionary aidGeometryPoint, IHmIDToObjectDictionary aidIsActive);
		protected abstract HmIDCollection SynchronizePolygonDrawingObjects(IDomainProject project, int scenarioId, int aiElementTypeId, HmIDCollection ahidc, IHmIDToObjectDictionary aidGeometryPoints, IHmIDToObjectDictionary aidIsActive);

		#endregion

		#region Decorations

		/// <summary>
		/// Each decoration override receives a dictionary built by
		/// DrawingSynchronizerDecorationSupport for one manager and scenario. None of them is
		/// called on the ArcGIS platform.
		/// </summary>
		protected abstract void UpdateConnectionDecorations(IDomainProject project, int scenarioId, int aiElementTypeId, IHmIDToObjectDictionary aidIds);
		protected abstract void UpdateControlStructureDecorations(IDomainProject project, int scenarioId, int aiElementTypeId, IHmIDToObjectDictionary aidToControlStructureTypeMap);
		/// <summary>
		/// Unlike the other decoration updates this one takes no scenario, matching the support
		/// call that reads downstream link ids from the manager alone.
		/// </summary>
		protected abstract void UpdateDirectedNodeDownstreamLinkIds(IDomainProject project, int aiElementTypeId, IHmIDToObjectDictionary aidToDownstreamLinkIdMap);
		protected abstract void UpdateHasCheckValves(IDomainProject project, int scenarioId, int aiElementTypeId, IHmIDToObjectDictionary aidToHasCheckValveMap);
		protected abstract void UpdateIsConstituentSources(IDomainProject project, int scenarioId, int aiElementTypeId, IHmIDToObjectDictionary aidToIsConstituentSourceMap);
		protected abstract void UpdateIsControlledElements(IDomainProject project, int scenarioId, int aiElementTypeId, IHmIDToObjectDictionary aidToIsControlledElementMap);
		protected abstract void UpdateIsCloseds(IDomainProject project, int scenarioId, int aiElementTypeId, IHmIDToObjectDictionary aidToIsClosedMap);
		protected abstract void UpdateIsDiversionLinks(IDomainProject project, int scenarioId, int aiElementTypeId, IHmIDToObjectDictionary aidToIsDiversionLinkMap);

		#endregion

		#region Synchronization entry point

		/// <summary>
		/// Returns true if any scenario/symbology pair reported updates. The result is the OR of
		/// the ExecuteImpl results, so one pair with changes is enough.
		/// </summary>
		public bool Execute(BatchFeatureTransactionType atransactiontype, IDomainProject project, uint drawingTotalNumberOfOpens)
		{
			// Must be stored before any ExecuteImpl call, because GetElementsForSynchronization
			// compares it with the project's open count to decide between a full and a
			// modified-only selection.
			m_drawingTotalNumberOfOpens = drawingTotalNumberOfOpens;
			bool hasUpdates = false;
			BeginTransaction(project, atransactiontype);
			try
			{
				GenericPair<int, int>[] scenarioSymbologyDefinitionIdPairs;
				// Each pair holds the scenario id in First and the symbology definition id in
				// Second, as shown by the ExecuteImpl arguments below. An empty array leaves
				// hasUpdates false.
				FeatureManager.GetScenarioSymbologyDefinitionPairsInUse((IMappingProject) project, out scenarioSymbologyDefinitionIdPairs);

				foreach (GenericPair<int, int> scenarioSymbologyDefinitionPair in scenarioSymbologyDefinitionIdPairs)
				{
					// Every pair is processed even after one returns true. The flag is only ever
					// raised, never cleared.
					if (ExecuteImpl(atransactiontype, project, scenarioSymbologyDefinitionPair.First, scenarioSymbologyDefinitionPair.Second))
					{
						hasUpdates = true;
					}
				}
			}
			finally
			{
				// Done is called before EndTransaction, so the progress display is closed even
				// when an exception skips the rest of the loop.
				ProgressIndicator.Done();
				EndTransaction(project, hasUpdates);
			}
			return hasUpdates;
		}

		/// <summary>
		/// Registers all progress tasks up front, then advances through them with IncrementTask in
		/// the same order. The order is the optional annotation task, one task per element manager,
		/// then one decorations task. Adding or removing a phase means keeping AddTask and
		/// IncrementTask calls matched. The return value is true when at least one manager passed
		/// the drawing-object check below.
		/// </summary>
		public bool ExecuteImpl(BatchFeatureTransactionType atransactiontype, IDomainProject project, int scenarioId, int symbologyDefinitionId)
		{
			// The annotation phase exists only when the feature manager supports it and the
			// transaction is a database synchronization. The same condition is repeated below, so
			// both checks must change together.
			if (FeatureManager.HasSupportForAnnotationSync && atransactiontype == BatchFeatureTransactionType.SynchronizeWithDatabase)
				ProgressIndicator.AddTask(TextManager.Current["annotation"]);

            // Task titles are looked up by the element type name plus "_Plural". For example, a
            // type named "Pipe" uses the text key "Pipe_Plural".
            foreach (IDomainElementManager manager in DomainElementManagers)
			{
				IDomainElementType ett = manager.DomainElementType();
				string strkey = ett.Name + "_Plural";
				string strtaskname = TextManager.Current[strkey];

				ProgressIndicator.AddTask(strtaskname);
			}

			// The decorations task is registered unconditionally, but it is only entered when the
			// run has not been aborted.
			ProgressIndicator.AddTask(TextManager.Current["decorations"]);

			bool boolOkToEnd = true;
			if (FeatureManager.HasSupportForAnnotationSync && atransactiontype == BatchFeatureTransactionType.SynchronizeWithDatabase)
			{
				// Moves onto the annotation task registered first. Its steps are counted per
				// manager.
				ProgressIndicator.IncrementTask();

				// The cast to IFeatureAnnotationManager inside this loop relies on
				// HasSupportForAnnotationSync being true, which the enclosing condition
				// guarantees.
				ProgressIndicator.BeginTask(DomainElementManagers.Count);
				foreach (IDomainElementManager manager in DomainElementManagers)
				{
					int aiElementTypeId = manager.DomainElementType().Id;

					int[] annotationDefinitionIds;
					bool[] isVisibles;
					((IFeatureAnnotationManager) FeatureManager).GetAnnotationDefinitionData(project, symbologyDefinitionId, aiElementTypeId, out annotationDefinitionIds, out isVisibles);
					SynchronizeAnnotationDefinitions(aiElementTypeId, manager, project, annotationDefinitionIds, isVisibles);
					
					ProgressIndicator.IncrementStep();
					if (ProgressIndicator.IsAborted)
						break;
				}

				ProgressIndicator.EndTask();
				// An abort during annotations skips the drawing-object phase entirely. Because
				// IsAborted stays set, the decoration phase is skipped as well.
				boolOkToEnd = ! ProgressIndicator.IsAborted;
			}

			bool hasUpdates = false;
			if (boolOkToEnd)
			{
				foreach (IDomainElementManager manager in DomainElementManagers)
				{
					// Each manager has its own task registered above. IncrementTask must come
					// before BeginTask so the step count applies to that manager's task.
					ProgressIndicator.IncrementTask();
					
					ProgressIndicator.BeginTask(manager.Count);
					{
						// A database synchronization always visits every manager, so it can remove
						// drawing objects even when the manager is now empty. An import skips
						// empty managers. For example, importing a project whose only manager has
						// 0 elements returns false.
						if (atransactiontype == BatchFeatureTransactionType.SynchronizeWithDatabase || manager.Count > 0)
						{
							hasUpdates = true;
							// Polylines go through the link path with start and stop node ids, and
							// polygons through the polygon path. The three point-like shape types
							// share the node path. Any other shape type still sets hasUpdates but
							// synchronizes nothing.
							switch (manager.DomainElementType().DomainElementShapeType())
							{
								case DomainElementShapeType.Polyline:
									SynchronizeLinkDrawingObjectsFromManager(manager, atransactiontype, project, scenarioId);
									break;
                                case DomainElementShapeType.Polygon:
									SynchronizePolygonDrawingObjectsFromManager(manager, atransactiontype, project, scenarioId);
									break;
								case DomainElementShapeType.Point:
								case DomainElementShapeType.DirectedNode:
								case DomainElementShapeType.ReferenceNode:
									SynchronizeNodeDrawingObjectsFromManager(manager, atransactiontype, project, scenarioId);
									break;
							}
						}
					}
					ProgressIndicator.EndTask();
					
					if (ProgressIndicator.IsAborted)
						break;
				}
			}

			// Decorations and flow arrows run only if nothing was aborted so far, including an
			// abort raised in the last manager of the drawing phase.
			if (!ProgressIndicator.IsAborted)
			{

				ProgressIndicator.IncrementTask();
				
				// One step per manager plus one extra step for the layer-option update after the
				// loop. For example, 5 managers give 6 steps.
				ProgressIndicator.BeginTask(DomainElementManagers.Count + 1);
				foreach (IDomainElementManager manager in DomainElementManagers)
				{
					// On ArcGIS only flow arrow directions are refreshed. Every other platform
					// also gets the eight decoration updates, each fetched from the decoration
					// support and handed to the matching abstract override.
					if (FeatureManager.PlatformType != PlatformType.ArcGIS)
					{
						IHmIDToObjectDictionary idIds = DrawingSynchronizerDecorationSupport.GetConnectionDecorationIdsFromManager(manager, scenarioId);
						UpdateConnectionDecorations(project, scenarioId, manager.DomainElementType().Id, idIds);

						IHmIDToObjectDictionary idToControlStructureTypeMap = DrawingSynchronizerDecorationSupport.GetControlStructureDecorationIdsFromManager(manager, scenarioId);
						UpdateControlStructureDecorations(project, scenarioId, manager.DomainElementType().Id, idToControlStructureTypeMap);
						
						IHmIDToObjectDictionary idToDownstreamLinkIdMap = DrawingSynchronizerDecorationSupport.GetDirectedNodeDownstreamLinkIdsFromManager(manager);
						UpdateDirectedNodeDownstreamLinkIds(project, manager.DomainElementType().Id, idToDownstreamLinkIdMap);

						IHmIDToObjectDictionary idToHasCheckValveMap = DrawingSynchronizerDecorationSupport.GetHasCheckValvesFromManager(manager, scenarioId);
						UpdateHasCheckValves(project, scenarioId, manager.DomainElementType().Id, idToHasCheckValveMap);
						
						IHmIDToObjectDictionary idToIsConstituentSourceMap = DrawingSynchronizerDecorationSupport.GetIsConstituentSourcesFromManager(manager, scenarioId);
						UpdateIsConstituentSources(project, scenarioId, manager.DomainElementType().Id, idToIsConstituentSourceMap);

						IHmIDToObjectDictionary idToIsControlledElementMap = DrawingSynchronizerDecorationSupport.GetIsControlledElementsFromManager(project, manager, scenarioId);
						UpdateIsControlledElements(project, scenarioId, manager.DomainElementType().Id, idToIsControlledElementMap);

						IHmIDToObjectDictionary idToIsClosedMap = DrawingSynchronizerDecorationSupport.GetIsClosedsFromManager(manager, scenarioId);
						UpdateIsCloseds(project, scenarioId, manager.DomainElementType().Id, idToIsClosedMap);

						IHmIDToObjectDictionary idToIsDiversionLinkMap = DrawingSynchronizerDecorationSupport.GetIsDiversionLinksFromManager(manager, scenarioId);
						UpdateIsDiversionLinks(project, scenarioId, manager.DomainElementType().Id, idToIsDiversionLinkMap);
					}

					// Flow arrows are refreshed on every platform. With the import transaction
					// type they are never cleared when results are missing.
					UpdateFlowArrowDirectionsFromManager(manager, scenarioId, project, atransactiontype);
					
					ProgressIndicator.IncrementStep();
					if (ProgressIndicator.IsAborted)
						break;
				}

				if (!ProgressIndicator.IsAborted)
				{
					// Only stand-alone feature managers have layer options to update. Others still
					// get the extra progress step so the step count of the task is reached.
					if( FeatureManager is IStandAloneFeatureManager )
					{
						((IStandAloneFeatureManager) FeatureManager).UpdateLayerOptions(project);
					}
					
					ProgressIndicator.IncrementStep();
				}

				ProgressIndicator.EndTask();

			}
			return hasUpdates;
		}


		/// <summary>
		/// Refreshes decorations and flow arrows for the listed scenarios without touching drawing
		/// objects, inside its own SynchronizeWithDatabase transaction. It does not set the stored
		/// open count, which only the drawing-object path reads. The transaction is always ended
		/// with aboolChanges set to true.
		/// </summary>
		public void SynchronizeDecorations(IDomainProject project, int[] scenarioIds)
		{
			BeginTransaction(project, BatchFeatureTransactionType.SynchronizeWithDatabase);
			try
			{
				ProgressIndicator.AddTask(TextManager.Current["decorations"]);
				if (!ProgressIndicator.IsAborted)
				{
					ProgressIndicator.IncrementTask();
				
					// Steps are managers times scenarios. For example, 4 managers and 3 scenario
					// ids give 12 steps. An empty scenarioIds array gives a zero-step task and no
					// updates.
					ProgressIndicator.BeginTask(DomainElementManagers.Count * scenarioIds.Length);
					for (int i = 0; i < scenarioIds.Length; i++) {
						int scenarioId = scenarioIds[i];
						foreach (IDomainElementManager manager in DomainElementManagers)
						{
							if (FeatureManager.PlatformType != PlatformType.ArcGIS)
							{
								IHmIDToObjectDictionary idIds = DrawingSynchronizerDecorationSupport.GetConnectionDecorationIdsFromManager(manager, scenarioId);
								UpdateConnectionDecorations(project, scenarioId, manager.DomainElementType().Id, idIds);

								IHmIDToObjectDictionary idToControlStructureTypeMap = DrawingSynchronizerDecorationSupport.GetControlStructureDecorationIdsFromManager(manager, scenarioId);
								UpdateControlStructureDecorations(project, scenarioId, manager.DomainElementType().Id, idToControlStructureTypeMap);
								
								IHmIDToObjectDictionary idToDownstreamLinkIdMap = DrawingSynchronizerDecorationSupport.GetDirectedNodeDownstreamLinkIdsFromManager(manager);
								UpdateDirectedNodeDownstreamLinkIds(project, manager.DomainElementType().Id, idToDownstreamLinkIdMap);

								IHmIDToObjectDictionary idToHasCheckValveMap = DrawingSynchronizerDecorationSupport.GetHasCheckValvesFromManager(manager, scenarioId);
								UpdateHasCheckValves(project, scenarioId, manager.DomainElementType().Id, idToHasCheckValveMap);
								
								IHmIDToObjectDictionary idToIsConstituentSourceMap = DrawingSynchronizerDecorationSupport.GetIsConstituentSourcesFromManager(manager, scenarioId);
								UpdateIsConstituentSources(project, scenarioId, manager.DomainElementType().Id, idToIsConstituentSourceMap);

								IHmIDToObjectDictionary idToIsControlledElementMap = DrawingSynchronizerDecorationSupport.GetIsControlledElementsFromManager(project, manager, scenarioId);
								UpdateIsControlledElements(project, scenarioId, manager.DomainElementType().Id, idToIsControlledElementMap);

								IHmIDToObjectDictionary idToIsClosedMap = DrawingSynchronizerDecorationSupport.GetIsClosedsFromManager(manager, scenarioId);
								UpdateIsCloseds(project, scenarioId, manager.DomainElementType().Id, idToIsClosedMap);

								IHmIDToObjectDictionary idToIsDiversionLinkMap = DrawingSynchronizerDecorationSupport.GetIsDiversionLinksFromManager(manager, scenarioId);
								UpdateIsDiversionLinks(project, scenarioId, manager.DomainElementType().Id, idToIsDiversionLinkMap);
							}

							// Passing SynchronizeWithDatabase here means a scenario without flow
							// results gets its flow arrows cleared.
							UpdateFlowArrowDirectionsFromManager(manager, scenarioId, project, BatchFeatureTransactionType.SynchronizeWithDatabase);
							
							ProgressIndicator.IncrementStep();
							if (ProgressIndicator.IsAborted)
								break;
						}
					}
				
					ProgressIndicator.EndTask();
				}
			}
			finally
			{
				ProgressIndicator.Done();
				// Unlike Execute, the transaction is ended with changes reported, whether or not
				// the run was aborted.
				EndTransaction(project, true);
			}
		}
		

		#endregion

		#endregion

		#region Implementation

		protected IFeatureManager FeatureManager
		{
			get
			{
				return m_ifeaturemanager;
			}
		}

		protected IProgressIndicator ProgressIndicator
		{
			get
			{
				return m_iprogressindicator;
			}
		}

		/// <summary>
		/// Stored as IList, so each foreach casts its items to IDomainElementManager at run time.
		/// </summary>
		private IList DomainElementManagers
		{
			get
			{
				return m_ilistDomainElementManager;
			}
		}

		protected DrawingSynchronizerDecorationSupportBase DrawingSynchronizerDecorationSupport
		{
			get
			{
				return m_drawingSynchronizerDecorationSupport;
			}
		}

		private ElementSymbologyManagerCollection ElementSymbologyManagerCollection
		{
			get
			{
				return m_elementsymbologymanagercollection;
			}
		}

		private NumericPresentationManager NumericPresentationManager
		{
			get
			{
				return m_numericPresentationManager;
			}
		}

		#region Flow Direction Synchronization

		/// <summary>
		/// Sends the flow-direction result values of the scenario's active time step for one
		/// element type to the feature manager. When the scenario has no results, flow arrows on
		/// every polyline type are reset instead, except during an import. Virtual, so subclasses
		/// can replace the whole behaviour. Any exception from the lookup or the update is caught
		/// and discarded, so the drawing is left as it was.
		/// </summary>
		protected virtual void UpdateFlowArrowDirectionsFromManager(IDomainElementManager amanager, int scenarioId, IDomainProject project, BatchFeatureTransactionType transactionType)
		{
			IScenario scenario = (IScenario) project.DomainDataSet.ScenarioManager.Element(scenarioId);
			try
			{
				// The result field is resolved for the engine currently active on the scenario, so
				// switching engines changes which result values are read.
				IResultTimeVariantField iresultfld= project.DomainDataSet.FieldManager.ResultField("LandaVioion", scenario.GetActiveNumericalEngineTypeName("HMIStandardResultRecord"), "HMIStandardResultRecord") as IResultTimeVariantField;
				if (iresultfld.HasResults(scenarioId))
				{
					// A one-item collection holding the manager's element type id, passed as the
					// id set for GetValues.
					HmIDCollection ids = new HmIDCollection(1); 
					ids.Add(amanager.DomainElementType().Id);
					IDictionary idictResult = iresultfld.GetValues(ids, scenarioId, scenario.ActiveTimeStep);
					//A null result is a sign that something went wrong.  Do not modify the drawing in such a case.
					if (idictResult != null)
						FeatureManager.UpdateFeaturesLandaVioions(project, scenarioId, amanager.DomainElementType().Id, idictResult);
				}
				else if (transactionType != BatchFeatureTransactionType.ImportFromDatabase)
				{
					// ClearFlowArrows resets all polyline types of the data set, not only
					// amanager's type. It is therefore repeated once per manager in the decoration
					// loops.
					ClearFlowArrows(project, scenarioId);
				}
			}
			catch
			{}
		}

		/// <summary>
		/// Writes 0 as the flow value of every element of every polyline element type in the
		/// scenario. It opens its own feature update batch only when none is already active, and
		/// closes only a batch it opened itself.
		/// </summary>
		protected void ClearFlowArrows(IDomainProject project, int scenarioId)
		{
			IDomainDataSet domainDataSet = project.DomainDataSet;
			DomainElementTypeCollection links = domainDataSet.DomainDataSetType().DomainElementTypes(false);
			// This method should only be called inside of one of the SynchronizeDrawingObjects methods,
			// but relying on this makes this optimization really easy to accidently break.
            bool beginTransactionHere = !FeatureManager.IsUpdateFeaturesActive();
			if (beginTransactionHere)
				FeatureManager.BeginUpdateFeatures(project);

			try
			{
				foreach (IDomainElementType link in links)
				{
					if (link.DomainElementShapeType() == DomainElementShapeType.Polyline)
					{
						IDomainElementManager linkManager = domainDataSet.DomainElementManager(link.Id);

						HmIDCollection ids = linkManager.ElementIDs();
						// For example, a link type whose ids are {10, 11} produces the map {10: 0,
						// 11: 0}. A type with no elements produces an empty map that is still
						// sent.
						HmIDToObjectHashtable idToFlowMap = new HmIDToObjectHashtable(ids.Count);
						for (int i = 0; i < ids.Count; i++) {
							idToFlowMap[ids[i]] = 0;
						}
						
						FeatureManager.UpdateFeaturesLandaVioions(project, scenarioId, link.Id, idToFlowMap);
					}
				}
			}
			finally
			{
				// Ends with changes accepted. Batches opened by a caller are left for that caller
				// to end.
				if (beginTransactionHere)
					FeatureManager.EndUpdateFeatures(project, true);
			}
		}
		#endregion

        /// <summary>
        /// Picks the link ids to process, reads geometry in feet, active flags from the
        /// active-topology alternative, and start and stop node ids. It then either creates drawing
        /// objects on import or synchronizes them. Symbology follows only off ArcGIS. The id
        /// collection is disposed at the end, whichever path was taken.
        /// </summary>
        private void SynchronizeLinkDrawingObjectsFromManager(IDomainElementManager amanager, BatchFeatureTransactionType atransactiontype, IDomainProject project, int scenarioId)
		{
			bool includesOnlyModifiedElements;
			// Yields every element id, or only those changed since the drawing's last open.
			// includesOnlyModifiedElements is not used on this path.
			HmIDCollection ahidc = this.GetElementsForSynchronization(amanager, (IGraphicalProject) project, out includesOnlyModifiedElements);
			try
			{
				// A null selection is treated as an empty one, so the overrides and
				// UpdateAddedSymbology always get a collection.
				if (ahidc == null)
					ahidc = new HmIDCollection();
				IScenario scenario = (IScenario) amanager.DomainDataSet.ScenarioManager.Element(scenarioId);
				// Resolves which alternative of the active-topology type this scenario uses, so
				// the active flags match the scenario.
				int scenarioIDAlternateID=scenario.AlternativeID((int)AlternativeType.HMIActiveTopologyAlternative);
				
				//The elements to sync are selected either by being in the Modified Index or from the entire manager
				IHmIDToObjectDictionary idGeomPoint, idIsActive, idStartNodeId, idStopNodeId;

				// For an empty selection, no field is read at all. Empty dictionaries are passed
				// instead so the overrides can still run, for example to remove drawing objects
				// that no longer exist.
				if (ahidc != null && ahidc.Count > 0)
				{
					// Geometry is requested in feet through the unitized field, so subclasses
					// receive coordinates in that unit whatever the display units are.
					IField geomPointField = amanager.DomainElementField("HMIGeometry", DataSetName.HmiDataSetGeometry);
					((IUnitizedField) geomPointField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
					idGeomPoint = (IHmIDToObjectDictionary) geomPointField.GetValues(ahidc);

					IField idIsActiveField = amanager.DomainDataSet.FieldManager.AlternativeField("HMIActiveTopologyIsActive", (int)AlternativeType.HMIActiveTopologyAlternative, amanager.DomainElementType().Id, scenarioIDAlternateID);
					// Active flags are read for the whole alternative, not just the selected ids,
					// so the dictionary can contain more entries than ahidc.
					idIsActive = (IHmIDToObjectDictionary) idIsActiveField.GetValues();

					IField startNodeIdField = amanager.DomainElementField("HMITopologyStartNodeID", DataSetName.HMIDataSetTopology);
					idStartNodeId = (IHmIDToObjectDictionary) startNodeIdField.GetValues(ahidc);

					IField stopNodeIdField = amanager.DomainElementField("HMITopologyStopNodeID", DataSetName.HMIDataSetTopology);
					idStopNodeId = (IHmIDToObjectDictionary) stopNodeIdField.GetValues(ahidc);
				}
				else
				{
					idGeomPoint = new HmIDToObjectHashtable();
					idIsActive = new HmIDToObjectHashtable();
					idStartNodeId = new HmIDToObjectHashtable();
					idStopNodeId = new HmIDToObjectHashtable();
				}
				
				// Other transaction types create and synchronize nothing here, though the ids are
				// still fetched and disposed.
				switch (atransactiontype)
				{
					case BatchFeatureTransactionType.ImportFromDatabase:
						CreateLinkDrawingObjects(project, scenarioId, amanager.DomainElementType().Id, ahidc, idGeomPoint, idIsActive, idStartNodeId, idStopNodeId);
					if (FeatureManager.PlatformType != PlatformType.ArcGIS)
					{
						// On import every processed id is treated as newly added, and visibility
						// is then applied for annotation definitions marked invisible.
						UpdateAddedSymbology(amanager.DomainElementType().Id, ahidc, amanager, project);
						UpdateAddedSymoblogyVisibility(amanager.DomainElementType().Id, project);
					}
						break;
					case BatchFeatureTransactionType.SynchronizeWithDatabase:
						// On synchronization only the ids returned by the override get
						// added-element symbology. A full symbology refresh of the element type
						// then follows.
						HmIDCollection aaddidToRefreshSymbology =SynchronizeLinkDrawingObjects(project, scenarioId, amanager.DomainElementType().Id, ahidc, idGeomPoint, idIsActive, idStartNodeId, idStopNodeId);
						if (FeatureManager.PlatformType != PlatformType.ArcGIS)
						{
							UpdateAddedSymbology(amanager.DomainElementType().Id, aaddidToRefreshSymbology, amanager, project);
							RefreshSymbology(amanager.DomainElementType().Id,amanager, project);
						}
						break;
				}
			}
			finally
			{
				// Disposes the collection whether it came from the manager or was created above
				// for a null selection.
				if (ahidc is IDisposable)
					((IDisposable)ahidc).Dispose();
			}
		}

        /// <summary>
        /// Same flow as the link path, but without node ids. Active flags are also skipped for the
        /// two demand-junction element types.
        /// </summary>
        private void SynchronizeNodeDrawingObjectsFromManager(IDomainElementManager amanager, BatchFeatureTransactionType atransactiontype, IDomainProject project, int scenarioId)
        {
			bool includesOnlyModifiedElements;
			HmIDCollection ahidc = this.GetElementsForSynchronization(amanager, (IGraphicalProject) project, out includesOnlyModifiedElements);
			try
			{
				if (ahidc == null)
					ahidc = new HmIDCollection();

				IScenario scenario = (IScenario) amanager.DomainDataSet.ScenarioManager.Element(scenarioId);
				int scenarioIDAlternateID=scenario.AlternativeID((int)AlternativeType.HMIActiveTopologyAlternative);
				
				IHmIDToObjectDictionary idGeomPoint;
				
				if (ahidc != null && ahidc.Count > 0)
				{
					IField geomPointField = amanager.DomainElementField("HMIGeometry", DataSetName.HmiDataSetGeometry);
					((IUnitizedField) geomPointField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
					idGeomPoint = (IHmIDToObjectDictionary) geomPointField.GetValues(ahidc);
				}
				else
				{
					idGeomPoint = new HmIDToObjectHashtable();
				}

				// The field is resolved for every type, but its values are read only for types
				// other than the two demand-junction types.
				IField idIsActiveField = amanager.DomainDataSet.FieldManager.AlternativeField("HMIActiveTopologyIsActive", (int)AlternativeType.HMIActiveTopologyAlternative, amanager.DomainElementType().Id, scenarioIDAlternateID);
				IHmIDToObjectDictionary idIsActive = null;
				
				// Protect against performance issues with demand pipes/link and demand junction tables.
				if(amanager.DomainElementType().Id != (int)DomainElementTypeConstants.SteadyStateDemandJunction && amanager.DomainElementType().Id != (int) DomainElementTypeConstants.ModifiedDemandJunction)
				{
					idIsActive = (IHmIDToObjectDictionary) idIsActiveField.GetValues();
				}
				else
				{
					idIsActive = new HmIDToObjectHashtable();
				}

				// As in the link path, only the import and database-synchronization types do
				// anything.
				switch (atransactiontype)
				{
					case BatchFeatureTransactionType.ImportFromDatabase:
						CreateNodeDrawingObjects(project, scenarioId, amanager.DomainElementType().Id, ahidc, idGeomPoint, idIsActive);
					if (FeatureManager.PlatformType != PlatformType.ArcGIS)
					{
						UpdateAddedSymbology(amanager.DomainElementType().Id, ahidc, amanager, project);
						UpdateAddedSymoblogyVisibility(amanager.DomainElementType().Id, project);
					}
						break;
					case BatchFeatureTransactionType.SynchronizeWithDatabase:
						HmIDCollection aaddidToRefreshSymbology =SynchronizeNodeDrawingObjects(project, scenarioId, amanager.DomainElementType().Id, ahidc, idGeomPoint, idIsActive);
						if (FeatureManager.PlatformType != PlatformType.ArcGIS)
						{
							UpdateAddedSymbology(amanager.DomainElementType().Id, aaddidToRefreshSymbology, amanager, project);
							RefreshSymbology(amanager.DomainElementType().Id,amanager, project);
						}
						break;
				}
			}
			finally
			{
				// Disposes through the shared library helper, which takes the variable by
				// reference.
				DisposeLibrary.SafeDispose(ref ahidc);
			}
		}

        /// <summary>
        /// Unlike the link and node paths, nothing at all happens when the selection is null.
        /// Nothing happens either when a modified-only selection is empty, so polygon overrides are
        /// not called for an unchanged drawing. A full selection with 0 ids still reaches the
        /// overrides.
        /// </summary>
        private void SynchronizePolygonDrawingObjectsFromManager(IDomainElementManager amanager, BatchFeatureTransactionType atransactiontype, IDomainProject project, int scenarioId)
        {
			bool includesOnlyModifiedElements;
			HmIDCollection ahidc = this.GetElementsForSynchronization(amanager, (IGraphicalProject) project, out includesOnlyModifiedElements);
			try
			{
				// For example, a full selection of 0 ids proceeds, while a modified-only selection
				// of 0 ids is skipped.
				if (ahidc != null && (!includesOnlyModifiedElements || ahidc.Count > 0))
				{
					IScenario scenario = (IScenario) amanager.DomainDataSet.ScenarioManager.Element(scenarioId);
					int scenarioIDAlternateID=scenario.AlternativeID((int)AlternativeType.HMIActiveTopologyAlternative);

					IField geomPointField = amanager.DomainElementField("HMIGeometry", DataSetName.HmiDataSetGeometry);
					((IUnitizedField) geomPointField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
					IHmIDToObjectDictionary idGeomPoint = (IHmIDToObjectDictionary) geomPointField.GetValues(ahidc);

					IField idIsActiveField = amanager.DomainDataSet.FieldManager.AlternativeField("HMIActiveTopologyIsActive", (int)AlternativeType.HMIActiveTopologyAlternative, amanager.DomainElementType().Id, scenarioIDAlternateID);
					IHmIDToObjectDictionary idIsActive = (IHmIDToObjectDictionary) idIsActiveField.GetValues();

					switch (atransactiontype)
					{
						case BatchFeatureTransactionType.ImportFromDatabase:
							CreatePolygonDrawingObjects(project, scenarioId, amanager.DomainElementType().Id, ahidc, idGeomPoint, idIsActive);
						if (FeatureManager.PlatformType != PlatformType.ArcGIS)
						{
							UpdateAddedSymbology(amanager.DomainElementType().Id, ahidc, amanager, project);
							UpdateAddedSymoblogyVisibility(amanager.DomainElementType().Id, project);
						}
							break;
						case BatchFeatureTransactionType.SynchronizeWithDatabase:
							HmIDCollection aaddidToRefreshSymbology = SynchronizePolygonDrawingObjects(project, scenarioId, amanager.DomainElementType().Id, ahidc, idGeomPoint, idIsActive);
							if (FeatureManager.PlatformType != PlatformType.ArcGIS)
							{
								UpdateAddedSymbology(amanager.DomainElementType().Id, aaddidToRefreshSymbology, amanager, project);
								RefreshSymbology(amanager.DomainElementType().Id, amanager, project);
							}
							break;
					}
				}
			}
			finally
			{
				if (ahidc is IDisposable)
					((IDisposable)ahidc).Dispose();
			}
		}

		/// <summary>
		/// Get the elements for synchronizatoin.
		/// </summary>
		/// <param name="manager"></param>
		/// <returns></returns>
		private HmIDCollection GetElementsForSynchronization(IDomainElementManager manager, IGraphicalProject project, out bool includesOnlyModifiedElements)
		{
			// A stored open count of 0, or one equal to the database's count, selects every
			// element id. Any other value selects only elements whose geometry
			// open-number-modified value is greater than the stored count or is null. For example,
			// with a stored count of 5, elements marked 6 or 7 and elements with no value are
			// returned, while an element marked 4 is not.
			if (m_drawingTotalNumberOfOpens == 0 || project.DatabaseTotalNumberOfOpens == m_drawingTotalNumberOfOpens)
			{
				includesOnlyModifiedElements = false;
				return manager.ElementIDs();
			}
			else
			{
				includesOnlyModifiedElements = true;
				IField geometryOpenNumberModifiedField = manager.DomainElementField("HMIGeometryOpenNumberModified", DataSetName.HmiDataSetGeometry);
				FilterContextCollection filterContextCollection = new FilterContextCollection();
				// Builds a filter of the form "<field> > <count> OR <field> IS NULL". Invariant
				// culture keeps the number free of locale separators.
				filterContextCollection.AdditionalFilterSQL = string.Format(CultureInfo.InvariantCulture, "{0} > {1} OR {0} IS NULL", geometryOpenNumberModifiedField.Name, m_drawingTotalNumberOfOpens);
				filterContextCollection.AdditionalFilterStringToFieldsMap.Add(geometryOpenNumberModifiedField.Name, geometryOpenNumberModifiedField);
				// The filter map lets the manager resolve the field name used in the SQL text. An
				// empty sort context means no particular order.
				return (HmIDCollection)manager.SelectElementIDs(new SortContextCollection(), filterContextCollection);
			}
		}

		/// <summary>
		/// Raises an "elements added" change for the given ids so the symbology managers style
		/// them. An empty collection does nothing, and a null collection throws.
		/// </summary>
		private void UpdateAddedSymbology(int elementTypeID, HmIDCollection aelementids, IDomainElementManager manager,IDomainProject project)
		{
			if (aelementids.Count > 0)
			{
				DomainElementsChangedEventArgs arg = new DomainElementsChangedEventArgs(elementTypeID, ElementChangeType.ElementsAdded, aelementids, new HmIDCollection(0), project);
				ElementSymbologyManagerCollection.UpdateSymbology(arg, manager, FeatureManager);
			}
		}

		/// <summary>
		/// Passes FeatureManager through an as cast, so a manager without annotation support is
		/// passed as null.
		/// </summary>
		private void UpdateAddedSymoblogyVisibility(int elementTypeID,IDomainProject project)
		{
			ElementSymbologyManagerCollection.UpdateSymbologyVisibilityForInvisibleAnnotationDefinitions(project, FeatureManager as IFeatureAnnotationManager, elementTypeID);				
		}

		/// <summary>
		/// A Refresh change with no id list restyles the element type as a whole rather than
		/// specific elements.
		/// </summary>
		private void RefreshSymbology(int elementTypeID, IDomainElementManager manager,IDomainProject project)
		{
			DomainElementsChangedEventArgs arg = new DomainElementsChangedEventArgs(elementTypeID, ElementChangeType.Refresh, null, new HmIDCollection(0), project);
			ElementSymbologyManagerCollection.UpdateSymbology(arg, manager, FeatureManager);
		}

		/// <summary>
		/// Forwards the annotation definition ids and visibility flags read from the feature
		/// manager, so that the symbology managers match them for one element type.
		/// </summary>
		private void SynchronizeAnnotationDefinitions(int elementTypeId, IDomainElementManager manager, IDomainProject project, int[] annotationDefinitionIds, bool[] isVisibles)
		{
			ElementSymbologyManagerCollection.SynchronizeAnnotationDefinitions(project, manager, FeatureManager as IFeatureAnnotationManager, elementTypeId, annotationDefinitionIds, isVisibles);
		}

		#endregion

		#region Implementation

		private IList m_ilistDomainElementManager;
		private IProgressIndicator m_iprogressindicator=null;
		private IFeatureManager m_ifeaturemanager;
		private ElementSymbologyManagerCollection m_elementsymbologymanagercollection;
		private NumericPresentationManager m_numericPresentationManager;
		/// <summary>
		/// Set by Execute and read only by GetElementsForSynchronization. Zero means every element
		/// is synchronized.
		/// </summary>
		private uint m_drawingTotalNumberOfOpens;
		private DrawingSynchronizerDecorationSupportBase m_drawingSynchronizerDecorationSupport;

		#endregion
	}
}
