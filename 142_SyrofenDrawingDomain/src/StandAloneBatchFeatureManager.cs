/*
 * Pushes batches of network element geometry, active state and decorations from a feature manager
 * into the layers of a project's drawing. Create and synchronize calls share one path: they update
 * the drawing offset from the first incoming point, convert every point from physical to world
 * coordinates, and then find the layer whose element type matches. Create calls try one bulk add
 * into an empty layer and fall back to adding objects one at a time. Synchronize calls set active
 * state on existing objects, add or reshape the filtered subset, and then remove drawing elements
 * whose IDs are no longer supplied. EndTransaction hands a change notification to the wrapped
 * feature manager once a batch is done.
 */
using System;
using System.Collections.Generic;

using Syrofen.Support.Support;
using Syrofen.Support.Library;
using Syrofen.Mapping;
using Syrofen.Mapping.Support;
using Syrofen.Drawing;

namespace Syrofen.Drawing.Domain
{
	/// <summary>
	/// Works straight on drawing layer objects instead of going through the feature manager for
	/// each element, and uses the manager only for ID lookup, removal, active-state updates and
	/// notification.
	/// </summary>
	public class StandAloneBatchFeatureManager : BatchFeatureManagerBase, IStandAloneBatchFeatureManager
	{
		#region Fields (1)

		/// <summary>
		/// Set once by the constructor, and never checked for null. GraphicalProject and
		/// ExistingElementIDs cast it to FeatureManagerBase.
		/// </summary>
		private IFeatureManager m_featureManager;

		#endregion Fields 

		#region Constructors (1)

		public StandAloneBatchFeatureManager(IFeatureManager featureManager) :
			base()
		{
			m_featureManager = featureManager;
		}

		#endregion Constructors 

		#region Properties (2)

		/// <summary>
		/// The project comes from the wrapped feature manager, not from the project argument of
		/// each call, so coordinate conversion always uses that manager's drawing.
		/// </summary>
		protected IGraphicalProject GraphicalProject
		{
			get
			{
				return (IGraphicalProject)((FeatureManagerBase)FeatureManager).Project;
			}
		}
		private IFeatureManager FeatureManager
		{
			get
			{
				return m_featureManager;
			}
		}

		#endregion Properties 

		#region Methods (23)

		// Public Methods (16) 

		public override void BeginTransaction(BatchFeatureTransactionType type)
		{
		}

		public override void CreateLinkFeatures(Framework.Application.IDomainProject project, int scenarioId,
			int elementTypeID, int count, int[] ids, int[] lengths, GeometryPoint[] geopoints, bool[] isActives,
			int[] startIds, int[] stopIds)
		{
			// The offset is taken from unconverted physical points, so it must run before the
			// conversion on the next line.
			UpdateDrawingOffsetIfNecessary(project, geopoints);
			// Conversion builds a new array, so the caller's array is left as it was.
			geopoints = ConvertPhysicalToWorldCoordinates(geopoints);

			// We need to use drawing API for performance reasons.
			ILayerDefinition layer = FindLayerDefinition(elementTypeID, ((IGraphicalProject)project).Drawing);

			bool sucess = false;
			// The bulk add is tried only on an empty layer. A non-empty layer, or a bulk call that
			// returns false, sends every link through the per-object loop below.
			if (layer.DrawingObjects.Count == 0)
			{
				sucess = layer.AddLinkDrawingObjects(ids, geopoints, null, lengths, isActives, startIds, stopIds);
			}
			if (!sucess)
			{
				// Link points come in one flat array, and lengths[i] gives each link's share. For
				// example, lengths {2,3} with 5 points gives link 0 points 0–1 and link 1 points
				// 2–4, and startIndex ends at 5.
				int startIndex = 0;
				for (int i = 0; i < count; i++)
				{
					GeometryPoint[] points = new GeometryPoint[lengths[i]];
					Array.Copy(geopoints, startIndex, points, 0, lengths[i]);
					startIndex += lengths[i];
					ILinkDrawingObject linkFeature = layer.AddDrawingObject(ids[i]) as ILinkDrawingObject;
					linkFeature.Points = points;
					linkFeature.IsActive = isActives[i];
					// Each end is found by ID across all layers of the drawing, and it stays null
					// when no link-end object has that ID.
					linkFeature.StartNode = FindLinkEndElement(startIds[i], ((IGraphicalProject)project).Drawing);
					linkFeature.StopNode = FindLinkEndElement(stopIds[i], ((IGraphicalProject)project).Drawing);

					// There is one progress step per element, and only on the fallback path. The
					// bulk path reports no progress.
					if (ProgressIndicator != null)
					{
						ProgressIndicator.IncrementStep();
					}
				}
			}
		}

