/*
 * Turns per-element drawing data, held in dictionaries keyed by element ID, into flat parallel
 * arrays and hands them to an IBatchFeatureManager in one call per element type. Each Create and
 * Synchronize override reads the full ID list of the element type from the project, lets a
 * PrepareBatchData overload build the arrays, then calls the matching batch method. The
 * Synchronize overrides also return the IDs that the manager reports as missing. Decoration
 * updates skip a null or empty map and otherwise flatten the map in enumeration order.
 * BeginTransaction and EndTransaction bracket the work: the batch transaction opens before the
 * feature update, and the two close in reverse order.
 */
using System;
using System.Diagnostics;
using System.Collections;
using System.Collections.Generic;

using Syrofen.Support.Support;
using Syrofen.Mapping;
using Syrofen.Mapping.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Support.User;
using Syrofen.Support.Library;
using Syrofen.Domain;

namespace Syrofen.Drawing.Domain
{
	public class BatchDrawingSynchronizer : DrawingSynchronizerBase
	{
		/// <summary>
		/// Receives every batch create, synchronize and update call. It is set once in the
		/// constructor and exposed through BatchFeatureManager.
		/// </summary>
		IBatchFeatureManager m_ibatchfeaturemanager;

		public BatchDrawingSynchronizer(IProgressIndicator aprogressindicator, IFeatureManager afeaturemanager, IBatchFeatureManager abatchfeaturemanager, ElementSymbologyManagerCollection acollection, NumericPresentationManager anumericPresentationManager, IList ailistDomainElementManager, DrawingSynchronizerDecorationSupportBase drawingSynchronizerDecorationSupport) 
		: base (aprogressindicator, afeaturemanager, acollection, anumericPresentationManager, ailistDomainElementManager, drawingSynchronizerDecorationSupport)
		{
			m_ibatchfeaturemanager = abatchfeaturemanager;
			// The base constructor has already run, so the base ProgressIndicator is available
			// here. The batch manager then reports progress through the same indicator as this
			// synchronizer.
			m_ibatchfeaturemanager.ProgressIndicator = this.ProgressIndicator;
		}

		/// <summary>
		/// Opens the batch transaction first and the feature update second. EndTransaction closes
		/// them in the opposite order, so the two pairs nest.
		/// </summary>
		protected override void BeginTransaction(IDomainProject project, BatchFeatureTransactionType atransactiontype)
		{
			this.BatchFeatureManager.BeginTransaction(atransactiontype);
			this.FeatureManager.BeginUpdateFeatures(project);
		}

		protected override void CreateLinkDrawingObjects(IDomainProject project, int scenarioId, int aiElementTypeId, HmIDCollection ahidc, IHmIDToObjectDictionary aidGeometryPoint, IHmIDToObjectDictionary aidIsActive, IHmIDToObjectDictionary aidStartNodeId, IHmIDToObjectDictionary aidStopNodeId)
		{
			// This is the full ID list of the element type, not just ahidc. PrepareBatchData sizes
			// the active flags by this list, while lengths, points and node IDs follow ahidc.
			HmIDCollection hmidcAll = project.DomainDataSet.DomainElementManager(aiElementTypeId).ElementIDs();

			int[] arrayOfLengths;
			GeometryPoint[] arrayOfGeometryPoints;
			bool[] arrayOfIsActive;
			int[] arrayOfIdStarts, arrayOfIdStops;

			// Produces one length, one start ID and one stop ID per ID in ahidc, plus a single
			// concatenated point array. The lengths tell the manager how to split the points back
			// per link.
			PrepareBatchData(ahidc, hmidcAll, aidGeometryPoint, aidIsActive, aidStartNodeId, aidStopNodeId, 
				out arrayOfLengths, out arrayOfGeometryPoints, out arrayOfIsActive, out arrayOfIdStarts, out arrayOfIdStops);
			// Element IDs are passed in ahidc order, which is the order the per-link arrays were
			// built in.
			BatchFeatureManager.CreateLinkFeatures(project, scenarioId, aiElementTypeId, ahidc.Count, ArrayLibrary.ToIntArray(ahidc), arrayOfLengths, arrayOfGeometryPoints, arrayOfIsActive,
				arrayOfIdStarts, arrayOfIdStops);
		}

