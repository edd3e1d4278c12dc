/*
 * Keeps the drawing's features in step with the domain's elements by pushing each change through
 * the shared FeatureManager and ticking the ProgressIndicator as it goes. The base class drives
 * the order: BeginTransaction opens a batch of feature updates, the Create or Synchronize methods
 * for links, nodes and polygons add, update or remove features, the Update decoration methods set
 * per-element flags and references, and EndTransaction closes the batch. Each Synchronize method
 * compares the feature IDs already in the drawing with the element manager's IDs, refreshes
 * existing features, creates missing ones and deletes features whose element is gone.
 */
using Syrofen.Mapping;
using Syrofen.Mapping.Support;

namespace Syrofen.Drawing.Domain
{
	/// <summary>
	/// Element data arrives as parallel dictionaries keyed by element ID. Each value is cast to the
	/// type its feature call expects, so a missing key or a value of the wrong type fails at the
	/// cast.
	/// </summary>
	public class DrawingSynchronizer : DrawingSynchronizerBase
	{

        public DrawingSynchronizer(
            Syrofen.Support.User.IProgressIndicator aprogressindicator,
            IFeatureManager afeaturemanager,
            ElementSymbologyManagerCollection acollection,
            Syrofen.Framework.Manager.NumericPresentationManager anumericPresentationManager,
            System.Collections.IList ailistDomainElementManager,
            DrawingSynchronizerDecorationSupportBase drawingSynchronizerDecorationSupport) :
            base(aprogressindicator, afeaturemanager, acollection, anumericPresentationManager, ailistDomainElementManager, drawingSynchronizerDecorationSupport)
        {
        }

        /// <summary>
        /// The transaction type is ignored here; every batch opens the same feature update on the
        /// project.
        /// </summary>
        protected override void BeginTransaction(Framework.Application.IDomainProject project, BatchFeatureTransactionType atransactiontype)
        {
            FeatureManager.BeginUpdateFeatures(project);
        }

        /// <summary>
        /// Creates one link feature per ID in ahidc, with no check for an existing feature. Each ID
        /// needs an entry in all four dictionaries, because every value is cast or unboxed, and an
        /// absent one fails rather than defaulting.
        /// </summary>
        protected override void CreateLinkDrawingObjects(Framework.Application.IDomainProject project, int scenarioId, int aiElementTypeId, Syrofen.Support.Support.HmIDCollection ahidc, Syrofen.Support.Support.IHmIDToObjectDictionary aidGeometryPoint, Syrofen.Support.Support.IHmIDToObjectDictionary aidIsActive, Syrofen.Support.Support.IHmIDToObjectDictionary aidStartNodeId, Syrofen.Support.Support.IHmIDToObjectDictionary aidStopNodeId)
        {
            for (int i = 0; i < ahidc.Count; i++)
            {
                FeatureManager.CreateLinkFeature(project, scenarioId, aiElementTypeId, ahidc[i], (Syrofen.Support.Support.GeometryPoint[])aidGeometryPoint[ahidc[i]], (bool)aidIsActive[ahidc[i]], (int)aidStartNodeId[ahidc[i]], (int)aidStopNodeId[ahidc[i]]);
                // One progress step per element, so the base class must size the indicator to the
                // number of IDs it passes in.
                ProgressIndicator.IncrementStep();
            }
        }

        /// <summary>
        /// Same pattern as the link version, but with a single GeometryPoint per node and no end
        /// node IDs.
        /// </summary>
        protected override void CreateNodeDrawingObjects(Framework.Application.IDomainProject project, int scenarioId, int aiElementTypeId, Syrofen.Support.Support.HmIDCollection ahidc, Syrofen.Support.Support.IHmIDToObjectDictionary aidGeometryPoint, Syrofen.Support.Support.IHmIDToObjectDictionary aidIsActive)
        {
            for (int i = 0; i < ahidc.Count; i++)
            {
                FeatureManager.CreateNodeFeature(project, scenarioId, aiElementTypeId, ahidc[i], (Syrofen.Support.Support.GeometryPoint)aidGeometryPoint[ahidc[i]], (bool)aidIsActive[ahidc[i]]);
                ProgressIndicator.IncrementStep();
            }
        }