		public override void CreateNodeFeatures(Framework.Application.IDomainProject project, int scenarioId,
			int elementTypeID, int count, int[] ids, GeometryPoint[] geopoints, bool[] isActives)
		{
			UpdateDrawingOffsetIfNecessary(project, geopoints);
			geopoints = ConvertPhysicalToWorldCoordinates(geopoints);

			// We need to use drawing API for performance reasons.
			ILayerDefinition layer = FindLayerDefinition(elementTypeID, ((IGraphicalProject)project).Drawing);

			bool sucess = false;
			// This follows the same rule as links: a single bulk add into an empty layer, then
			// per-object adds on any other outcome.
			if (layer.DrawingObjects.Count == 0)
			{
				sucess = layer.AddNodeDrawingObjects(ids, geopoints, null, null, isActives);
			}
			if (!sucess)
			{
				for (int i = 0; i < count; i++)
				{
					INodeDrawingObject node = layer.AddDrawingObject(ids[i]) as INodeDrawingObject;
					node.Location = geopoints[i];
					node.IsActive = isActives[i];

					if (ProgressIndicator != null)
					{
						ProgressIndicator.IncrementStep();
					}
				}
			}
		}

		public override void CreatePolygonFeatures(Framework.Application.IDomainProject project, int scenarioId, int elementTypeID, int count,
			int[] ids, int[] lengths, GeometryPoint[][] rings, bool[] isActives)
		{
			UpdateDrawingOffsetIfNecessary(project, rings);
			rings = ConvertPhysicalToWorldCoordinates(rings);

			// We need to use drawing API for performance reasons.
			ILayerDefinition layer = FindLayerDefinition(elementTypeID, ((IGraphicalProject)project).Drawing);

			// Rings are grouped per polygon by lengths[i], which counts rings, not points.
			bool sucess = false;
			if (layer.DrawingObjects.Count == 0)
			{
				// The initial capacity count * 3 is only a hint. AddRange grows the collection as
				// needed.
				GeometryPointCollection points = new GeometryPointCollection(count * 3);
				int[] lengths1 = new int[count];
				int ringIndex = 0;
				for (int i = 0; i < count; i++)
				{
					// Only the first ring of each polygon is flattened, and ringIndex then skips
					// past that polygon's other rings. For example, lengths {2,1} reads rings[0]
					// and then rings[2].
					points.AddRange(rings[ringIndex]);
					lengths1[i] = rings[ringIndex].Length;
					ringIndex += lengths[i];
				}
				// lengths1 holds point counts of the single rings passed in, while lengths holds
				// ring counts per polygon.
				sucess = layer.AddPolygonDrawingObjects(ids, points.ToArray(), null, lengths1, isActives);
			}
			if (!sucess)
			{
				int startIndex = 0;
				for (int i = 0; i < count; i++)
				{
					// Each polygon's slice of rings is copied out, but only points[0], the first
					// ring, becomes the polygon outline.
					GeometryPoint[][] points = new GeometryPoint[lengths[i]][];
					Array.Copy(rings, startIndex, points, 0, lengths[i]);
					startIndex += lengths[i];
					IPolygonDrawingObject polygonFeature = layer.AddDrawingObject(ids[i]) as IPolygonDrawingObject;
					polygonFeature.Points = points[0];
					polygonFeature.IsActive = isActives[i];

					if (ProgressIndicator != null)
					{
						ProgressIndicator.IncrementStep();
					}
				}
			}
		}

		public override void EndTransaction(Framework.Application.IDomainProject project)
		{
			// This is the only point in a batch where the feature manager is told about changes.
			// The Create and Synchronize methods make no such call.
			FeatureManager.NotifyFeaturesChanged(project);
		}