		/// <summary>
		/// Nodes hold one point each, so no lengths array is needed. The point array lines up one
		/// to one with ahidc.
		/// </summary>
		protected override void CreateNodeDrawingObjects(IDomainProject project, int scenarioId, int aiElementTypeId, HmIDCollection ahidc, IHmIDToObjectDictionary aidGeometryPoint, IHmIDToObjectDictionary aidIsActive)
		{
			HmIDCollection hmidcAll = project.DomainDataSet.DomainElementManager(aiElementTypeId).ElementIDs();

			GeometryPoint[] arrayOfGeometryPoints;
			bool[] arrayOfIsActive;

			PrepareBatchData(ahidc, hmidcAll, aidGeometryPoint, aidIsActive, 
				out arrayOfGeometryPoints, out arrayOfIsActive);
			BatchFeatureManager.CreateNodeFeatures(project, scenarioId, aiElementTypeId, ahidc.Count, ArrayLibrary.ToIntArray(ahidc),
				arrayOfGeometryPoints, arrayOfIsActive);
		}

		/// <summary>
		/// Polygons carry rings rather than points. The lengths give the ring count per element, so
		/// the flat ring array can be split back.
		/// </summary>
		protected override void CreatePolygonDrawingObjects(IDomainProject project, int scenarioId, int aiElementTypeId, HmIDCollection ahidc, IHmIDToObjectDictionary aidGeometryPoints, IHmIDToObjectDictionary aidIsActive)
		{
			HmIDCollection hmidcAll = project.DomainDataSet.DomainElementManager(aiElementTypeId).ElementIDs();

			int[] arrayOfLengths;
			GeometryPoint[][] arrayOfRings;
			bool[] arrayOfIsActive;

			PrepareBatchData(ahidc, hmidcAll, aidGeometryPoints, aidIsActive, 
				out arrayOfLengths, out arrayOfRings, out arrayOfIsActive);
			BatchFeatureManager.CreatePolygonFeatures(project, scenarioId, aiElementTypeId, ahidc.Count, ArrayLibrary.ToIntArray(ahidc),
				arrayOfLengths, arrayOfRings, arrayOfIsActive);
		}

		/// <summary>
		/// Ends the feature update before the batch transaction, mirroring BeginTransaction.
		/// aboolChanges goes only to the feature manager.
		/// </summary>
		protected override void EndTransaction(IDomainProject project, bool aboolChanges)
		{
			this.FeatureManager.EndUpdateFeatures(project, aboolChanges);
			this.BatchFeatureManager.EndTransaction(project);
		}

		/// <summary>
		/// Unlike the Create path, both the full ID list and the ahidc subset go to the manager.
		/// The active flags, which are built over the full list, therefore sit beside the IDs they
		/// belong to.
		/// </summary>
		protected override HmIDCollection SynchronizeLinkDrawingObjects(IDomainProject project, int scenarioId, int aiElementTypeId, HmIDCollection ahidc, IHmIDToObjectDictionary aidGeometryPoint, IHmIDToObjectDictionary aidIsActive, IHmIDToObjectDictionary aidStartNodeId, IHmIDToObjectDictionary aidStopNodeId)
		{
			HmIDCollection hmidcAll = project.DomainDataSet.DomainElementManager(aiElementTypeId).ElementIDs();

			int[] arrayOfLengths;
			GeometryPoint[] arrayOfGeometryPoints;
			bool[] arrayOfIsActive;
			int[] arrayOfIdStarts, arrayOfIdStops;

			PrepareBatchData(ahidc, hmidcAll, aidGeometryPoint, aidIsActive, aidStartNodeId, aidStopNodeId, 
				out arrayOfLengths, out arrayOfGeometryPoints, out arrayOfIsActive, out arrayOfIdStarts, out arrayOfIdStops);
			int[] arrayOfMissing;
			BatchFeatureManager.SynchronizeLinkFeatures(project, scenarioId, aiElementTypeId, ArrayLibrary.ToIntArray(hmidcAll), ArrayLibrary.ToIntArray(ahidc), arrayOfLengths, 
				arrayOfGeometryPoints, arrayOfIsActive, arrayOfIdStarts, arrayOfIdStops, 
				out arrayOfMissing);

			// The manager may leave arrayOfMissing null. Each Synchronize override maps that to an
			// empty collection, so its callers never get null back.
			if (arrayOfMissing != null)
			{
				return new HmIDCollection(arrayOfMissing);
			}
			else
			{
				return new HmIDCollection();
			}
		}