        /// <summary>
        /// A polygon's geometry is an array of point arrays, so the value is cast to
        /// GeometryPoint[][] rather than GeometryPoint[].
        /// </summary>
        protected override void CreatePolygonDrawingObjects(Framework.Application.IDomainProject project, int scenarioId, int aiElementTypeId, Syrofen.Support.Support.HmIDCollection ahidc, Syrofen.Support.Support.IHmIDToObjectDictionary aidGeometryPoints, Syrofen.Support.Support.IHmIDToObjectDictionary aidIsActive)
        {
            for (int i = 0; i < ahidc.Count; i++)
            {
                FeatureManager.CreatePolygonFeature(project, scenarioId, aiElementTypeId, ahidc[i], (Syrofen.Support.Support.GeometryPoint[][])aidGeometryPoints[ahidc[i]], (bool)aidIsActive[ahidc[i]]);
                ProgressIndicator.IncrementStep();
            }
        }

        /// <summary>
        /// Returns only the IDs whose link features were newly created. For example, with drawing
        /// features {1,2,3}, manager IDs {2,3,4} and ahidc {3,4}: IsActive is refreshed for 2 and
        /// 3, link 3 gets new geometry and end IDs, link 4 is created and returned as {4}, and
        /// feature 1 is removed because its element no longer exists.
        /// </summary>
        protected override Syrofen.Support.Support.HmIDCollection SynchronizeLinkDrawingObjects(Framework.Application.IDomainProject project, int scenarioId, int aiElementTypeId, Syrofen.Support.Support.HmIDCollection ahidc, Syrofen.Support.Support.IHmIDToObjectDictionary aidGeometryPoint, Syrofen.Support.Support.IHmIDToObjectDictionary aidIsActive, Syrofen.Support.Support.IHmIDToObjectDictionary aidStartNodeId, Syrofen.Support.Support.IHmIDToObjectDictionary aidStopNodeId)
        {
            // The set is captured before any feature is created, so features added in the loop
            // below are never treated as existing or considered for removal.
            Syrofen.Support.Support.ISet idDrawingElementIDs = ExistingElementIDs(project, aiElementTypeId);
            // The full, unfiltered list of the element manager's IDs, which can be larger than
            // ahidc; it drives both the IsActive refresh and the removal check.
            Syrofen.Support.Support.HmIDCollection nonFilteredManagerIDs = project.DomainDataSet.DomainElementManager(aiElementTypeId).ElementIDs();

            // IsActive is refreshed for every existing feature the manager still knows, not just
            // those in ahidc, so aidIsActive must hold an entry for all such IDs or the bool
            // unboxing fails.
            for (int i = 0; i < nonFilteredManagerIDs.Count; i++)
            {
                if (idDrawingElementIDs.Contains(nonFilteredManagerIDs[i]))
                {
                    FeatureManager.UpdateFeatureIsActive(project, scenarioId, aiElementTypeId, nonFilteredManagerIDs[i], (bool)aidIsActive[nonFilteredManagerIDs[i]]);
                }
            }

            Syrofen.Support.Support.HmIDCollection addedElementIDs = new Syrofen.Support.Support.HmIDCollection();
            for (int i = 0; i < ahidc.Count; i++)
            {
               // Existing links get geometry and both end node IDs rewritten; their IsActive was
               // already set by the loop above.
               if (idDrawingElementIDs.Contains(ahidc[i]))
                {
                    FeatureManager.UpdateLinkFeatureGeometry(project, aiElementTypeId, ahidc[i], (Syrofen.Support.Support.GeometryPoint[])aidGeometryPoint[ahidc[i]]);
                    FeatureManager.UpdateLinkFeatureStartID(project, aiElementTypeId, ahidc[i], (int)aidStartNodeId[ahidc[i]]);
                    FeatureManager.UpdateLinkFeatureStopID(project, aiElementTypeId, ahidc[i], (int)aidStopNodeId[ahidc[i]]);
                }
                else
                {
                    // Only new links take IsActive here, along with their geometry and end nodes.
                    FeatureManager.CreateLinkFeature(project, scenarioId, aiElementTypeId, ahidc[i], (Syrofen.Support.Support.GeometryPoint[])aidGeometryPoint[ahidc[i]], (bool)aidIsActive[ahidc[i]], (int)aidStartNodeId[ahidc[i]], (int)aidStopNodeId[ahidc[i]]);
                    addedElementIDs.Add(ahidc[i]);
                }
                // Progress advances once per ahidc entry; the IsActive pass above adds no steps.
                ProgressIndicator.IncrementStep();
            }

            // Has to run last: it empties idDrawingElementIDs of the manager's IDs, so the
            // Contains checks above would give wrong answers if it ran first.
            RemoveElements(project, idDrawingElementIDs, nonFilteredManagerIDs, aiElementTypeId);

            return addedElementIDs;
        }