		public override void SynchronizeLinkFeatures(Framework.Application.IDomainProject project, int scenarioId,
			int elementTypeID, int[] ids, int[] filteredIds, int[] lengths, GeometryPoint[] geopoints,
			bool[] isActives, int[] startIds, int[] stopIds, out int[] addedids)
		{
			UpdateDrawingOffsetIfNecessary(project, geopoints);
			geopoints = ConvertPhysicalToWorldCoordinates(geopoints);

			// We need to use drawing API for performance reasons.
			HmIDCollection newIDs = new HmIDCollection();
			// This is the set of IDs already known to the feature manager for this element type.
			// RemoveElements empties it of the supplied IDs at the end, so it must not be used
			// after that call.
			ISet currentIDs = ExistingElementIDs(project, elementTypeID);
			int startIndex = 0;
			ILayerDefinition layer = FindLayerDefinition(elementTypeID, ((IGraphicalProject)project).Drawing);

			// Synchronize existing active status
			for (int i = 0; i < ids.Length; i++)
			{
				// The first pass covers every supplied ID, filtered or not, and only changes the
				// active state of objects already present.
				if (currentIDs.Contains(ids[i]))
				{
					ILinkDrawingObject link = layer.GetDrawingObject(ids[i]) as ILinkDrawingObject;
					if (link != null)
					{
						link.IsActive = isActives[i];
					}
				}
			}
			// Add or update links
			for (int i = 0; i < filteredIds.Length; i++)
			{
				// As in CreateLinkFeatures, geopoints is a flat array sliced by lengths[i]. Here
				// the slices follow filteredIds, not ids, and the slicing happens before the
				// branch so startIndex advances for both existing and new links.
				GeometryPoint[] points = new GeometryPoint[lengths[i]];
				Array.Copy(geopoints, startIndex, points, 0, lengths[i]);
				startIndex += lengths[i];
				if (currentIDs.Contains(filteredIds[i]))
				{
					ILinkDrawingObject linkFeature = layer.GetDrawingObject(filteredIds[i]) as ILinkDrawingObject;
					if (linkFeature != null)
					{
						bool shouldNotifyGeometryChange = false;
						// Only a change in point count raises an explicit geometry notification.
						// Same-count moves are assigned without one.
						if (linkFeature.Points.Length != points.Length)
						{
							shouldNotifyGeometryChange = true;
						}

						linkFeature.Points = points;
						if (shouldNotifyGeometryChange)
						{
							((IGraphicalProject)project).Drawing.NotifyGeometryChanged(linkFeature);
						}
						// Ends are looked up again on every update, so a link follows renumbered
						// or newly added end elements.
						linkFeature.StartNode = FindLinkEndElement(startIds[i], ((IGraphicalProject)project).Drawing);
						linkFeature.StopNode = FindLinkEndElement(stopIds[i], ((IGraphicalProject)project).Drawing);
					}
				}
				else
				{
					// New links get their active state here, because the first pass skips IDs that
					// are not yet in currentIDs.
					ILinkDrawingObject linkFeature = layer.AddDrawingObject(filteredIds[i]) as ILinkDrawingObject;
					linkFeature.Points = points;
					linkFeature.IsActive = isActives[i];
					linkFeature.StartNode = FindLinkEndElement(startIds[i], ((IGraphicalProject)project).Drawing);
					linkFeature.StopNode = FindLinkEndElement(stopIds[i], ((IGraphicalProject)project).Drawing);
					// Only IDs added in this call are collected, and they are returned through
					// addedids.
					newIDs.Add(filteredIds[i]);
				}

				if (ProgressIndicator != null)
				{
					ProgressIndicator.IncrementStep();
				}
			}
			// The supplied IDs are removed from currentIDs, and whatever is left is removed from
			// the drawing. For example, existing {1,2,3,4} with ids {2,4} removes 1 and 3.
			RemoveElements(project, currentIDs, ids, elementTypeID);
			addedids = ArrayLibrary.ToIntArray(newIDs);
		}