		/// <summary>
		/// Same flow as link synchronization, without lengths or node IDs, because each node holds
		/// exactly one point.
		/// </summary>
		protected override HmIDCollection SynchronizeNodeDrawingObjects(IDomainProject project, int scenarioId, int aiElementTypeId, HmIDCollection ahidc, IHmIDToObjectDictionary aidGeometryPoint, IHmIDToObjectDictionary aidIsActive)
		{
			HmIDCollection hmidcAll = project.DomainDataSet.DomainElementManager(aiElementTypeId).ElementIDs();

			GeometryPoint[] arrayOfGeometryPoints;
			bool[] arrayOfIsActive;

			PrepareBatchData(ahidc, hmidcAll, aidGeometryPoint, aidIsActive, 
				out arrayOfGeometryPoints, out arrayOfIsActive);
			int[] arrayOfMissing;
			BatchFeatureManager.SynchronizeNodeFeatures(project, scenarioId, aiElementTypeId, ArrayLibrary.ToIntArray(hmidcAll), ArrayLibrary.ToIntArray(ahidc),
				arrayOfGeometryPoints, arrayOfIsActive, 
				out arrayOfMissing);

			if (arrayOfMissing != null)
			{
				return new HmIDCollection(arrayOfMissing);
			}
			else
			{
				return new HmIDCollection();
			}
		}


		/// <summary>
		/// Same flow as link synchronization, with rings per polygon in place of points per link.
		/// </summary>
		protected override HmIDCollection SynchronizePolygonDrawingObjects(IDomainProject project, int scenarioId, int aiElementTypeId, HmIDCollection ahidc, IHmIDToObjectDictionary aidGeometryPoints, IHmIDToObjectDictionary aidIsActive)
		{
			HmIDCollection hmidcAll = project.DomainDataSet.DomainElementManager(aiElementTypeId).ElementIDs();

			int[] arrayOfLengths;
			GeometryPoint[][] arrayOfRings;
			bool[] arrayOfIsActive;

			PrepareBatchData(ahidc, hmidcAll, aidGeometryPoints, aidIsActive, 
				out arrayOfLengths, out arrayOfRings, out arrayOfIsActive);
			int[] arrayOfMissing;
			BatchFeatureManager.SynchronizePolygonFeatures(project, scenarioId, aiElementTypeId, ArrayLibrary.ToIntArray(hmidcAll), ArrayLibrary.ToIntArray(ahidc), arrayOfLengths, 
				arrayOfRings, arrayOfIsActive, 
				out arrayOfMissing);

			if (arrayOfMissing != null)
			{
				return new HmIDCollection(arrayOfMissing);
			}
			else
			{
				return new HmIDCollection();
			}
		}

		/// <summary>
		/// Each key is the start element's ID, and each value is an ElementIdentifier of the
		/// element it connects to. A null or empty map sends nothing to the manager.
		/// </summary>
		protected override void UpdateConnectionDecorations(IDomainProject project, int scenarioId, int aiElementTypeId, IHmIDToObjectDictionary aidIds)
		{
			if (aidIds == null || aidIds.Count == 0)
			{
				return;
			}
			int[] arrayOfStarts, arrayOfStopElementTypeIds, arrayOfStops;
			PrepareBatchData(aidIds, out arrayOfStarts, out arrayOfStopElementTypeIds, out arrayOfStops);

			BatchFeatureManager.UpdateFeatureConnections(project, scenarioId, aiElementTypeId, arrayOfStarts, arrayOfStopElementTypeIds, arrayOfStops);
		}