        /// <summary>
        /// Node counterpart of SynchronizeLinkDrawingObjects with the same three passes: refresh
        /// IsActive, update or create from ahidc, then remove orphaned features. It returns the
        /// created IDs.
        /// </summary>
        protected override Syrofen.Support.Support.HmIDCollection SynchronizeNodeDrawingObjects(Framework.Application.IDomainProject project, int scenarioId, int aiElementTypeId, Syrofen.Support.Support.HmIDCollection ahidc, Syrofen.Support.Support.IHmIDToObjectDictionary aidGeometryPoint, Syrofen.Support.Support.IHmIDToObjectDictionary aidIsActive)
        {
            Syrofen.Support.Support.ISet idDrawingElementIDs = ExistingElementIDs(project, aiElementTypeId);
            Syrofen.Support.Support.HmIDCollection nonFilteredManagerIDs = project.DomainDataSet.DomainElementManager(aiElementTypeId).ElementIDs();
            
            for (int i = 0; i < nonFilteredManagerIDs.Count; i++)
            {
                if (idDrawingElementIDs.Contains(nonFilteredManagerIDs[i]))
                {
                    FeatureManager.UpdateFeatureIsActive(project, scenarioId, aiElementTypeId, nonFilteredManagerIDs[i], (bool)aidIsActive[nonFilteredManagerIDs[i]]);
                }
            }

            Syrofen.Support.Support.HmIDCollection addedElementIDs = new Syrofen.Support.Support.HmIDCollection();
            for (int i = 0; i < ahidc.Count; i++)
            {
                // Existing nodes only have their point moved; node features carry no end IDs.
                if (idDrawingElementIDs.Contains(ahidc[i]))
                {
                    FeatureManager.UpdateNodeFeatureGeometry(project, aiElementTypeId, ahidc[i], (Syrofen.Support.Support.GeometryPoint)aidGeometryPoint[ahidc[i]]);
                }
                else
                {
                    FeatureManager.CreateNodeFeature(project, scenarioId, aiElementTypeId, ahidc[i], (Syrofen.Support.Support.GeometryPoint)aidGeometryPoint[ahidc[i]], (bool)aidIsActive[ahidc[i]]);
                    addedElementIDs.Add(ahidc[i]);
                }
                ProgressIndicator.IncrementStep();
            }

            RemoveElements(project, idDrawingElementIDs, nonFilteredManagerIDs, aiElementTypeId);

            return addedElementIDs;
        }