		public override void SynchronizeNodeFeatures(Framework.Application.IDomainProject project,
			int scenarioId, int elementTypeID, int[] ids, int[] filteredIds, GeometryPoint[] geopoints,
			bool[] isActives, out int[] addedids)
		{
			UpdateDrawingOffsetIfNecessary(project, geopoints);
			geopoints = ConvertPhysicalToWorldCoordinates(geopoints);

			// We need to use drawing API for performance reasons.
			HmIDCollection newIDs = new HmIDCollection();
			// Node synchronization follows the link version: an active-state pass over ids, an
			// add-or-move pass over filteredIds, then removal of stale IDs.
			ISet currentIDs = ExistingElementIDs(project, elementTypeID);
			ILayerDefinition layer = FindLayerDefinition(elementTypeID, ((IGraphicalProject)project).Drawing);

			// Synchronize existing active status
			for (int i = 0; i < ids.Length; i++)
			{
				if (currentIDs.Contains(ids[i]))
				{
					IPointDrawingObject node = layer.GetDrawingObject(ids[i]) as IPointDrawingObject;
					if (node != null)
					{
						node.IsActive = isActives[i];
					}
				}
			}
			// Add or update nodes
			for (int i = 0; i < filteredIds.Length; i++)
			{
				// geopoints holds exactly one point per filtered ID, indexed in step with
				// filteredIds.
				if (currentIDs.Contains(filteredIds[i]))
				{
					IPointDrawingObject nodeFeature = layer.GetDrawingObject(filteredIds[i]) as IPointDrawingObject;
					if (nodeFeature != null)
					{
						// The active state of existing nodes is set by the first loop, not here.
						nodeFeature.Location = geopoints[i];
					}
				}
				else
				{
					// New nodes are created as INodeDrawingObject, while existing ones are only
					// read through the wider IPointDrawingObject.
					INodeDrawingObject nodeFeature = layer.AddDrawingObject(filteredIds[i]) as INodeDrawingObject;
					nodeFeature.Location = geopoints[i];
					nodeFeature.IsActive = isActives[i];
					newIDs.Add(filteredIds[i]);
				}

				if (ProgressIndicator != null)
				{
					ProgressIndicator.IncrementStep();
				}
			}
			RemoveElements(project, currentIDs, ids, elementTypeID);
			addedids = ArrayLibrary.ToIntArray(newIDs);
		}

		public override void SynchronizePolygonFeatures(Framework.Application.IDomainProject project,
			int scenarioId, int elementTypeID, int[] ids, int[] filteredIds, int[] lengths,
			GeometryPoint[][] rings, bool[] isActives, out int[] addedids)
		{
			UpdateDrawingOffsetIfNecessary(project, rings);
			rings = ConvertPhysicalToWorldCoordinates(rings);

			// We need to use drawing API for performance reasons.
			HmIDCollection newIDs = new HmIDCollection();
			ISet currentIDs = ExistingElementIDs(project, elementTypeID);
			ILayerDefinition layer = FindLayerDefinition(elementTypeID, ((IGraphicalProject)project).Drawing);

			// Synchronize existing active status
			for (int i = 0; i < ids.Length; i++)
			{
				if (currentIDs.Contains(ids[i]))
				{
					IPolygonDrawingObject polygon = layer.GetDrawingObject(ids[i]) as IPolygonDrawingObject;
					if (polygon != null)
					{
						polygon.IsActive = isActives[i];
					}
				}
			}
			// Add or update polygons
			int startIndex = 0;
			// lengths[i] counts rings per filtered polygon. The slice is copied out even for
			// existing polygons so startIndex stays aligned.
			for (int i = 0; i < filteredIds.Length; i++)
			{
				GeometryPoint[][] shellAndHole = new GeometryPoint[lengths[i]][];
				Array.Copy(rings, startIndex, shellAndHole, 0, lengths[i]);
				startIndex += lengths[i];
				if (currentIDs.Contains(filteredIds[i]))
				{
					IPolygonDrawingObject polygon = layer.GetDrawingObject(filteredIds[i]) as IPolygonDrawingObject;
					if (polygon != null)
					{
						bool shouldNotifyGeometryChange = false;
						// Only the first ring is compared and assigned, so holes in shellAndHole
						// beyond index 0 do not reach the drawing.
						if (polygon.Points.Length != shellAndHole[0].Length)
						{
							shouldNotifyGeometryChange = true;
						}
						polygon.Points = shellAndHole[0];
						if (shouldNotifyGeometryChange)
						{
							((IGraphicalProject)project).Drawing.NotifyGeometryChanged(polygon);
						}
					}
				}
				else
				{
					IPolygonDrawingObject polygonFeature = layer.AddDrawingObject(filteredIds[i]) as IPolygonDrawingObject;
					polygonFeature.Points = shellAndHole[0];
					polygonFeature.IsActive = isActives[i];
					newIDs.Add(filteredIds[i]);
				}

				if (ProgressIndicator != null)
				{
					ProgressIndicator.IncrementStep();
				}
			}
			RemoveElements(project, currentIDs, ids, elementTypeID);
			addedids = ArrayLibrary.ToIntArray(newIDs);
		}