		/// <summary>
		/// Values must be boxed LinkControlStructureType values, because PrepareBatchData unboxes
		/// them directly.
		/// </summary>
		protected override void UpdateControlStructureDecorations(IDomainProject project, int scenarioId, int aiElementTypeId, IHmIDToObjectDictionary aidToControlStructureTypeMap) {
			if (aidToControlStructureTypeMap == null || aidToControlStructureTypeMap.Count == 0) {
				return;
			}

			int[] arrayOfIds;
			LinkControlStructureType[] arrayOfControlStructureTypes;
			PrepareBatchData(aidToControlStructureTypeMap, out arrayOfIds, out arrayOfControlStructureTypes);

			BatchFeatureManager.UpdateLinkFeatureControlStructures(project, scenarioId, aiElementTypeId, arrayOfIds, arrayOfControlStructureTypes);
		}

		/// <summary>
		/// Takes no scenario ID, unlike the other Update methods. A null value in the map is sent
		/// as link ID 0.
		/// </summary>
		protected override void UpdateDirectedNodeDownstreamLinkIds(IDomainProject project, int aiElementTypeId, IHmIDToObjectDictionary aidToDownstreamLinkIdMap)
		{
			if(aidToDownstreamLinkIdMap == null || aidToDownstreamLinkIdMap.Count == 0)
			{
				return;
			}
			int[] arrayOfIds, arrayOfDownstreamLinkIds;
			PrepareBatchData(aidToDownstreamLinkIdMap, out arrayOfIds, out arrayOfDownstreamLinkIds);

			BatchFeatureManager.SetDirectedNodeDownstreamLinkIds(project, aiElementTypeId, arrayOfIds, arrayOfDownstreamLinkIds);
		}


		/// <summary>
		/// The int/bool PrepareBatchData overload serves this method and the four boolean Update
		/// methods after it. Every value must be a boxed bool, because a null value cannot be
		/// unboxed.
		/// </summary>
		protected override void UpdateHasCheckValves(IDomainProject project, int scenarioId, int aiElementTypeId, IHmIDToObjectDictionary aidToHasCheckValveMap)
		{
			if(aidToHasCheckValveMap == null || aidToHasCheckValveMap.Count == 0)
			{
				return;
			}
			int[] arrayOfIds;
			bool[] arrayOfHasCheckValves;
			PrepareBatchData(aidToHasCheckValveMap, out arrayOfIds, out arrayOfHasCheckValves);

			BatchFeatureManager.UpdateLinkFeatureHasCheckValves(project, scenarioId, aiElementTypeId, arrayOfIds, arrayOfHasCheckValves);
		}

		protected override void UpdateIsConstituentSources(IDomainProject project, int scenarioId, int aiElementTypeId, IHmIDToObjectDictionary aidToIsConstituentSourceMap)
		{
			if (aidToIsConstituentSourceMap == null || aidToIsConstituentSourceMap.Count == 0)
			{
				return;
			}
			int[] arrayOfIds;
			bool[] arrayOfIsConstituentSources;
			PrepareBatchData(aidToIsConstituentSourceMap, out arrayOfIds, out arrayOfIsConstituentSources);

			BatchFeatureManager.UpdateNodeFeatureIsConstituentSources(project, scenarioId, aiElementTypeId, arrayOfIds, arrayOfIsConstituentSources);
		}

		protected override void UpdateIsControlledElements(IDomainProject project, int scenarioId, int aiElementTypeId, IHmIDToObjectDictionary aidToIsControlledElementMap)
		{
			if (aidToIsControlledElementMap == null || aidToIsControlledElementMap.Count == 0)
			{
				return;
			}
			int[] arrayOfIds;
			bool[] arrayOfIsControlledElements;
			PrepareBatchData(aidToIsControlledElementMap, out arrayOfIds, out arrayOfIsControlledElements);
			BatchFeatureManager.UpdateFeatureIsControlledElements(project, scenarioId, aiElementTypeId, arrayOfIds, 
				arrayOfIsControlledElements );
		}