        /// <summary>
        /// Polygon counterpart of the link and node synchronizers; only the geometry type and the
        /// update and create calls differ.
        /// </summary>
        protected override Syrofen.Support.Support.HmIDCollection SynchronizePolygonDrawingObjects(Framework.Application.IDomainProject project, int scenarioId, int aiElementTypeId, Syrofen.Support.Support.HmIDCollection ahidc, Syrofen.Support.Support.IHmIDToObjectDictionary aidGeometryPoints, Syrofen.Support.Support.IHmIDToObjectDictionary aidIsActive)
        {
            Syrofen.Support.Support.ISet idDrawingElementIDs = ExistingElementIDs(project, aiElementTypeId);
            Syrofen.Support.Support.HmIDCollection nonFilteredManagerIDs = project.DomainDataSet.DomainElementManager(aiElementTypeId).ElementIDs();
            
            for (int i = 0; i < nonFilteredManagerIDs.Count; i++)
            {
                if (idDrawingElementIDs.Contains(nonFilteredManagerIDs[i]))
                {
                    FeatureManager.UpdateFeatureIsActive(project, scenarioId, aiElementTypeId, nonFilteredManagerIDs[i], (bool)aidIsActive[nonFilteredManagerIDs[i]]);
                }
            }

            Syrofen.Support.Support.HmIDCollection addedElementIDs = new Syrofen.Support.Support.HmIDCollection();
            for (int i = 0; i < ahidc.Count; i++)
            {
                // An existing polygon's whole ring array is replaced in one call.
                if (idDrawingElementIDs.Contains(ahidc[i]))
                {
                    FeatureManager.UpdatePolygonFeatureGeometry(project, aiElementTypeId, ahidc[i], (Syrofen.Support.Support.GeometryPoint[][])aidGeometryPoints[ahidc[i]]);
                }
                else
                {
                    FeatureManager.CreatePolygonFeature(project, scenarioId, aiElementTypeId, ahidc[i], (Syrofen.Support.Support.GeometryPoint[][])aidGeometryPoints[ahidc[i]], (bool)aidIsActive[ahidc[i]]);
                    addedElementIDs.Add(ahidc[i]);
                }
                ProgressIndicator.IncrementStep();
            }

            RemoveElements(project, idDrawingElementIDs, nonFilteredManagerIDs, aiElementTypeId);

            return addedElementIDs;
        }

        /// <summary>
        /// Each value must be an ElementIdentifier; its type ID and ID are recorded as the
        /// connection of the feature named by the key.
        /// </summary>
        protected override void UpdateConnectionDecorations(Framework.Application.IDomainProject project, int scenarioId, int aiElementTypeId, Syrofen.Support.Support.IHmIDToObjectDictionary aidIds)
        {
            // A null or empty map is a no-op, which spares the enumerator call on a null
            // reference.
            if (null == aidIds || aidIds.Count == 0) return;

            Syrofen.Support.Support.IHmIDToObjectDictionaryEnumerator enumerator = aidIds.GetEnumerator();
            while (enumerator.MoveNext())
            {
                int key = enumerator.Int32Key;
                Syrofen.Support.Support.ElementIdentifier value = ((Syrofen.Support.Support.ElementIdentifier)enumerator.Value);
                FeatureManager.UpdateFeatureConnection(project, scenarioId, aiElementTypeId, key, value.ElementTypeID, value.ID);
            }
        }

        /// <summary>
        /// Sets each link's control structure type, keyed by link ID; values must be
        /// LinkControlStructureType.
        /// </summary>
        protected override void UpdateControlStructureDecorations(Framework.Application.IDomainProject project, int scenarioId, int aiElementTypeId, Syrofen.Support.Support.IHmIDToObjectDictionary aidToControlStructureTypeMap)
        {
            if (null == aidToControlStructureTypeMap || aidToControlStructureTypeMap.Count == 0) return;

            Syrofen.Support.Support.IHmIDToObjectDictionaryEnumerator enumerator = aidToControlStructureTypeMap.GetEnumerator();
            while (enumerator.MoveNext())
            {
                int key = enumerator.Int32Key;
                LinkControlStructureType value = ((LinkControlStructureType)enumerator.Value);
                FeatureManager.UpdateLinkFeatureControlStructure(project, scenarioId, aiElementTypeId, key, value);
            }
        }