		public override void UpdateFeatureActiveTopologies(Framework.Application.IDomainProject project,
			int scenarioId, int elementTypeID, int count, int[] ids, bool[] isActives)
		{
			// This goes through the feature manager one element at a time, not through the layer.
			// It loops to count, so ids and isActives must hold at least count entries.
			for (int i = 0; i < count; i++)
			{
				FeatureManager.UpdateFeatureIsActive(project, scenarioId, elementTypeID, ids[i], isActives[i]);
			}
		}

		public override void UpdateFeatureConnections(Framework.Application.IDomainProject project, int scenarioId,
			int elementTypeID, int[] startIds, int[] stopElementTypeIds, int[] stopIds)
		{
			IGraphicalProject graphicalProject = ((IGraphicalProject)project);
			// Unlike FindLayerDefinition, this uses the drawing's own lookup. A missing layer
			// makes the whole call a no-op.
			ILayerDefinition layer = graphicalProject.Drawing.GetLayerDefinition(elementTypeID);
			if (layer == null)
			{
				return;
			}

			HmIDCollection idsToRemove = new HmIDCollection();
			for (int i = 0; i < startIds.Length; i++)
			{
				// A missing target layer ends the method at once, so later entries are not
				// processed and connections queued in idsToRemove are not removed.
				ILayerDefinition targetLayer = graphicalProject.Drawing.GetLayerDefinition(stopElementTypeIds[i]);
				if (targetLayer == null)
				{
					return;
				}

				// When the stop element is not in its layer, the connection from startIds[i] is
				// queued for removal instead of being updated.
				ICompositeDrawingObject node = targetLayer.GetDrawingObject(stopIds[i]) as ICompositeDrawingObject;
				if (node == null)
				{
					idsToRemove.Add(startIds[i]);
				}
				else
				{
					layer.UpdateConnection(startIds[i], stopElementTypeIds[i], stopIds[i]);
				}
			}
			if (idsToRemove.Count > 0)
			{
				// Removals are done in one call after the loop, and only when at least one stop
				// element was missing.
				layer.RemoveConnections(idsToRemove.ToArray());
			}
		}

		public override void UpdateLinkFeatureControlStructures(Framework.Application.IDomainProject project, int scenarioId,
			int elementTypeID, int[] ids, LinkControlStructureType[] controlStructureTypes)
		{
			// This method and the five decoration methods after it share one pattern: look up the
			// layer by element type, return when it is absent, and then apply one decoration per
			// ID from parallel arrays.
			ILayerDefinition layer = ((IGraphicalProject)project).Drawing.GetLayerDefinition(elementTypeID);
			if (layer == null)
			{
				return;
			}

			for (int i = 0; i < ids.Length; i++)
			{
				layer.UpdateControlStructureDecoration(ids[i], controlStructureTypes[i]);
			}
		}

		public override void UpdateLinkFeatureHasCheckValves(Framework.Application.IDomainProject project, int scenarioId,
			int elementTypeID, int[] ids, bool[] hasCheckValves)
		{
			ILayerDefinition layer = ((IGraphicalProject)project).Drawing.GetLayerDefinition(elementTypeID);
			if (layer == null)
			{
				return;
			}

			for (int i = 0; i < ids.Length; i++)
			{
				layer.UpdateCheckValveDecoration(ids[i], hasCheckValves[i]);
			}
		}

		public override void UpdateNodeFeatureIsConstituentSources(Framework.Application.IDomainProject project,
			int scenarioId, int elementTypeID, int[] ids, bool[] isConstituentSources)
		{
			ILayerDefinition layer = ((IGraphicalProject)project).Drawing.GetLayerDefinition(elementTypeID);
			if (layer == null)
			{
				return;
			}

			for (int i = 0; i < ids.Length; i++)
			{
				layer.UpdateConstituentSourceDecoration(ids[i], isConstituentSources[i]);
			}
		}

		public override void UpdateFeatureIsControlledElements(Framework.Application.IDomainProject project,
			int scenarioId, int elementTypeID, int[] ids, bool[] isControlledElements)
		{
			ILayerDefinition layer = ((IGraphicalProject)project).Drawing.GetLayerDefinition(elementTypeID);
			if (layer == null)
			{
				return;
			}

			for (int i = 0; i < ids.Length; i++)
			{
				layer.UpdateControlledElementDecoration(ids[i], isControlledElements[i]);
			}
		}