		protected override void UpdateIsCloseds(IDomainProject project, int scenarioId, int aiElementTypeId, IHmIDToObjectDictionary aidToIsClosedMap)
		{
			if(aidToIsClosedMap == null || aidToIsClosedMap.Count == 0)
			{
				return;
			}
			int[] arrayOfIds;
			bool[] arrayOfIsCloseds;
			PrepareBatchData(aidToIsClosedMap, out arrayOfIds, out arrayOfIsCloseds);
			BatchFeatureManager.UpdateLinkFeatureIsCloseds(project, scenarioId, aiElementTypeId, arrayOfIds, arrayOfIsCloseds);
		}


		protected override void UpdateIsDiversionLinks(IDomainProject project, int scenarioId, int aiElementTypeId, IHmIDToObjectDictionary aidToIsDiversionLinkMap)
		{
			if(aidToIsDiversionLinkMap == null || aidToIsDiversionLinkMap.Count == 0)
			{
				return;
			}
			int[] arrayOfIds;
			bool[] arrayOfIsDiversionLinks;
			PrepareBatchData(aidToIsDiversionLinkMap, out arrayOfIds, out arrayOfIsDiversionLinks);
			BatchFeatureManager.UpdateLinkFeatureIsDiversionLinks(project, scenarioId, aiElementTypeId, arrayOfIds, arrayOfIsDiversionLinks);
		}


		/// <summary>
		/// Protected so that derived synchronizers can make further batch calls on the same manager
		/// that the constructor configured.
		/// </summary>
		protected IBatchFeatureManager BatchFeatureManager
		{
			get
			{
				return m_ibatchfeaturemanager;
			}
		}

		#region Parameter preparation

		/// <summary>
		/// Flattens link data. Example: ahidc {10, 11}, where 10 has 3 points and 11 has 2, gives
		/// aarrayLength [3, 2] and five points, the first three belonging to 10. Start and stop IDs
		/// land at the same index as their link in ahidc.
		/// </summary>
		private void PrepareBatchData(HmIDCollection ahidc, HmIDCollection nonFilteredIDs, IHmIDToObjectDictionary aidGeometryPoint,
			IHmIDToObjectDictionary aidIsActive, IHmIDToObjectDictionary aidStartNodeId, IHmIDToObjectDictionary aidStopNodeId, 
			out int[] aarrayLength, out GeometryPoint[] aarrayGeometryPoint, out bool[] aarrayIsActive, out int[] aarrayIdStart, out int[] aarrayIdStop)
		{
			ArrayList arrayListOfTotalGeometryPoints = new ArrayList();
			aarrayLength = new int[ahidc.Count];
			aarrayIdStart = new int[ahidc.Count];
			aarrayIdStop = new int[ahidc.Count];

			// Active flags are indexed by nonFilteredIDs, not by ahidc, so their count and order
			// follow the full ID list of the element type.
			aarrayIsActive = new bool[nonFilteredIDs.Count];
			for(int i = 0; i < nonFilteredIDs.Count; i++)
			{
				object objectActive = aidIsActive[nonFilteredIDs[i]];
				// Any value that is not a bool, including null, counts as active.
				if (objectActive is bool)
				{
					aarrayIsActive[i] = (bool)objectActive;
				}
				else
				{
					aarrayIsActive[i] = true;
				}
			}

			for (int i = 0; i < ahidc.Count; i++)
			{
				int hmid = ahidc[i];
				// Each ID in ahidc must map to a GeometryPoint[]. Any other value fails the cast,
				// and a null entry fails at Length.
				GeometryPoint[] geometryPoints = (GeometryPoint[])aidGeometryPoint[hmid];

				// using array list since each hmid can have multiple geometry points - need to keep them in the right order
				for (int j = 0; j < geometryPoints.Length; j++)
				{
					arrayListOfTotalGeometryPoints.Add(geometryPoints[j]);
				}

				aarrayLength[i] = geometryPoints.Length;

				object objectIdStart = aidStartNodeId[hmid];
				// A start or stop ID that is not an int is only traced with its index. The slot
				// keeps the default 0, and the batch still goes ahead.
				if (objectIdStart is int)
				{
					aarrayIdStart[i] = (int)objectIdStart;
				}
				else
				{
					Trace.WriteLine("non-int start " + i.ToString());
				}

				object objectIdEnd = aidStopNodeId[hmid];
				if (objectIdEnd is int)
				{
					aarrayIdStop[i] = (int)objectIdEnd;
				}
				else
				{
					Trace.WriteLine("non-int stop " + i.ToString());
				}
				
			}
			// ToArray with the element type yields a typed GeometryPoint[] instead of object[], so
			// the cast succeeds.
			aarrayGeometryPoint = (GeometryPoint[])arrayListOfTotalGeometryPoints.ToArray(typeof(GeometryPoint));
		}