        /// <summary>
        /// Unlike the other decoration updates, this one takes no scenario, and a null map value is
        /// written as downstream link ID 0 instead of failing the unboxing.
        /// </summary>
        protected override void UpdateDirectedNodeDownstreamLinkIds(Framework.Application.IDomainProject project, int aiElementTypeId, Syrofen.Support.Support.IHmIDToObjectDictionary aidToDownstreamLinkIdMap)
        {
            if (null == aidToDownstreamLinkIdMap || aidToDownstreamLinkIdMap.Count == 0) return;

            Syrofen.Support.Support.IHmIDToObjectDictionaryEnumerator enumerator = aidToDownstreamLinkIdMap.GetEnumerator();
            while (enumerator.MoveNext())
            {
                int key = enumerator.Int32Key;
                object value = enumerator.Value;
                // For example, an entry 12 -> null sets node 12's downstream link to 0, while 12
                // -> 7 sets it to 7.
                FeatureManager.SetDirectedNodeDownstreamLinkId(project, aiElementTypeId, key, null != value ? (int)value : 0);
            }
        }

        /// <summary>
        /// Each value must be a boxed bool; a null value fails at the unboxing and stops the
        /// remaining updates.
        /// </summary>
        protected override void UpdateHasCheckValves(Framework.Application.IDomainProject project, int scenarioId, int aiElementTypeId, Syrofen.Support.Support.IHmIDToObjectDictionary aidToHasCheckValveMap)
        {
            if (null == aidToHasCheckValveMap || aidToHasCheckValveMap.Count == 0) return;

            Syrofen.Support.Support.IHmIDToObjectDictionaryEnumerator enumerator = aidToHasCheckValveMap.GetEnumerator();
            while (enumerator.MoveNext())
            {
                int key = enumerator.Int32Key;
                bool value = (bool)enumerator.Value;
                FeatureManager.UpdateLinkFeatureHasCheckValve(project, scenarioId, aiElementTypeId, key, value);
            }
        }

        /// <summary>
        /// Same bool-map pattern as the check valve update, but it writes to node features.
        /// </summary>
        protected override void UpdateIsConstituentSources(Framework.Application.IDomainProject project, int scenarioId, int aiElementTypeId, Syrofen.Support.Support.IHmIDToObjectDictionary aidToIsConstituentSourceMap)
        {
            if (null == aidToIsConstituentSourceMap || aidToIsConstituentSourceMap.Count == 0) return;

            Syrofen.Support.Support.IHmIDToObjectDictionaryEnumerator enumerator = aidToIsConstituentSourceMap.GetEnumerator();
            while (enumerator.MoveNext())
            {
                int key = enumerator.Int32Key;
                bool value = (bool)enumerator.Value;
                FeatureManager.UpdateNodeFeatureIsConstituentSource(project, scenarioId, aiElementTypeId, key, value);
            }
        }

        /// <summary>
        /// Goes through the generic feature call rather than a link- or node-specific one, so the
        /// map may key either kind for the given element type.
        /// </summary>
        protected override void UpdateIsControlledElements(Framework.Application.IDomainProject project, int scenarioId, int aiElementTypeId, Syrofen.Support.Support.IHmIDToObjectDictionary aidToIsControlledElementMap)
        {
            if (null == aidToIsControlledElementMap || aidToIsControlledElementMap.Count == 0) return;

            Syrofen.Support.Support.IHmIDToObjectDictionaryEnumerator enumerator = aidToIsControlledElementMap.GetEnumerator();
            while (enumerator.MoveNext())
            {
                int key = enumerator.Int32Key;
                bool value = (bool)enumerator.Value;
                FeatureManager.UpdateFeatureIsControlledElement(project, scenarioId, aiElementTypeId, key, value);
            }
        }