		public override void UpdateLinkFeatureIsCloseds(Framework.Application.IDomainProject project,
			int scenarioId, int elementTypeID, int[] ids, bool[] isCloseds)
		{
			ILayerDefinition layer = ((IGraphicalProject)project).Drawing.GetLayerDefinition(elementTypeID);
			if (layer == null)
			{
				return;
			}

			for (int i = 0; i < ids.Length; i++)
			{
				layer.UpdateClosedPipeDecoration(ids[i], isCloseds[i]);
			}
		}

		public override void UpdateLinkFeatureIsDiversionLinks(Framework.Application.IDomainProject project,
			int scenarioId, int elementTypeID, int[] ids, bool[] isDiversionLinks)
		{
			ILayerDefinition layer = ((IGraphicalProject)project).Drawing.GetLayerDefinition(elementTypeID);
			if (layer == null)
			{
				return;
			}

			for (int i = 0; i < ids.Length; i++)
			{
				layer.UpdateIsDiversionLinkDecoration(ids[i], isDiversionLinks[i]);
			}
		}

		public override void SetDirectedNodeDownstreamLinkIds(Framework.Application.IDomainProject project, 
			int elementTypeID, int[] ids, int[] downstreamLinkIds)
		{
			// Only feature managers derived from StandAloneFeatureManagerBase can store downstream
			// link IDs. For any other manager the call does nothing.
			StandAloneFeatureManagerBase feaMan = FeatureManager as StandAloneFeatureManagerBase;
			if (feaMan == null)
			{
				return;
			}

			// The layer is looked up only to decide whether to go on. The IDs are written through
			// the feature manager, not the layer.
			ILayerDefinition layer = ((IGraphicalProject)project).Drawing.GetLayerDefinition(elementTypeID);
			if (layer == null)
			{
				return;
			}

			for (int i = 0; i < ids.Length; i++)
			{
				feaMan.SetDirectedNodeDownstreamLinkId(project, elementTypeID, ids[i], downstreamLinkIds[i]);
			}
		}
		
		// Protected Methods (6) 

		protected ILayerDefinition FindLayerDefinition(Framework.Application.IDomainProject project, int elementTypeID)
		{
			// This overload only takes the drawing from the project and defers to the scan below.
			return FindLayerDefinition(elementTypeID, ((IGraphicalProject)project).Drawing);
		}

		protected ILayerDefinition FindLayerDefinition(int elementTypeID, IDrawing drawing)
		{
			// The scan is linear over all layers and returns the first one whose ElementTypeID
			// matches, or null when none does.
			ILayerDefinition[] layers = drawing.GetLayerDefinitions();
			for (int i = 0; i < layers.Length; i++)
			{
				if (layers[i].ElementTypeID == elementTypeID)
				{
					return layers[i];
				}
			}
			return null;
		}
		
		protected virtual GeometryPoint ConvertPhysicalToWorldCoordinate(GeometryPoint worldCoordinate)
		{
			// With no graphical project or drawing, the point is returned unconverted.
			if (GraphicalProject == null || GraphicalProject.Drawing == null)
			{
				return worldCoordinate;
			}

			return GraphicalProject.Drawing.ConvertPhysicalToWorldCoordinate(worldCoordinate);
		}

		protected virtual GeometryPoint[] ConvertPhysicalToWorldCoordinates(GeometryPoint[] worldCoordinates)
		{
			// A null array returns null rather than an empty array.
			if (worldCoordinates == null)
			{
				return null;
			}

			// Each point is converted into a fresh array of the same length, keeping the input
			// order.
			GeometryPoint[] projCoords = new GeometryPoint[worldCoordinates.Length];

			for (int i = 0; i < projCoords.Length; i++)
			{
				projCoords[i] = ConvertPhysicalToWorldCoordinate(worldCoordinates[i]);
			}

			return projCoords;
		}

		protected virtual GeometryPoint[][] ConvertPhysicalToWorldCoordinates(GeometryPoint[][] worldCoordinates)
		{
			if (worldCoordinates == null)
			{
				return null;
			}

			// Each ring is converted by the single-array overload, so a null ring stays null in
			// the result.
			GeometryPoint[][] projCoords = new GeometryPoint[worldCoordinates.Length][];

			for (int i = 0; i < projCoords.Length; i++)
			{
				projCoords[i] = ConvertPhysicalToWorldCoordinates(worldCoordinates[i]);
			}

			return projCoords;
		}