		/// <summary>
		/// Node version: one point per ID, so aarrayGeometryPoint[i] belongs to ahidc[i]. Active
		/// flags again follow nonFilteredIDs.
		/// </summary>
		private void PrepareBatchData(HmIDCollection ahidc, HmIDCollection nonFilteredIDs, IHmIDToObjectDictionary aidGeometryPoint, IHmIDToObjectDictionary aidIsActive, 
			out GeometryPoint[] aarrayGeometryPoint, out bool[] aarrayIsActive)
		{
			ArrayList arrayListOfTotalGeometryPoints = new ArrayList();

			aarrayIsActive = new bool[nonFilteredIDs.Count];
			for(int i = 0; i < nonFilteredIDs.Count; i++)
			{
				object objectActive = aidIsActive[nonFilteredIDs[i]];
				if (objectActive is bool)
				{
					aarrayIsActive[i] = (bool)objectActive;
				}
				else
				{
					aarrayIsActive[i] = true;
				}
			}

			for (int i = 0; i < ahidc.Count; i++)
			{
				// Each value must be a single GeometryPoint, not an array as in the link and
				// polygon overloads.
				arrayListOfTotalGeometryPoints.Add((GeometryPoint)aidGeometryPoint[ahidc[i]]);
			}
			aarrayGeometryPoint = (GeometryPoint[])arrayListOfTotalGeometryPoints.ToArray(typeof(GeometryPoint));
		}

		/// <summary>
		/// Polygon version. Example: ahidc {5, 6}, where 5 has 2 rings and 6 has 1, gives
		/// aarrayLength [2, 1] and three rings in aarrayRing, the first two belonging to 5.
		/// </summary>
		private void PrepareBatchData(HmIDCollection ahidc, HmIDCollection nonFilteredIDs, IHmIDToObjectDictionary aidGeometryPoints, IHmIDToObjectDictionary aidIsActive,
			out int[] aarrayLength, out GeometryPoint[][] aarrayRing, out bool[] aarrayIsActive)
		{
			ArrayList arrayListOfTotalRings = new ArrayList();
			aarrayLength = new int[ahidc.Count];

			aarrayIsActive = new bool[nonFilteredIDs.Count];
			for(int i = 0; i < nonFilteredIDs.Count; i++)
			{
				object objectActive = aidIsActive[nonFilteredIDs[i]];
				if (objectActive is bool)
				{
					aarrayIsActive[i] = (bool)objectActive;
				}
				else
				{
					aarrayIsActive[i] = true;
				}
			}

			for (int i = 0; i < ahidc.Count; i++)
			{
				// using array list since each hmid can have multiple GeometryPoint[] rings - need to keep them in the right order
				GeometryPoint[][] rings = (GeometryPoint[][])aidGeometryPoints[ahidc[i]];
				for(int j = 0; j < rings.Length; j++)
				{
					arrayListOfTotalRings.Add(rings[j]);
				}

				aarrayLength[i] = rings.Length;
			}
			// typeof(GeometryPoint[]) makes the result a GeometryPoint[][], so the cast holds.
			aarrayRing = (GeometryPoint[][])arrayListOfTotalRings.ToArray(typeof(GeometryPoint[]));
		}