        /// <summary>
        /// Writes each link's closed flag for the scenario.
        /// </summary>
        protected override void UpdateIsCloseds(Framework.Application.IDomainProject project, int scenarioId, int aiElementTypeId, Syrofen.Support.Support.IHmIDToObjectDictionary aidToIsClosedMap)
        {
            if (null == aidToIsClosedMap || aidToIsClosedMap.Count == 0) return;

            Syrofen.Support.Support.IHmIDToObjectDictionaryEnumerator enumerator = aidToIsClosedMap.GetEnumerator();
            while (enumerator.MoveNext())
            {
                int key = enumerator.Int32Key;
                bool value = (bool)enumerator.Value;
                FeatureManager.UpdateLinkFeatureIsClosed(project, scenarioId, aiElementTypeId, key, value);
            }
        }

        /// <summary>
        /// Writes each link's diversion flag for the scenario.
        /// </summary>
        protected override void UpdateIsDiversionLinks(Framework.Application.IDomainProject project, int scenarioId, int aiElementTypeId, Syrofen.Support.Support.IHmIDToObjectDictionary aidToIsDiversionLinkMap)
        {
            if (null == aidToIsDiversionLinkMap || aidToIsDiversionLinkMap.Count == 0) return;

            Syrofen.Support.Support.IHmIDToObjectDictionaryEnumerator enumerator = aidToIsDiversionLinkMap.GetEnumerator();
            while (enumerator.MoveNext())
            {
                int key = enumerator.Int32Key;
                bool value = (bool)enumerator.Value;
                FeatureManager.UpdateLinkFeatureIsDiversionLink(project, scenarioId, aiElementTypeId, key, value);
            }
        }

        /// <summary>
        /// aboolChanges is passed straight to the feature manager, which decides how to finish the
        /// batch.
        /// </summary>
        protected override void EndTransaction(Framework.Application.IDomainProject project, bool aboolChanges)
        {
            FeatureManager.EndUpdateFeatures(project, aboolChanges);
        }

        /// <summary>
        /// The cast requires FeatureManager to be a FeatureManagerBase; any other IFeatureManager
        /// throws InvalidCastException here.
        /// </summary>
        private Syrofen.Support.Support.ISet ExistingElementIDs(Syrofen.Framework.Application.IDomainProject project, int aiElementTypeId)
        {
            return ((FeatureManagerBase)FeatureManager).ElementIDs(project, aiElementTypeId);
        }

        /// <summary>
        /// Deletes features whose IDs are in aisetDrawing but not in nonFilteredManagerIDs. It
        /// changes the caller's set in place, so the set cannot be used after this call.
        /// </summary>
        protected void RemoveElements(Syrofen.Framework.Application.IDomainProject project, Syrofen.Support.Support.ISet aisetDrawing, Syrofen.Support.Support.HmIDCollection nonFilteredManagerIDs, int aiElementTypeId)
        {
            // After this step only the IDs the drawing holds but the manager no longer lists are
            // left.
            aisetDrawing.RemoveAll(nonFilteredManagerIDs);

            if (aisetDrawing.Count > 0)
            {
                // The collection is sized to the remaining count and filled from the set, because
                // RemoveFeatures takes an HmIDCollection rather than an ISet.
                Syrofen.Support.Support.HmIDCollection idc = new Syrofen.Support.Support.HmIDCollection(aisetDrawing.Count);

                foreach (int i in aisetDrawing)
                {
                    idc.Add(i);
                }

                // Only reached when at least one orphan exists, so RemoveFeatures is never called
                // with an empty collection.
                FeatureManager.RemoveFeatures(project, aiElementTypeId, idc);
            }
        }
    }
}