		protected virtual void UpdateDrawingOffsetIfNecessary(Framework.Application.IDomainProject project, GeometryPoint offset)
		{
			// A project that is not an IGraphicalProject, or one that has no drawing, is skipped
			// without error.
			IGraphicalProject graphicalProject = project as IGraphicalProject;
			if (graphicalProject == null || graphicalProject.Drawing == null)
			{
				return;
			}

			graphicalProject.Drawing.UpdateDrawingOffsetIfNecessary(offset);
		}

		protected virtual void UpdateDrawingOffsetIfNecessary(Framework.Application.IDomainProject project, GeometryPoint[] offsets)
		{
			// Only the first point is passed on, and the drawing decides whether the offset needs
			// to change.
			if (offsets == null || offsets.Length == 0)
			{
				return;
			}

			UpdateDrawingOffsetIfNecessary(project, offsets[0]);
		}

		protected virtual void UpdateDrawingOffsetIfNecessary(Framework.Application.IDomainProject project, GeometryPoint[][] offsets)
		{
			if (offsets == null || offsets.Length == 0)
			{
				return;
			}

			// The first non-empty ring supplies the reference point. Null and empty rings are
			// skipped, and the loop stops after one update.
			for (int i = 0; i < offsets.Length; i++)
			{
				if (offsets[i] == null || offsets[i].Length == 0)
				{
					continue;
				}
				UpdateDrawingOffsetIfNecessary(project, offsets[i][0]);
				break;
			}
		}
		// Private Methods (3) 

		/// <summary>
		/// Returns a set of all the unique element ids associated with the element type. 
		/// </summary>
		/// <param name="project"></param>
		/// <param name="aiElementTypeId">The element type.</param>
		/// <returns>A collection of all the unique element IDs associated with the element type.</returns>
		private ISet ExistingElementIDs(Framework.Application.IDomainProject project, int aiElementTypeId)
		{
			// This relies on the wrapped manager deriving from FeatureManagerBase.
			return ((FeatureManagerBase)FeatureManager).ElementIDs(project, aiElementTypeId);
		}

		/// <summary>
		/// Removes any remaining IDs from the currentIDs collection
		/// </summary>
		/// <param name="project">The current DomainProject.</param>
		/// <param name="aisetDrawing">A ISet containing a list of the Drawing Element IDs.</param>
		/// <param name="nonFilteredManagerIDs">An array containing the non filtered Manager Element IDs.</param>
		/// <param name="aiElementTypeId">The Element Type ID that indicates which Element Type that
		/// the Element IDs belong to.</param>
		/// <remarks>Whenever we add posible new IDs in SynchronizeFeatures we call this method to get rid of old, no longer necessary,
		/// Element IDs.</remarks>
		private void RemoveElements(Framework.Application.IDomainProject project, ISet aisetDrawing,
			int[] nonFilteredManagerIDs, int aiElementTypeId)
		{
			// This changes the caller's set in place: afterwards it holds only the IDs that the
			// feature manager still has but the caller no longer supplies.
			aisetDrawing.RemoveAll(nonFilteredManagerIDs);
			if (aisetDrawing.Count > 0)
			{
				// The leftover IDs are copied into an ID collection so that one RemoveFeatures
				// call handles them all.
				HmIDCollection oldIDs = new HmIDCollection(aisetDrawing.Count);

				foreach (int oldElementId in aisetDrawing)
				{
					oldIDs.Add(oldElementId);
				}
				FeatureManager.RemoveFeatures(project, aiElementTypeId, oldIDs);
			}
		}

		/// <summary>
		/// Finds link end element.
		/// </summary>
		/// <param name="id">The id of the link end element.</param>
		/// <param name="drawing">The drawing instance.</param>
		/// <returns></returns>
		private ILinkEndDrawingObject FindLinkEndElement(int id, IDrawing drawing)
		{
			// Layers are searched in the order the drawing returns them, and the first object with
			// this ID that is a link end is used. Objects of other kinds with the same ID are
			// skipped.
			ILayerDefinition[] layers = drawing.GetLayerDefinitions();
			for (int i = 0; i < layers.Length; i++)
			{
				ILinkEndDrawingObject linkEnd = layers[i].GetDrawingObject(id) as ILinkEndDrawingObject;
				if (linkEnd != null)
				{
					return linkEnd;
				}
			}

			return null;
		}
		#endregion Methods 
	}
}