		/// <summary>
		/// Builds three parallel arrays in dictionary enumeration order. The key becomes the start
		/// ID, and the ElementIdentifier value supplies the stop element's type ID and ID.
		/// </summary>
		private void PrepareBatchData(IHmIDToObjectDictionary aidIds, out int[] astartIds, out int[] astopElementTypeIds, out int[] astopIds)
		{
			Int32Collection arrayIntStartIds = new Int32Collection(aidIds.Count);
			Int32Collection arrayIntStopElementTypeIds = new Int32Collection(aidIds.Count);
			Int32Collection arrayIntStopIds = new Int32Collection(aidIds.Count);

			IHmIDToObjectDictionaryEnumerator enumeratorIhmidtoobjectdictionary = aidIds.GetEnumerator();
			while(enumeratorIhmidtoobjectdictionary.MoveNext())
			{
				arrayIntStartIds.Add(enumeratorIhmidtoobjectdictionary.Int32Key);
				// A value that is not an ElementIdentifier makes this cast throw before any data
				// reaches the manager.
				ElementIdentifier elementId = (ElementIdentifier)enumeratorIhmidtoobjectdictionary.Value;
				arrayIntStopElementTypeIds.Add(elementId.ElementTypeID);
				arrayIntStopIds.Add(elementId.ID);
			}
			astartIds = arrayIntStartIds.ToArray();
			astopElementTypeIds = arrayIntStopElementTypeIds.ToArray();
			astopIds = arrayIntStopIds.ToArray();
		}
		/// <summary>
		/// Fills IDs and types side by side with a shared index i, so position i in both arrays
		/// comes from the same map entry.
		/// </summary>
		private void PrepareBatchData(IHmIDToObjectDictionary aidToControlStructureTypeMap, out int[] aids, out LinkControlStructureType[] acontrolStructureTypes) {
			aids = new int[aidToControlStructureTypeMap.Count];
			acontrolStructureTypes = new LinkControlStructureType[aidToControlStructureTypeMap.Count];

			IHmIDToObjectDictionaryEnumerator enumerator = aidToControlStructureTypeMap.GetEnumerator();
			int i = 0;
			while(enumerator.MoveNext()) {
				aids[i] = enumerator.Int32Key;
				acontrolStructureTypes[i] = (LinkControlStructureType)enumerator.Value;
				i++;
			}
		}

		private void PrepareBatchData(IHmIDToObjectDictionary aidToDownstreamLinkIdMap, out int[] aids, out int[] adownstreamLinkIds)
		{
			aids = new int[aidToDownstreamLinkIdMap.Count];
			adownstreamLinkIds = new int[aidToDownstreamLinkIdMap.Count];

			IHmIDToObjectDictionaryEnumerator enumerator = aidToDownstreamLinkIdMap.GetEnumerator();
			int i = 0;
			while(enumerator.MoveNext())
			{
				aids[i] = enumerator.Int32Key;
				// A null value becomes 0 instead of failing the unboxing.
				adownstreamLinkIds[i] = enumerator.Value != null ? (int)enumerator.Value : 0;
				i++;
			}
		}

		/// <summary>
		/// Shared by every boolean map. Like the other map overloads, it writes entries in
		/// enumeration order, which keeps each ID and its flag at the same index.
		/// </summary>
		private void PrepareBatchData(IHmIDToObjectDictionary aidToHasCheckValveMap, out int[] aids, out bool[] ahasCheckValves)
		{
			aids = new int[aidToHasCheckValveMap.Count];
			ahasCheckValves = new bool[aidToHasCheckValveMap.Count];

			IHmIDToObjectDictionaryEnumerator enumerator = aidToHasCheckValveMap.GetEnumerator();
			int i = 0;
			while(enumerator.MoveNext())
			{
				aids[i] = enumerator.Int32Key;
				ahasCheckValves[i] = (bool) enumerator.Value;
				i++;
			}
		}
		#endregion Parameter preparation
	}
}
