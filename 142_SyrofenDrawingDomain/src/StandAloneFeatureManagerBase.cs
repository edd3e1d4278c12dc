using System;
using System.IO;
using System.Globalization;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Mapping;
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Support.Units;
using Syrofen.ProjectWiseFacade;

namespace Syrofen.Drawing.Domain
{
	/// <summary>
	/// An IFeatureManager implementation operating in a standalone environment.
	/// </summary>
	/// <remarks>Implements the interface of IFeatureManager, as apropriate for a StandAlone environment.</remarks>
	public abstract class StandAloneFeatureManagerBase : FeatureManagerBase, IStandAloneFeatureManager
	{
		#region Private members

		private const int ContourLayerDefinitionId = -4;
		private const int JunctionElementTypeId = 55;
		private const int TapElementTypeId = 26;
		private const int DeadEndExcludedElementTypeId = 8;
		private const int BoundaryElementTypeId = 5;
		private const int ExcludedBoundaryConditionType = 4;

		private DrawingControlDelegate m_DrawingControlDelegate;

		#endregion

		#region Abstract methods

		protected abstract void InitializeLayerDefinitions();

		protected abstract void EmptyAllLayerDefinitions();

		protected abstract void SetDrawingOptionsScaled(IDomainProject project, int elementTypeID, int id);

		#endregion

		#region Constructors

		/// <summary>
		/// Constructor.
		/// </summary>
		public StandAloneFeatureManagerBase()
			: base()
		{
		}

		#endregion

		#region Public methods

		/// <summary>
		/// Zooms to a specific set of elements.
		/// </summary>
		public override void ZoomToElements(IDomainProject project, SelectionSetItemCollection elements)
		{
			// When no control is available the base class handles the zoom. An empty element set
			// leaves the view unchanged.
			IDrawingControl control = DrawingControlDelegate();
			if (control == null)
			{
				base.ZoomToElements(project, elements);
				return;
			}
			
			if (control != null && elements.Count > 0)
			{
				// The control zooms to its current selection, not to the given elements, so the
				// elements are expected to be selected already.
				control.ZoomToSelection();								
			}
		}

		#region Updates

		/// <summary>
		/// Creates a node feature in the drawing.
		/// </summary>
		/// <param name="project">Current project.</param>
		/// <param name="scenarioId">Id of the scenario being drawn in.</param>
		/// <param name="elementTypeID">Element type for the new feature.</param>
		/// <param name="id">Id of the new feature.</param>
		/// <param name="point">Geometry of the new feature.</param>
		/// <param name="isActive">True if the new feature needs to be active.</param>
		public override void CreateNodeFeature(IDomainProject project, int scenarioId, int elementTypeID, int id, GeometryPoint point, bool isActive)
		{
			// The drawing offset is updated from the physical point before conversion, because the
			// conversion below depends on the offset now in force. Swapping these two steps would
			// convert with the old offset.
			UpdateDrawingOffsetIfNecessary(project, point);
			point = ConvertPhysicalToWorldCoordinate(point);
			ILayerDefinition layerDefinition = FindLayerDefinition(elementTypeID, ((IGraphicalProject)project).Drawing);
			INodeDrawingObject node = layerDefinition.AddDrawingObject(id) as INodeDrawingObject;
			node.Location = point;
			node.IsActive = isActive;
		}

		/// <summary>
		/// Creates a link feature in the drawing.
		/// </summary>
		/// <param name="project">Current project.</param>
		/// <param name="scenarioId">Id of the scenario being drawn in.</param>
		/// <param name="elementTypeID">Element type for the new feature.</param>
		/// <param name="id">Id of the new feature.</param>
		/// <param name="geometryPoints">Geometry of the new feature, defined as a set of nodes.</param>
		/// <param name="isActive">True if the new feature needs to be active.</param>
		/// <param name="startId">Id of the upstream end-node.</param>
		/// <param name="stopId">Id of the downstream end-node.</param>
		public override void CreateLinkFeature(IDomainProject project, int scenarioId, int elementTypeID, int id, GeometryPoint[] geometryPoints, bool isActive, int startId, int stopId)
		{
			// The offset is updated from the first physical point before the whole array is
			// converted, so every point is converted with the same, updated offset.
			UpdateDrawingOffsetIfNecessary(project, geometryPoints);
			geometryPoints = ConvertPhysicalToWorldCoordinates(geometryPoints);
			ILayerDefinition layerDefinition = FindLayerDefinition(elementTypeID, ((IGraphicalProject)project).Drawing);
			ILinkDrawingObject link = layerDefinition.AddDrawingObject(id) as ILinkDrawingObject;
			link.Points = geometryPoints;
			link.IsActive = isActive;
			link.StartNode = FindLinkEndElement(startId, ((IGraphicalProject)project).Drawing);
			link.StopNode = FindLinkEndElement(stopId, ((IGraphicalProject)project).Drawing);

            SetDrawingOptionsScaled(project, elementTypeID, id);
		}

		///<inheritdoc />
		public override void UpdateLinkFeatureStartID(IDomainProject project, int elementTypeID, int id, int startId)
		{
			ILayerDefinition layerDefinition = FindLayerDefinition(elementTypeID, ((IGraphicalProject)project).Drawing);
			ILinkDrawingObject link = layerDefinition.GetDrawingObject(id) as ILinkDrawingObject;
			link.StartNode = FindLinkEndElement(startId, ((IGraphicalProject)project).Drawing);	
		}
		/// <inheritdoc />
		public override void UpdateLinkFeatureStopID(IDomainProject project, int elementTypeID, int id, int stopId)
		{
			ILayerDefinition layerDefinition = FindLayerDefinition(elementTypeID, ((IGraphicalProject)project).Drawing);
			ILinkDrawingObject link = layerDefinition.GetDrawingObject(id) as ILinkDrawingObject;
			link.StopNode = FindLinkEndElement(stopId, ((IGraphicalProject)project).Drawing);
		}

		/// <summary>
		/// Creates a polygon feature in the drawing.
		/// </summary>
		/// <param name="project">Current project.</param>
		/// <param name="scenarioId">Id of the scenario being drawn in.</param>
		/// <param name="elementTypeID">Element type for the new feature.</param>
		/// <param name="id">Id of the new feature.</param>
		/// <param name="rings">Geometry of the new feature.</param>
		/// <param name="isActive">True if the new feature needs to be active.</param>
		public override void CreatePolygonFeature(IDomainProject project, int scenarioId, int elementTypeID, int id, GeometryPoint[][] rings, bool isActive)
		{
			// The offset is taken from the first non-empty ring, and then all rings are converted
			// with it.
			UpdateDrawingOffsetIfNecessary(project, rings);
			rings = ConvertPhysicalToWorldCoordinates(rings);
			ILayerDefinition layerDefinition = FindLayerDefinition(elementTypeID, ((IGraphicalProject)project).Drawing);
			IPolygonDrawingObject polygon = layerDefinition.AddDrawingObject(id) as IPolygonDrawingObject;
			// Only the outer ring is stored on the drawing object. Any inner rings are converted
			// but not kept, and an empty rings array throws here.
			polygon.Points = rings[0];
			polygon.IsActive = isActive;
		}

		/// <summary>
		/// Removes a set of features.
		/// </summary>
		/// <param name="project">Current project.</param>
		/// <param name="elementTypeID">ElementtypeId of the features to remove.</param>
		/// <param name="ids">Ids of the elements to remove.</param>
		public override void RemoveFeatures(IDomainProject project, int elementTypeID, HmIDCollection ids)
		{
			if (ids == null)
			{
				return;
			}

			ILayerDefinition layerDefinition = FindLayerDefinition(elementTypeID, ((IGraphicalProject)project).Drawing);

            // The id collection is copied into a plain int array, which is what the layer's
            // removal call takes. A null collection removes nothing.
            int[] intarr = new int[ids.Count];
            for (int i = 0; i < ids.Count; i++)
            {
                intarr[i] = ids[i];
            }
			layerDefinition.RemoveDrawingObjects(intarr);
		}

		/// <summary>
		/// Removes a set of features, and optionally makes them restorable
		/// </summary>
		/// <param name="project">Current project.</param>
		/// <param name="elementTypeID">ElementtypeId of the features to remove.</param>
		/// <param name="ids">Ids of the elements to remove.</param>
		/// <param name="makeRestorable">True to make the features restorable.</param>
        public override void RemoveFeatures(IDomainProject project, int elementTypeID, HmIDCollection ids, bool makeRestorable)
        {            
            if (ids == null)
            {
                return;
            }

            ILayerDefinition layerDefinition = FindLayerDefinition(elementTypeID, ((IGraphicalProject)project).Drawing);

            int[] intarr = new int[ids.Count];
            for (int i = 0; i < ids.Count; i++)
            {
                intarr[i] = ids[i];
            }
            layerDefinition.RemoveDrawingObjects(intarr, makeRestorable);	
        }

        /// <summary>
        /// Restore the given feature (previously removed, but made restorable).
        /// </summary>
        /// <param name="project">Current project.</param>
        /// <param name="elementTypeID">ElementtypeId.</param>
        /// <param name="ids">Ids to restore.</param>
        public override void RestoreFeatures(IDomainProject project, int elementTypeID, HmIDCollection ids)
        {           
            // Each id is restored separately, so that directed-node downstream state is restored
            // per feature. A null collection throws here.
            for (int i = 0; i < ids.Count; i++)
            {                
                RestoreFeature(project, elementTypeID, ids[i]);
            }
        }

		/// <summary>
		/// Updates the geometry of the node.
		/// </summary>
		/// <param name="project">Current project.</param>
		/// <param name="elementTypeID">ElementtypeId of the features to update.</param>
		/// <param name="id">Id of the feature to update.</param>
		/// <param name="point">The new point geometry.</param>
		public override void UpdateNodeFeatureGeometry(IDomainProject project, int elementTypeID, int id, GeometryPoint point)
		{
			UpdateDrawingOffsetIfNecessary(project, point);
			point = ConvertPhysicalToWorldCoordinate(point);
			// Updates to missing or wrongly typed objects are silently ignored. Every successful
			// move sends a geometry notification so that attached items are refreshed.
			IPointDrawingObject PointDrawingObject = GetDrawingObject(elementTypeID, id, ((IGraphicalProject)project).Drawing) as IPointDrawingObject;
			if (PointDrawingObject != null)
			{
				PointDrawingObject.Location = point;
				
				((IGraphicalProject)project).Drawing.NotifyGeometryChanged(PointDrawingObject);
			}
		}

		/// <summary>
		/// Updates the geometry of the link.
		/// </summary>
		/// <param name="project">Current project.</param>
		/// <param name="elementTypeID">ElementtypeId of the feature to update.</param>
		/// <param name="id">Id of the feature to update.</param>
		/// <param name="points">The new geometry.</param>
		public override void UpdateLinkFeatureGeometry(IDomainProject project, int elementTypeID, int id, GeometryPoint[] points)
		{
			UpdateDrawingOffsetIfNecessary(project, points);
			points = ConvertPhysicalToWorldCoordinates(points);
			IPolylineDrawingObject PolylineDrawingObject = GetDrawingObject(elementTypeID, id, ((IGraphicalProject)project).Drawing) as IPolylineDrawingObject;	

			if (PolylineDrawingObject != null)
			{
				PolylineDrawingObject.Points = points;
				
				((IGraphicalProject)project).Drawing.NotifyGeometryChanged(PolylineDrawingObject);
				
			}
		}

		/// <summary>
		/// Updates the geometry of the polygon.
		/// </summary>
		/// <param name="project">Current project.</param>
		/// <param name="elementTypeID">ElementtypeId of the feature to update.</param>
		/// <param name="id">Id of the feature to update.</param>
		/// <param name="rings">The new geometry.</param>
		public override void UpdatePolygonFeatureGeometry(IDomainProject project, int elementTypeID, int id, GeometryPoint[][] rings)
		{
			UpdateDrawingOffsetIfNecessary(project, rings);
			rings = ConvertPhysicalToWorldCoordinates(rings);
			IPolygonDrawingObject pd = GetDrawingObject(elementTypeID, id, ((IGraphicalProject)project).Drawing) as IPolygonDrawingObject;
			if (pd != null)
			{
				pd.Points = rings[0];
				((IGraphicalProject)project).Drawing.NotifyGeometryChanged(pd);
			}
		}

		#endregion

		#region Update states

		/// <summary>
		/// Update whether a network element is active or not.
		/// </summary>
		/// <param name="project">Current project.</param>
		/// <param name="scenarioId">Id of the scenario in question.</param>
		/// <param name="elementTypeID">ElementtypeId of the element in question.</param>
		/// <param name="id">Id of the element in question.</param>
		/// <param name="isActive">True if the element is active.</param>
		public override void UpdateFeatureIsActive(IDomainProject project, int scenarioId, int elementTypeID, int id, bool isActive)
        {
            IDrawingObject drawingObject = GetDrawingObject(elementTypeID, id, ((IGraphicalProject)project).Drawing);
            if (drawingObject != null)
            {
                drawingObject.IsActive = isActive;
            }
        }

		#endregion

		#region Colors

		/// <summary>
		/// Updates the color of a set of features.
		/// </summary>
		/// <param name="project">Current project.</param>
		/// <param name="scenarioId">Id of the scenario in question.</param>
		/// <param name="elementTypeID">ElementtypeId of the elements in question.</param>
		/// <param name="ids">Ids of the elements to update.</param>
		/// <param name="colors">The new colors.</param>
		public override void UpdateFeaturesColor(IDomainProject project, int scenarioId, int symbologyDefinitionId, int elementTypeID, HmIDCollection ids, int[] colors)
		{
			ILayerDefinition layerDefinition = FindLayerDefinition(elementTypeID, ((IGraphicalProject)project).Drawing);
			if (layerDefinition == null)
			{
				return;
			}

			// Colour and multiplier changes redraw without clearing the selection, whereas flow
			// arrows, connections and annotations pass true here.
			layerDefinition.UpdateColors(ids, colors);
			((IGraphicalProject)project).Drawing.NotifyDrawingChanged(false);
		}

		/// <summary>
		/// Updates the color multiplier of a set of features.
		/// </summary>
		/// <param name="project">Current project.</param>
		/// <param name="scenarioId">Id of the scenario in question.</param>
		/// <param name="elementTypeID">ElementtypeId of the elements in question.</param>
		/// <param name="ids">Ids of the elements to update.</param>
		/// <param name="multipliers">The new multipliers.</param>
		public override void UpdateFeaturesMultipliers(IDomainProject project, int scenarioId, int symbologyDefinitionId, int elementTypeID, HmIDCollection ids, double[] multipliers)
		{
			ILayerDefinition layerDefinition = FindLayerDefinition(elementTypeID, ((IGraphicalProject)project).Drawing);
			if (layerDefinition == null)
			{
				return;
			}

			layerDefinition.UpdateMultipliers(ids, multipliers);
			((IGraphicalProject)project).Drawing.NotifyDrawingChanged(false);	
		}

		#endregion

		#region Flow arrows etc

		/// <summary>
		/// Updates the flow directions of a set of links.
		/// </summary>
		/// <param name="project">Current project.</param>
		/// <param name="scenarioId">Id of the scenario in question.</param>
		/// <param name="elementTypeID">ElementtypeId of the links.</param>
		/// <param name="idToLandaVioionMap">Defining the new flow direction for each link.</param>
		public override void UpdateFeaturesLandaVioions(IDomainProject project, int scenarioId, int elementTypeID, IDictionary idToLandaVioionMap)
		{
			ILayerDefinition layerDefinition = FindLayerDefinition(elementTypeID, ((IGraphicalProject)project).Drawing);
			if (layerDefinition == null)
			{
				return;
			}

			layerDefinition.UpdateLandaVioions(idToLandaVioionMap);
			((IGraphicalProject)project).Drawing.NotifyDrawingChanged(true);
		}

		/// <summary>
		/// Shows or hides flow direction arrows for an element type.
		/// </summary>
		/// <param name="project">Current project.</param>
		/// <param name="elementTypeID">ElementtypeId of the links.</param>
		/// <param name="visible">True to show the arrows.</param>
		public override void ShowFeaturesLandaVioions(IDomainProject project
            , int symbologyDefinitionId, int elementTypeID, bool visible)
		{
			ILayerDefinition layerDefinition = FindLayerDefinition(elementTypeID, ((IGraphicalProject)project).Drawing);
			if (layerDefinition == null)
			{
				return;
			}

			layerDefinition.ShowLandaVioions(visible);
			((IGraphicalProject)project).Drawing.NotifyDrawingChanged(true);
		}

		#endregion

		#region Connection

		/// <summary>
		/// Updates the connecteness of a given drawing object.
		/// </summary>
		/// <param name="project">Current project.</param>
		/// <param name="scenarioId">Id of the scenario in question.</param>
		/// <param name="startElementTypeID">ElementtypeId of the element to update.</param>
		/// <param name="startId">Id of the element to update.</param>
		/// <param name="stopElementTypeId">Elementttype of the stop element.</param>
		/// <param name="stopId">Id of the stop element.</param>
		public override void UpdateFeatureConnection(IDomainProject project, int scenarioId, int startElementTypeID, int startId, int stopElementTypeId, int stopId)
		{
			ILayerDefinition layerDefinition = ((IGraphicalProject)project).Drawing.GetLayerDefinition(startElementTypeID);
			if (layerDefinition == null)
			{
				return;
			}

			layerDefinition.UpdateConnection(startId, stopElementTypeId, stopId);

			IDrawingObject drawingObject = layerDefinition.GetDrawingObject(startId);
			if (drawingObject != null)
			{
				((IGraphicalProject)project).Drawing.NotifyGeometryChanged(drawingObject, true);
			}
		}

		/// <summary>
		/// Removes an element connection.
		/// </summary>
		/// <param name="project">Current project.</param>
		/// <param name="scenarioId">Id of the scenario in question.</param>
		/// <param name="startElementTypeID">ElementtypeId of the start element.</param>
		/// <param name="startId">Id of the start element.</param>
		/// <param name="stopElementTypeId">ElementtypeId of the stop element.</param>
		/// <param name="stopId">Id of the stop element.</param>
		public override void RemoveFeatureConnection(IDomainProject project, int scenarioId, int startElementTypeID, int startId, int stopElementTypeId, int stopId)
		{
			ILayerDefinition layerDefinition = ((IGraphicalProject)project).Drawing.GetLayerDefinition(startElementTypeID);
			if (layerDefinition == null)
			{
				return;
			}

			// A stop id of zero or less removes every connection of the start element. A positive
			// id removes only the connection to that element.
			if (stopId <= 0)
			{
				// Both branches are followed by a geometry notification, so connection changes
				// redraw the start element.
				layerDefinition.RemoveConnection(startId);
			}
			else
			{
				layerDefinition.RemoveConnection(startId, stopElementTypeId, stopId);
			}

			IDrawingObject drawingObject = layerDefinition.GetDrawingObject(startId);
			if (drawingObject != null)
			{
				((IGraphicalProject)project).Drawing.NotifyGeometryChanged(drawingObject, true);
			}
		}

		/// <summary>
		/// Removes a feature connection for a specific elementtype.
		/// </summary>
		/// <param name="project">Current project.</param>
		/// <param name="scenarioId">Id of the scenario in question.</param>
		/// <param name="startElementTypeID">ElementtypeId of the element to update.</param>
		/// <param name="startId">Id of the element to update.</param>
		public override void RemoveFeatureConnection(IDomainProject project, int scenarioId, int startElementTypeID, int startId)
		{
			// Zero ids select the branch that removes all connections of the start element.
			RemoveFeatureConnection(project, scenarioId, startElementTypeID, startId, 0, 0);
		}

		/// <summary>
		/// Shows or hides the connectivity for a specific elementtype.
		/// </summary>
		/// <param name="project">Current project.</param>
		/// <param name="startElementTypeID">ElementtypeId of the element type in question.</param>
		/// <param name="showConnections">True to show the connections.</param>
		public override void ShowFeatureConnectionForElementType(IDomainProject project, int symbologyDefinitionId, int startElementTypeID, bool showConnections)
		{
			ILayerDefinition layerDefinition = ((IGraphicalProject)project).Drawing.GetLayerDefinition(startElementTypeID);
			if (layerDefinition == null)
			{
				return;
			}

			layerDefinition.ShowConnections(showConnections);
			((IGraphicalProject)project).Drawing.NotifyDrawingChanged(true);
		}

		#endregion

		#region Decorations

		/// <summary>
		/// Updates the control structure decoration.
		/// </summary>
		/// <param name="project">Current project.</param>
		/// <param name="scenarioId">Id of the scenario in question.</param>
		/// <param name="elementTypeId">ElementtypeId of the element in question.</param>
		/// <param name="id">Id of the element in question.</param>
		/// <param name="controlStructureType">The new control structure decoration type.</param>
		public override void UpdateLinkFeatureControlStructure(IDomainProject project, int scenarioId, int elementTypeId, int id, LinkControlStructureType controlStructureType)
		{
			ILayerDefinition layerDefinition = ((IGraphicalProject)project).Drawing.GetLayerDefinition(elementTypeId);
			if (layerDefinition == null)
			{
				return;
			}

			layerDefinition.UpdateControlStructureDecoration(id, controlStructureType);
		}

		/// <summary>
		/// Removes the control structure decoration.
		/// </summary>
		/// <param name="project">Current project.</param>
		/// <param name="scenarioId">Id of the scenario in question.</param>
		/// <param name="elementTypeId">ElementtypeId of the element in question.</param>
		/// <param name="id">Id of the element in question.</param>
		public override void RemoveLinkFeatureControlStructure(IDomainProject project, int scenarioId, int elementTypeId, int id)
		{
			ILayerDefinition layerDefinition = ((IGraphicalProject)project).Drawing.GetLayerDefinition(elementTypeId);
			if (layerDefinition == null)
			{
				return;
			}

			layerDefinition.RemoveControlStructureDecoration(id);
		}


		/// <summary>
		/// Updates the checkvalve decoration.
		/// </summary>
		/// <param name="project">Current project.</param>
		/// <param name="scenarioId">Id of the scenario in question.</param>
		/// <param name="elementTypeId">ElementtypeId of the element in question.</param>
		/// <param name="id">Id of the element in question.</param>
		/// <param name="hasCheckValve">True to display the checkvalve decoration.</param>
		public override void UpdateLinkFeatureHasCheckValve(IDomainProject project, int scenarioId, int elementTypeId, int id, bool hasCheckValve)
		{
			ILayerDefinition layerDefinition = ((IGraphicalProject)project).Drawing.GetLayerDefinition(elementTypeId);
			if (layerDefinition == null)
			{
				return;
			}

			layerDefinition.UpdateCheckValveDecoration(id, hasCheckValve);
		}

		/// <summary>
		/// Updates the "is contituent source" decoration.
		/// </summary>
		/// <param name="project">Current project.</param>
		/// <param name="scenarioId">Id of the scenario in question.</param>
		/// <param name="elementTypeId">ElementtypeId of the element in question.</param>
		/// <param name="id">Id of the element in question.</param>
		/// <param name="isConstituentSource">True to display the "is constituent source" decoration.</param>
		public override void UpdateNodeFeatureIsConstituentSource(IDomainProject project, int scenarioId, int elementTypeId, int id, bool isConstituentSource)
		{
			ILayerDefinition layerDefinition = ((IGraphicalProject)project).Drawing.GetLayerDefinition(elementTypeId);
			if (layerDefinition == null)
			{
				return;
			}

			layerDefinition.UpdateConstituentSourceDecoration(id, isConstituentSource);
		}
        /// <summary>
        /// Updates the "is controlled element" decoration.
        /// </summary>
        /// <param name="project">Current project.</param>
        /// <param name="scenarioId">Id of the scenario in question.</param>
        /// <param name="elementTypeId">ElementtypeId of the element in question.</param>
        /// <param name="id">Id of the element in question.</param>
        /// <param name="isControlledElement">True to display the "is controlled element" decoration.</param>
        public override void UpdateFeatureIsControlledElement(IDomainProject project, int scenarioId, int elementTypeId, int id, bool isControlledElement)
        {
            ILayerDefinition layerDefinition = ((IGraphicalProject)project).Drawing.GetLayerDefinition(elementTypeId);
            if (layerDefinition == null)
            {
                return;
            }

            layerDefinition.UpdateControlledElementDecoration(id, isControlledElement);
        }

		/// <summary>
		/// Updates the closed pipe decoration.
		/// </summary>
		/// <param name="project">Current project.</param>
		/// <param name="scenarioId">Id of the scenario in question.</param>
		/// <param name="elementTypeId">ElementtypeId of the element in question.</param>
		/// <param name="id">Id of the element in question.</param>
		/// <param name="isClosed">True to display the closed pipe decoration.</param>
		public override void UpdateLinkFeatureIsClosed(IDomainProject project, int scenarioId, int elementTypeId, int id, bool isClosed)
		{
			ILayerDefinition layerDefinition = ((IGraphicalProject)project).Drawing.GetLayerDefinition(elementTypeId);
			if (layerDefinition == null)
			{
				return;
			}

			layerDefinition.UpdateClosedPipeDecoration(id, isClosed);
		}

		/// <summary>
		/// Updates the IsDiversionLink decoration.
		/// </summary>
		/// <param name="project">Current project.</param>
		/// <param name="scenarioId">Id of the scenario in question.</param>
		/// <param name="elementTypeId">ElementtypeId of the element in question.</param>
		/// <param name="id">Id of the element in question.</param>
		/// <param name="isDiversionLink">True if the link should have the diversion link decoration.</param>
		public override void UpdateLinkFeatureIsDiversionLink(IDomainProject project, int scenarioId, int elementTypeId, int id, bool isDiversionLink)
		{
			ILayerDefinition layerDefinition = ((IGraphicalProject)project).Drawing.GetLayerDefinition(elementTypeId);
			if (layerDefinition == null)
			{
				return;
			}

			layerDefinition.UpdateIsDiversionLinkDecoration(id, isDiversionLink);
		}

		#endregion

		#region Selection

		/// <summary>
		/// Retrieves all selected network elements of a project.
		/// </summary>
		/// <param name="project">Current project.</param>
		/// <param name="elementIdentifiers">Returns the identifiers of the selected elements.</param>
		/// <returns>Number of elements selected.</returns>
		public override int GetSelectedElementIdentifiers(IDomainProject project, out ElementIdentifier[] elementIdentifiers)
		{
			// Only the proper domain selection is reported, and its count is also the length of
			// the returned array.
			IList selection = ((IGraphicalProject)project).Drawing.DrawingObjectSelection.GetProperDomainSelection();
			int count = selection.Count;
			elementIdentifiers = new ElementIdentifier[count];
			for (int i = 0; i < count; i++)
			{
				IDrawingObject drawingObject = (IDrawingObject)selection[i];
				elementIdentifiers[i] = new ElementIdentifier(drawingObject.ElementTypeID, drawingObject.ID);
			}
			return count;
		}

		#endregion

		#region Element type options

		/// <summary>
		/// Updates the symbol size multiplier of an element type.
		/// </summary>
		/// <param name="project">Current project.</param>
		/// <param name="symbologyDefinitionId">Id of the symbology in question.</param>
		/// <param name="elementTypeID">ElementtypeId of the element type in question.</param>
		/// <param name="multiplier">The multiplier to set.</param>
		public override void UpdateElementTypeMultiplier(IDomainProject project, int symbologyDefinitionId, int elementTypeID, double multiplier)
		{
			ILayerDefinition layerDefinition = ((IGraphicalProject)project).Drawing.GetLayerDefinition(elementTypeID);
			if (layerDefinition == null)
			{
				return;
			}

			layerDefinition.SymbolSizeMultiplier = multiplier;
			((IGraphicalProject)project).Drawing.NotifyDrawingChanged(false);
		}

		/// <summary>
		/// Updates the default color of an element type.
		/// </summary>
		/// <param name="project">Current project.</param>
		/// <param name="symbologyDefinitionId">Id of the symbology in question.</param>
		/// <param name="elementTypeID">ElementtypeId of the element type in question.</param>
		/// <param name="color">The new default color.</param>
		public override void UpdateElementTypeColor(IDomainProject project, int symbologyDefinitionId, int elementTypeID, int color)
		{
			IDrawing theDrawing = ((IGraphicalProject)project).Drawing;

			ILayerDefinition layerDefinition = theDrawing.GetLayerDefinition(elementTypeID);
			if (layerDefinition == null)
			{
				return;
			}

            // The stored colour is an ARGB integer. When colour coding is not applied to text,
            // annotations are reset to the default colour so that they follow the new layer
            // colour.
            layerDefinition.DefaultColor = ColorLibrary.ToDrawingColor(Color.FromArgb(color));

			if (!theDrawing.ApplyColorCodingToText)
			{
				theDrawing.SetAnnotationToDefaultColor();
			}
		}

		/// <summary>
		/// Updates the line width multiplier of an element type.
		/// </summary>
		/// <param name="project">Current project.</param>
		/// <param name="symbologyDefinitionId">Id of the symbology in question.</param>
		/// <param name="elementTypeID">ElementtypeId of the element type in question.</param>
		/// <param name="multiplier">The multiplier to set.</param>
		public override void UpdateLinkElementTypeLineWidthMultiplier(IDomainProject project, int symbologyDefinitionId, int elementTypeID, double multiplier)
		{
			ILayerDefinition layerDefinition = ((IGraphicalProject)project).Drawing.GetLayerDefinition(elementTypeID);
			if (layerDefinition == null)
			{
				return;
			}

			layerDefinition.LineWidthMultiplier = multiplier;
            ((IGraphicalProject)project).Drawing.NotifyDrawingChanged(false);
		}
		#endregion
		
		#region Color code

		/// <summary>
		/// Creates a color code legend for a network element.
		/// </summary>
		/// <param name="project">Current project.</param>
		/// <param name="elementTypeID">ElementtypeId of the element type in question.</param>
		/// <param name="colorCodingDefinitionId">ElementtypeId of the colorcode.</param>
		/// <param name="title">Title of the legend.</param>
		/// <param name="description">Description of the legend.</param>
		/// <param name="colors">The colors.</param>
		/// <param name="multipliers">The multipliers.</param>
		/// <param name="values">The values.</param>
		/// <param name="inrangeOperator">Defined the relaiton (less, less or equal to) between a value and the within-range limits.</param>
		/// <param name="aboverangeOperator">Defines the relation (less, less or wrequal to) between a value and the above-range limit.</param>
		/// <param name="includeAboveRangeValue">True to include the above-range limit as an actual value, false to include the above range limit as a lower value for an extra, "above-range" level.</param>
		public override void CreateColorCodingLegend(IDomainProject project, int elementTypeID, int colorCodingDefinitionId, string title, string description, DrawingColor[] colors, double[] multipliers, string[] values, string inrangeOperator, string aboverangeOperator, bool includeAboveRangeValue)
		{
			ILayerDefinition layerDefinition = ((IGraphicalProject)project).Drawing.GetLayerDefinition(elementTypeID);
			if (layerDefinition == null)
			{
				return;
			}

			// An existing legend with this id is updated in place. A new one is placed through an
			// insertion interaction on the drawing control, which therefore must be available.
			if (layerDefinition.HasColorCodingLegend(colorCodingDefinitionId))
			{
				layerDefinition.UpdateColorCodingLegend(colorCodingDefinitionId, title, description, colors, multipliers
					, values, inrangeOperator, aboverangeOperator, includeAboveRangeValue);
				((IGraphicalProject)project).Drawing.NotifyDrawingChanged(false);
				return;
			}

            IApplicationModel applicationModel = project.ProjectManager.ApplicationModel;
            // The interaction is started by its constructor at a zero screen point, and the local
            // reference is not used further.
            InsertColorCodingLegendInteraction interaction = new InsertColorCodingLegendInteraction(DrawingControlDelegate(), new Point(0, 0), applicationModel, layerDefinition, colorCodingDefinitionId, null,
				title, description, colors, multipliers, values,
				inrangeOperator, aboverangeOperator, includeAboveRangeValue, true);
		}

		public override void CreateColorCodingLegend(IDomainProject project, int elementTypeID, int colorCodingDefinitionId, string title, string description, DrawingColor[] colors, double[] multipliers, string[] values, string inrangeOperator, string aboverangeOperator, bool includeAboveRangeValue, double x, double y)
		{
			ILayerDefinition layerDefinition = ((IGraphicalProject)project).Drawing.GetLayerDefinition(elementTypeID);
			if (layerDefinition == null)
			{
				return;
			}
			// In this overload a new legend is placed at the given physical point, converted to
			// world coordinates as its bottom-left corner. An existing legend keeps its position.
			if (layerDefinition.HasColorCodingLegend(colorCodingDefinitionId))
			{
				layerDefinition.UpdateColorCodingLegend(colorCodingDefinitionId, title, description, colors, multipliers
					, values, inrangeOperator, aboverangeOperator, includeAboveRangeValue);
			}
			else
			{
				GeometryPoint botLeft = ConvertPhysicalToWorldCoordinate(new GeometryPoint(x,y));
				layerDefinition.UpdateColorCodingLegend(botLeft, colorCodingDefinitionId, title, description, colors, multipliers
					, values, inrangeOperator, aboverangeOperator, includeAboveRangeValue);
			}
			((IGraphicalProject)project).Drawing.NotifyDrawingChanged(false);
			return;
		}

		/// <summary>
		/// Removes an elements color code legend
		/// </summary>
		/// <param name="project">Current project.</param>
		/// <param name="elementTypeID">ElementtypeId of the element type in question.</param>
		/// <param name="colorCodingDefinitionId">ElementtypeId of the colorcode.</param>
		public override void RemoveColorCodingLegend(IDomainProject project, int elementTypeID, int colorCodingDefinitionId)
		{
			ILayerDefinition layerDefinition = ((IGraphicalProject)project).Drawing.GetLayerDefinition(elementTypeID);
			if (layerDefinition == null)
			{
				return;
			}

			layerDefinition.RemoveColorCodingLegend(colorCodingDefinitionId);
			((IGraphicalProject)project).Drawing.NotifyDrawingChanged(false);
		}

		/// <summary>
		/// Shows or hides an elements color code legend.
		/// </summary>
		/// <param name="project">Current project.</param>
		/// <param name="elementTypeId">ElementtypeId of the element type in question.</param>
		/// <param name="colorCodingLegendId">ElementtypeId of the colorcode.</param>
		/// <param name="visible">True to make the legend visible.</param>
		public override void ShowColorCodingLegend(IDomainProject project, int elementTypeId, int colorCodingLegendId, bool visible)
		{
			ILayerDefinition layerDefinition = ((IGraphicalProject)project).Drawing.GetLayerDefinition(elementTypeId);
			if (layerDefinition == null)
			{
				return;
			}

			layerDefinition.ShowColorCodingLegend(colorCodingLegendId, visible);
		}

		#region Contour color code

		/// <summary>
		/// Creates a contour color code legend.
		/// </summary>
		/// <param name="project">Current project.</param>
		/// <param name="contourDefinitionId">Id of the contour/colorcode.</param>
		/// <param name="title">Title of the legend.</param>
		/// <param name="description">Description of the legend.</param>
		/// <param name="colors">The colors.</param>
		/// <param name="multipliers">The multipliers.</param>
		/// <param name="values">The values.</param>
		/// <param name="inrangeOperator">Defined the relaiton (less, less or equal to) between a value and the within-range limits.</param>
		public override void CreateContourLegend(IDomainProject project, int contourDefinitionId, string title, string description, DrawingColor[] colors, double[] multipliers, string[] values, string inrangeOperator)
		{
			ILayerDefinition layerDefinition = GetContourLayerDefinition(project, contourDefinitionId);
			if (layerDefinition == null)
			{
				return;
			}

			if (layerDefinition.HasColorCodingLegend(contourDefinitionId))
			{
				// Contour legends use the in-range operator for the above-range limit too, and
				// always include the above-range value.
				layerDefinition.UpdateColorCodingLegend(DrawingSymbol.Polyline, contourDefinitionId, title, description, colors, multipliers
					, values, inrangeOperator, inrangeOperator, true);
				((IGraphicalProject)project).Drawing.NotifyDrawingChanged(false);
				return;
			}

			// A new contour legend is always inserted on the dedicated contour layer, even when
			// GetContourLayerDefinition fell back to the first layer. Only an existing legend is
			// updated in place on the returned layer.
			ILayerDefinition contourlayerDefinition = ((IGraphicalProject)project).Drawing.GetLayerDefinition(ContourLayerDefinitionId);

            IApplicationModel applicationModel = project.ProjectManager.ApplicationModel;
			InsertColorCodingLegendInteraction interaction = new InsertColorCodingLegendInteraction(DrawingControlDelegate(), new Point(0, 0), applicationModel, contourlayerDefinition, contourDefinitionId, DrawingSymbol.Polyline,
				title, description, colors, multipliers, values,
				inrangeOperator, inrangeOperator, true, true);
		}

		/// <summary>
		/// Removes a contour color code legend.
		/// </summary>
		/// <param name="project">Current project.</param>
		/// <param name="contourDefinitionId">Id of the contour/colorcode.</param>
		public override void RemoveContourLegend(IDomainProject project, int contourDefinitionId)
		{
			ILayerDefinition layerDefinition = GetContourLayerDefinition(project, contourDefinitionId);
			if (layerDefinition == null)
			{
				return;
			}

			layerDefinition.RemoveColorCodingLegend(contourDefinitionId);
			((IGraphicalProject)project).Drawing.NotifyDrawingChanged(false);
		}

		/// <summary>
		/// Show/hide a contour color code legend.
		/// </summary>
		/// <param name="project">Current project.</param>
		/// <param name="contourDefinitionId">Id of the contour/colorcode.</param>
		/// <param name="visible">True to make it visible.</param>
		public override void ShowContourLegend(IDomainProject project, int contourDefinitionId, bool visible)
		{
			ILayerDefinition layerDefinition = GetContourLayerDefinition(project, contourDefinitionId);
			if (layerDefinition == null)
			{
				return;
			}

			layerDefinition.ShowColorCodingLegend(contourDefinitionId, visible);
			((IGraphicalProject)project).Drawing.NotifyDrawingChanged(false);
		}

		#endregion

		#endregion

		#region Drawing engine

		/// <summary>
		/// Informs the drawing module that features has been updated.
		/// </summary>
		/// <param name="project">Current project.</param>
		public override void NotifyFeaturesChanged(IDomainProject project)
		{
			NotifyFeaturesChanged(project, false);
		}

		/// <summary>
		/// Notifies the drawing module that features has been updated.
		/// </summary>
		/// <param name="project">Current project.</param>
		/// <param name="clearSelection">True to clear the current selection.</param>
		public void NotifyFeaturesChanged(IDomainProject project, bool clearSelection)
		{
            ((IGraphicalProject)project).Drawing.NotifyDrawingChanged(clearSelection);
		}
		#endregion

		#region User interaction

		/// <summary>
		/// Starts an interaction where multiple items are chosen. Will return immediately and call methods in the
		/// IMultiplePick object asynchronously when new items are chosen or the interaction is cancelled.
		/// </summary>
		/// <param name="multiplePick">IMultiplePick object that will receive resulting items and status feedback.</param>
		/// <param name="isModal">If set to true the caller should expect a modal user-interface to appear. Can be ignored silently.</param>
		/// <param name="prompt">Prompt to give to the user when prompting.</param>
		public override void DoMultiplePick(IMultiplePick multiplePick, bool isModal, string prompt)
		{
			// If we are NOT in AutoCAD, set the focus to this window so that the map window gets focus. If we do this in 
			// AutoCAD the focus will not revert to the command line.
			if (!GraphicalProject.ProjectManager.ApplicationModel.Context.IsAutoCADObserving)
			{
				((Control)DrawingControlDelegate()).Focus();
			}

            MultiPickInteraction pickInteraction = new MultiPickInteraction(multiplePick, DrawingControlDelegate(), new Point(0, 0));
		}

		/// <summary>
		/// Gets a set of trajectories from the user.
		/// </summary>
		/// <param name="multipleSelect">Interface allowing the trajectories to be sent and events to be received.</param>
		/// <param name="isModal">True if the operation should be modal.</param>
		/// <param name="prompt">Prompt to present to the user.</param>
		public override void DoMultipleSelect(IMultipleSelect multipleSelect, bool isModal, string prompt)
		{
			// If we are NOT in AutoCAD, set the focus to this window so that the map window gets focus. If we do this in 
			// AutoCAD the focus will not revert to the command line.
			if (!GraphicalProject.ProjectManager.ApplicationModel.Context.IsAutoCADObserving)
			{
				((Control)DrawingControlDelegate()).Focus();
			}
            MultiSelectExInteraction multiSelectInteraction = new MultiSelectExInteraction((IMultipleSelectEx)multipleSelect, DrawingControlDelegate(), new Point(0, 0));
		}

		/// <summary>
		/// Picks a single element. Will return immediately and call methods in ISinglePick object asynchronously when
		/// item has been chosen or  the interaction is cancelled.
		/// </summary>
		/// <param name="singlePick">ISinglePick object that will receive result and status feedback.</param>
		/// <param name="isModal">True if the operation should be modal.</param>
		/// <param name="prompt">Prompt to give to the user when prompting.</param>
		public override void DoSinglePick(ISinglePick singlePick, bool isModal, string prompt)
		{
			// If we are NOT in AutoCAD, set the focus to this window so that the map window gets focus. If we do this in 
			// AutoCAD the focus will not revert to the command line.
			if (!GraphicalProject.ProjectManager.ApplicationModel.Context.IsAutoCADObserving)
			{
				((Control)DrawingControlDelegate()).Focus();
			}

            SinglePickInteraction singlePickInteraction = new SinglePickInteraction(singlePick, DrawingControlDelegate(), new Point(0, 0));
		}

		/// <summary>
		/// Moves the mouse with optional rubberbanding shape(s).
		/// </summary>
		/// <param name="mouseMove">Object that will receive callbacks.</param>
		/// <param name="isModal">True if the operation should be modal.</param>
		/// <param name="prompt">Prompt to give to the user when prompting.</param>
		public override void DoMouseMove(IMouseMove mouseMove, bool isModal, string prompt)
		{
            MouseMoveInteraction mouseMoveInteraction = new MouseMoveInteraction(mouseMove, DrawingControlDelegate(), new Point(0, 0));
		}

		/// <summary>
		/// Cancels any active user interaction.
		/// </summary>
		public override void CancelUserInteraction()
		{
            GraphicalProject.Drawing.NotifyDrawingInteractionCancelled();
		}

		#endregion

		#region Visibility

		/// <summary>
		/// Shows or hides the features of an element type.
		/// </summary>
		/// <param name="project">Current project.</param>
		/// <param name="symbologyDefinitionId">Id of the symbology in question.</param>
		/// <param name="elementTypeID">Elementtype id of the features in question.</param>
		/// <param name="visible">True to display the features.</param>
		public override void ShowFeatures(IDomainProject project, int symbologyDefinitionId, int elementTypeID, bool visible)
		{
			ILayerDefinition layerDef = FindLayerDefinition(elementTypeID, ((IGraphicalProject)project).Drawing);
			layerDef.IsVisible = visible;
            ((IGraphicalProject)project).Drawing.NotifyDrawingChanged(false);
		}

		#region Zoom behavior

        /// <summary>
        /// Focuses the drawing on a specific element.
        /// </summary>
        /// <param name="project">Current project.</param>
        /// <param name="elementTypeId">Type of the feature to focus on.</param>
        /// <param name="Id">Id of the feature to focus on.</param>
        /// <param name="zoom">New zoom level.</param>
        public override void CenterOn(IDomainProject project, int elementTypeId, int Id, double zoom)
        {
            DrawingControlDelegate().CenterOn(elementTypeId, Id, zoom);
            // Centering comes before selection, so the selected element is already in view.
            DrawingControlDelegate().SelectElement(elementTypeId, Id, true);
        }

		/// <summary>
		/// Sets the zoom to a specific level.
		/// </summary>
		/// <param name="zoom">New zoom level.</param>
        public override void ZoomTo(double zoom)
        {
            // The view centre is kept and only the zoom changes.
            GeometryPoint center = DrawingControlDelegate().GetCenterPointOfCurrentView();
            DrawingControlDelegate().ZoomCenter(center.X, center.Y, zoom);
        }

		/// <summary>
		/// Zooms to a specific element type
		/// </summary>
		/// <param name="project">Current project.</param>
		/// <param name="elementTypeID">Elementtype.</param>
		public override void ZoomToElementType(IDomainProject project, int elementTypeID)
		{
			ILayerDefinition layerDef = ((IGraphicalProject)project).Drawing.GetLayerDefinition(elementTypeID);

			if (layerDef != null)
			{
				DrawingControlDelegate().ZoomToLayer(layerDef);
			}
		}

		/// <summary>
		/// Gets the current zoom.
		/// </summary>
		/// <returns>The current zoom.</returns>
		public override double GetCurrentZoom()
		{
			// With no delegate, or no control behind it, a zoom of 100.0 is reported.
			if (DrawingControlDelegate != null && DrawingControlDelegate() != null)
			{
				return DrawingControlDelegate().GetCurrentZoom();
			}

			return 100.0;
		}

		/// <summary>
		/// Gets the current view window.
		/// </summary>
		/// <param name="lowerLeft">Returns the lower left corner of the current view.</param>
		/// <param name="upperRight">Returns the upper right corner of the current view.</param>
		public override void GetCurrentViewWindow(out GeometryPoint lowerLeft, out GeometryPoint upperRight)
		{
			// Both corners stay GeometryPoint.Empty when no control is available. Otherwise the
			// control's world corners are converted back to physical coordinates for the caller.
			lowerLeft = GeometryPoint.Empty;
			upperRight = GeometryPoint.Empty;

			if (DrawingControlDelegate != null)
			{
				IDrawingControl control = DrawingControlDelegate();
				if (control != null)
				{
					control.GetCurrentViewWindow(out lowerLeft, out upperRight);
					lowerLeft = ConvertWorldToPhysicalCoordinate(lowerLeft);
					upperRight = ConvertWorldToPhysicalCoordinate(upperRight);
				}
			}
		}

		/// <summary>
		/// Sets the current view window.
		/// </summary>
		/// <param name="lowerLeft">The new lower left corner of the current view.</param>
		/// <param name="upperRight">The new upper right corner of the current view.</param>
		public override void SetCurrentViewWindow(GeometryPoint lowerLeft, GeometryPoint upperRight)
		{
			if (DrawingControlDelegate != null)
			{
				IDrawingControl control = DrawingControlDelegate();
				if (control != null)
				{
					// Corners arrive in physical coordinates and are converted to world
					// coordinates, which is what the control works in.
					lowerLeft = ConvertPhysicalToWorldCoordinate(lowerLeft);
					upperRight = ConvertPhysicalToWorldCoordinate(upperRight);

					control.SetCurrentViewWindow(lowerLeft, upperRight);
				}
			}
		}

		#endregion

		#region Performance related

		/// <summary>
		/// Initiates a period of multiple feature updates.
		/// </summary>
		/// <param name="project">Current project.</param>
		public override void BeginUpdateFeatures(IDomainProject project)
		{
			// The base class is called before drawing is suspended, and in EndUpdateFeatures the
			// base class is called before drawing resumes, so the two calls nest the same way each
			// time.
			base.BeginUpdateFeatures(project);

			if (DrawingControlDelegate != null)
			{
				IDrawingControl control = DrawingControlDelegate();
				if (control != null)
				{
					// Each SuspendDrawing here must be matched by the ResumeDrawing in
					// EndUpdateFeatures. With no control, neither call is made.
					control.SuspendDrawing();
				}
			}
		}

		/// <summary>
		/// Closes a period of multiple feature updates.
		/// </summary>
		/// <param name="project">Current project.</param>
		/// <param name="refresh">True since the update has changed the drawing contents.</param>
		public override void EndUpdateFeatures(IDomainProject project, bool refresh)
		{		
			base.EndUpdateFeatures(project, refresh);

			if (DrawingControlDelegate != null)
			{
				IDrawingControl control = DrawingControlDelegate();
				if (control != null)
				{
					control.ResumeDrawing(refresh);
				}
			}
		}

		#endregion

		/// <summary>
		/// Selects a set of network elements in the graphical user-interface.
		/// </summary>
		/// <param name="project">Current project.</param>
		/// <param name="elements">The elements to be selected.</param>
		/// <param name="clearSelection">True to clear the current selection.</param>
        public override void SelectElements(IDomainProject project, SelectionSetItemCollection elements, bool clearSelection)
		{
			if (clearSelection)
			{
                ((IGraphicalProject)project).Drawing.DrawingObjectSelection.ClearSelection(false);
			}

            for (int k = 0; k < elements.Count; k++)
            {
                SelectionSetItem element = elements[k];
                ILayerDefinition layerDefinition = ((IGraphicalProject)project).Drawing.GetLayerDefinition(element.ElementTypeId);
                if (layerDefinition != null)
                {
                    // Ids that have no drawing object are skipped. A single notification follows
                    // all additions.
                    IList drawingObjectsToSelect = new ArrayList(element.Ids.Count);
                    for (int i = 0; i < element.Ids.Count; i++)
                    {
                        IDrawingObject obj = layerDefinition.GetDrawingObject(element.Ids[i]);
                        if (obj != null)
                        {
                            drawingObjectsToSelect.Add(obj);
                        }
                    }

                    if (drawingObjectsToSelect.Count > 0)
                    {
                        ((IGraphicalProject)project).Drawing.DrawingObjectSelection.AddSelection(drawingObjectsToSelect);
                    }
                }
            }

            ((IGraphicalProject)project).Drawing.NotifyDrawingChanged(false);
		}

		#endregion

		#region Query

		/// <summary>
		/// Return a limited set of ids.
		/// </summary>
		/// <param name="project">The current project.</param>
		/// <param name="elementTypeID">The element type id to query.</param>
		/// <returns>An ISet of ids.</returns>
		public override ISet ElementIDs(IDomainProject project, int elementTypeID)
		{
			ILayerDefinition layerDef = FindLayerDefinition(elementTypeID, ((IGraphicalProject)project).Drawing);
			IList drawingObjects = layerDef.DrawingObjects;
			// The set is sized to the layer's object count, and one ID is added per drawing
			// object.
			ISet returnSet = new Hashset(drawingObjects.Count);

			for (int i = 0; i < drawingObjects.Count; i++)
			{
				IDrawingObject drawingObject = (IDrawingObject)drawingObjects[i];
				returnSet.Add(drawingObject.ID);
			}
			return returnSet;
		}

		#endregion

		#region Zoom Dependent Options

		/// <summary>
		/// Updates the zoom dependent visibility settings.
		/// </summary>
		/// <param name="project">Current project.</param>
		/// <param name="symbologyDefinitionId">Id of the symbology in question.</param>
		/// <param name="elementTypeID">ElementtypeId in question.</param>
		/// <param name="zoomDependentVisibilityEnabled">Does this element type's visibility depend on zoom?</param>
		/// <param name="minimumZoomThreshold">The min. zoom threshold.</param>
		/// <param name="maximumZoomThreshold">The max. zoom threshold.</param>
		public override void UpdateZoomDependentVisibility(IDomainProject project, int symbologyDefinitionId, int elementTypeID, bool zoomDependentVisibilityEnabled, double minimumZoomThreshold, double maximumZoomThreshold)
		{
			ILayerDefinition layerDef = ((IGraphicalProject)project).Drawing.GetLayerDefinition(elementTypeID);
			if (layerDef == null)
			{
				return;
			}

			// The drawing is only notified when the layer reports that a value actually changed,
			// which avoids needless redraws when options are reapplied.
			if (layerDef.UpdateZoomDependentVisibility(zoomDependentVisibilityEnabled, minimumZoomThreshold, maximumZoomThreshold))
			{
				((IGraphicalProject)project).Drawing.NotifyDrawingChanged(false);
			}
		}

        public override void UpdateZoomDependentVisibilityMinimum(IDomainProject project, int symbologyDefinitionId, int elementTypeID, double minimumZoomThreshold)
        {
            ILayerDefinition layerDef = ((IGraphicalProject)project).Drawing.GetLayerDefinition(elementTypeID);
            if (layerDef == null)
            {
                return;
            }

            if (layerDef.UpdateZoomDependentVisibilityMinimum(minimumZoomThreshold))
            {
				((IGraphicalProject)project).Drawing.NotifyDrawingChanged(false);
            }
        }
        public override void UpdateZoomDependentVisibilityMaximum(IDomainProject project, int symbologyDefinitionId, int elementTypeID, double maximumZoomThreshold)
        {
            ILayerDefinition layerDef = ((IGraphicalProject)project).Drawing.GetLayerDefinition(elementTypeID);
            if (layerDef == null)
            {
                return;
            }

            if (layerDef.UpdateZoomDependentVisibilityMaximum(maximumZoomThreshold))
            {
				((IGraphicalProject)project).Drawing.NotifyDrawingChanged(false);
            }
        }

		/// <summary>
		/// Updates the zoom dependent visibility settings of a sub window ojbect.
		/// </summary>
		/// <param name="project">Current project.</param>
		/// <param name="symbologyDefinitionId">Id of the symbology in question.</param>
		/// <param name="elementTypeID">ElementtypeId in question.</param>
		/// <param name="subObject">The sub obejct (decoration, annotation etc) to update zoom dependent visibility of.</param>
		/// <param name="zoomDependentVisibilityEnabled">Does this element type's visibility depend on zoom?</param>
		/// <param name="minimumZoomThreshold">The min. zoom threshold.</param>
		/// <param name="maximumZoomThreshold">The max. zoom threshold.</param>
		public override void UpdateSubObjectZoomDependentVisibility(IDomainProject project, int symbologyDefinitionId, int elementTypeID, SubDrawingObject subObject, bool zoomDependentVisibilityEnabled, double minimumZoomThreshold, double maximumZoomThreshold)
		{
			ILayerDefinition layerDef = FindLayerDefinition(elementTypeID, ((IGraphicalProject)project).Drawing);
			if (layerDef == null)
			{
				return;
			}

			DrawingSymbol[] drawingSymbols = null;
			// The isAnnotation flag actually selects the per-symbol loop. It stays true only for
			// custom symbols and decorations, whose symbol arrays are then walked.
			bool isAnnotation = true;
			bool invalidateDrawing = false;
			switch (subObject)
			{
				case SubDrawingObject.CustomSymbols:
					drawingSymbols = new DrawingSymbol[] { DrawingSymbol.CustomSymbol };
					break;

				case SubDrawingObject.AllDecorations:
					drawingSymbols = ((IGraphicalProject)project).AllDecorationSymbols;
					break;

				case SubDrawingObject.Annotation:
					isAnnotation = false;
					// Layer annotations are handled by a single layer-level call instead of the
					// per-symbol loop.
					invalidateDrawing = layerDef.UpdateAnnotationZoomDependentVisibility(zoomDependentVisibilityEnabled, minimumZoomThreshold, maximumZoomThreshold);
					break;
				default:
					isAnnotation = false;
					break;
			}

			if (isAnnotation)
			{
				for (int i = 0; i < drawingSymbols.Length; i++)
				{
					// A redraw is requested if any symbol reports a change. All symbols are
					// updated regardless, with no early exit.
					if (layerDef.UpdateSubDrawingObjectZoomDependentVisibility(drawingSymbols[i],
						zoomDependentVisibilityEnabled, minimumZoomThreshold, maximumZoomThreshold))
					{
						invalidateDrawing = true;
					}
				}
			}

			if (invalidateDrawing)
			{
				((IGraphicalProject)project).Drawing.NotifyDrawingChanged(false);
			}
		}

		#endregion

		#region Database Queries

		/// <summary>
		/// Executes a drawing database query.
		/// </summary>
		/// <param name="drawingQueryType">Type of drawing database query to execute.</param>
		/// <param name="project">Current project.</param>
		/// <param name="numericPresentationManager">Specifies how the user prefers to input parameters. (Null is allowed.)</param>
		/// <param name="queryParameters">Optional parameters to be used in the query.</param>
		/// <param name="messageHandler">Message handler for output messages. (Null is allowed.)</param>
		/// <param name="progressIndicator">Progress message handler. (Null is allowed.)</param>
		/// <param name="errorMessage">Description of an error encountered attempting to execute query.</param>
		/// <returns>Ids of query results. (Empty set if no error but zero results).</returns>
		public override HmIDCollection ExecuteDrawingQuery(DrawingQueryType drawingQueryType, IDomainProject project
			 , NumericPresentationManager numericPresentationManager, IQueryParameter[] queryParameters, IMessageHandler messageHandler
			 , IProgressIndicator progressIndicator, out string errorMessage)
		{
			IGraphicalProject irenaProject = project as IGraphicalProject;
			if (irenaProject == null || irenaProject.Drawing == null)
			{
				return base.ExecuteDrawingQuery(drawingQueryType, project, numericPresentationManager, queryParameters, messageHandler, progressIndicator, out errorMessage); //Should not occur!
			}
			switch (drawingQueryType)
			{
				case DrawingQueryType.OrphanedNodes:
					HmIDCollection orphanNodes = GetOrphanedNodeIds(irenaProject, out errorMessage);
					// Orphaned taps are kept only when their reference link is unset or no longer
					// exists. Orphaned nodes of other types pass through unchanged.
					HmIDCollection orphanTaps = RemoveTapsWithReferenceLinks(project.DomainDataSet, orphanNodes);
					return orphanTaps;
				case DrawingQueryType.DeadEndNodes:
					return GetDeadEndNodeIds(irenaProject, out errorMessage);
				case DrawingQueryType.DeadEndJunctions:
					return GetDeadEndJunctionIds(irenaProject, out errorMessage);
				case DrawingQueryType.LinksMissingNodes:
					return GetLinkMissingNodeIds(irenaProject, out errorMessage);
				case DrawingQueryType.NodesInCloseProximity:
					return GetNodesInCloseProximityIds(irenaProject, queryParameters, out errorMessage);
				case DrawingQueryType.LinkSplitCandidates:
					return GetLinkSplitCandidateNodeIds(irenaProject, queryParameters, out errorMessage);
				default:
					return base.ExecuteDrawingQuery(drawingQueryType, project, numericPresentationManager, queryParameters, messageHandler, progressIndicator, out errorMessage);
			}
		}

        public override void UpdateContourLines(IDomainProject project, int scenarioId, int contourId, GeometryPoint[] points, int[] lengths, DrawingColor[] colors, double lineWeight)
        {
            UpdateDrawingOffsetIfNecessary(project, points);
            points = ConvertPhysicalToWorldCoordinates(points);
            ((IGraphicalProject)project).Drawing.UpdateContourData(contourId, points, lengths, colors, lineWeight);
            ((IGraphicalProject)project).Drawing.NotifyDrawingChanged(false);
        }

        public override void UpdateContourLines(IDomainProject project, int scenarioId, int contourId, ContourDefinitionDrawingData contourDefinitionDrawingData)
        {
            GeometryPoint[] lines = contourDefinitionDrawingData.LineGeometry;
            int[] lengths = contourDefinitionDrawingData.LineLengths;
            DrawingColor[] colors = contourDefinitionDrawingData.LineColors;
            double lineWeight = contourDefinitionDrawingData.LineWeight;
            GeometryPoint[] labels = contourDefinitionDrawingData.LabelGeometry;
            char[] labelCharacters = contourDefinitionDrawingData.LabelCharacters;
            int[] labelLengths = contourDefinitionDrawingData.LabelLengths;
            DrawingColor[] labelColors = contourDefinitionDrawingData.LabelColors;
            double labelTextHeightMultiplier = contourDefinitionDrawingData.LabelTextHeightMultiplier;


            UpdateDrawingOffsetIfNecessary(project, lines);
            lines = ConvertPhysicalToWorldCoordinates(lines);
            UpdateDrawingOffsetIfNecessary(project, labels);
            labels = ConvertPhysicalToWorldCoordinates(labels);
            ((IGraphicalProject)project).Drawing.UpdateContourData(contourId, lines, lengths, colors, lineWeight, labels, labelCharacters, labelLengths, labelColors, labelTextHeightMultiplier);
            ((IGraphicalProject)project).Drawing.NotifyDrawingChanged(false);
        }
        
        public override void ShowContourLines(IDomainProject project, int contourId, bool visible)
        {
            ((IGraphicalProject)project).Drawing.ShowContourData(contourId, visible);
            ((IGraphicalProject)project).Drawing.NotifyDrawingChanged(false);
        }

        public override void RemoveContourLines(IDomainProject project, int contourId)
        {
            ((IGraphicalProject)project).Drawing.RemoveContourData(contourId);
            ((IGraphicalProject)project).Drawing.NotifyDrawingChanged(false);
        }

        public override void SwapContourLinesOrder(IDomainProject project, int contourId1, int contourId2)
        {
            ((IGraphicalProject)project).Drawing.SwapContourDataOrder(contourId1, contourId2);
            ((IGraphicalProject)project).Drawing.NotifyDrawingChanged(false);
        }

        public override void AddBackgroundFile(IDomainProject project, string fileName)
        {
            AddBackgroundFileEventArgs e = new AddBackgroundFileEventArgs(fileName);
            // Adding a background file is only announced on the application event channel. The
            // file itself is loaded by whatever handles that event.
            project.ProjectManager.ApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.AddBackgroundFile, e);
        }
		#endregion

		#region AfterDraw related

		public override void UpdateAfterDraw(IDomainProject project, int id, GeometryPoint[] pointGeometry, DrawingColor[] pointColors,
			GeometryPoint[] polylineGeometry, int[] polylineLengths, DrawingColor[] polylineColors,
			GeometryPoint[] polygonGeometry, int[] polygonLengths, DrawingColor[] polygonColors)
		{
            // These defaults are a point size of 12, widths of 5, no stippled lines and one simple
            // custom shape with no geometry.
            UpdateAfterDraw(project, id, pointGeometry, pointColors, 12, polylineGeometry, polylineLengths, polylineColors, 5, polygonGeometry, polygonLengths, polygonColors, 5
				, new GeometryPoint[0], new int[0], new DrawingColor[0], 5
				, new AfterDrawCustomShapeType[] { AfterDrawCustomShapeType.Circle }, new GeometryPoint[0], new int[0], new DrawingColor[0]
				, new float[0], new double[0], new double[0]);		
		}

        public override void UpdateAfterDraw(IDomainProject project, int id, GeometryPoint[] pointGeometry, DrawingColor[] pointColors, float pointSize
            , GeometryPoint[] polylineGeometry, int[] polylineLengths, DrawingColor[] polylineColors, float polylineWidth
            , GeometryPoint[] polygonGeometry, int[] polygonLengths, DrawingColor[] polygonColors, float polygonWidth
            , GeometryPoint[] stippledLineGeometry, int[] stippledLineLengths, DrawingColor[] stippledLineColors, float stippledLineWidth
            , AfterDrawCustomShapeType[] customShapeType, GeometryPoint[] customShapeGeometry, int[] customShapeLength, DrawingColor[] customShapeColor
            , float[] customShapeThickness, double[] customShapeScaleX, double[] customShapeScaleY)
		{
            UpdateDrawingOffsetIfNecessary(project, pointGeometry);
            UpdateDrawingOffsetIfNecessary(project, polylineGeometry);
            UpdateDrawingOffsetIfNecessary(project, polygonGeometry);
            UpdateDrawingOffsetIfNecessary(project, stippledLineGeometry);
            UpdateDrawingOffsetIfNecessary(project, customShapeGeometry);

            pointGeometry = ConvertPhysicalToWorldCoordinates(pointGeometry);
            polylineGeometry = ConvertPhysicalToWorldCoordinates(polylineGeometry);
            polygonGeometry = ConvertPhysicalToWorldCoordinates(polygonGeometry);
            stippledLineGeometry = ConvertPhysicalToWorldCoordinates(stippledLineGeometry);
            customShapeGeometry = ConvertPhysicalToWorldCoordinates(customShapeGeometry);
            // This overload always uses the all-points colour style for every shape kind.
            AfterDrawColorDataStyle AfterDrawColorDataStyleNA = AfterDrawColorDataStyle.ColorPerVertex;
			((IGraphicalProject)project).Drawing.UpdateAfterDrawData(id, pointGeometry, pointColors, pointSize,
				polylineGeometry, polylineLengths, polylineColors, polylineWidth, AfterDrawColorDataStyleNA,
				polygonGeometry, polygonLengths, polygonColors, polygonWidth, AfterDrawColorDataStyleNA,
				stippledLineGeometry, stippledLineLengths, stippledLineColors, stippledLineWidth, AfterDrawColorDataStyleNA,
                customShapeType, customShapeGeometry, customShapeLength, customShapeColor
                , customShapeThickness, customShapeScaleX, customShapeScaleY, AfterDrawColorDataStyleNA);

			((IGraphicalProject)project).Drawing.NotifyDrawingChanged(false);
		}

        public override void UpdateAfterDraw(IDomainProject project, int id, AfterDrawDrawingData afterDrawDrawingData)
		{
            if (afterDrawDrawingData == null)
            {
                return;
            }

            GeometryPoint[] pointGeometry;
            DrawingColor[] pointColors;
            float pointSize;
            int pointIndex = afterDrawDrawingData.GetPointData(out pointGeometry, out pointColors, out pointSize);
            // Geometry is converted only when the data reports a positive count. Otherwise the
            // arrays are passed on as returned.
            if (pointIndex > 0)
            {
                UpdateDrawingOffsetIfNecessary(project, pointGeometry);
                pointGeometry = ConvertPhysicalToWorldCoordinates(pointGeometry);
            }

            GeometryPoint[] polylineGeometry;
            int[] polylineLengths;
            DrawingColor[] polylineColors;
            float polylineWidth;
            AfterDrawColorDataStyle polylineColorDataStyle;
            int polylineIndex = afterDrawDrawingData.GetPolylineData(out polylineGeometry, out polylineLengths, out polylineColors,
                out polylineWidth, out polylineColorDataStyle);
            if (polylineIndex > 0)
            {
                UpdateDrawingOffsetIfNecessary(project, polylineGeometry);
                polylineGeometry = ConvertPhysicalToWorldCoordinates(polylineGeometry);
            }

            GeometryPoint[] polygonGeometry;
            int[] polygonLengths;
            DrawingColor[] polygonColors;
            float polygonWidth;
            AfterDrawColorDataStyle polygonColorDataStyle;
            int polygonIndex = afterDrawDrawingData.GetPolygonData(out polygonGeometry, out polygonLengths, out polygonColors, out polygonWidth,
                out polygonColorDataStyle);
            if (polygonIndex > 0)
            {
                UpdateDrawingOffsetIfNecessary(project, polygonGeometry);
                polygonGeometry = ConvertPhysicalToWorldCoordinates(polygonGeometry);
            }

            GeometryPoint[] stippledLineGeometry = null;
            int[] stippledLineLengths = null;
            DrawingColor[] stippledLineColors = null;
            float stippledLineWidth = 1;
            AfterDrawColorDataStyle stippledLineColorDataStyle;
            int stippledLineIndex = afterDrawDrawingData.GetStippledLineData(out stippledLineGeometry, out stippledLineLengths, out stippledLineColors,
                out stippledLineWidth, out stippledLineColorDataStyle);
            if (stippledLineIndex > 0)
            {
                UpdateDrawingOffsetIfNecessary(project, stippledLineGeometry);
                stippledLineGeometry = ConvertPhysicalToWorldCoordinates(stippledLineGeometry);
            }

            AfterDrawCustomShapeType[] customShapeType = null;
            GeometryPoint[] customShapeGeometry = null;
            int[] customShapeLength = null;
            DrawingColor[] customShapeColor = null;
            float[] customShapeThickness = null;
            double[] customShapeScaleX = null;
            double[] customShapeScaleY = null;
            AfterDrawColorDataStyle customShapeColorDataStyle;
            int customShapeIndex = afterDrawDrawingData.GetCustomShapeData(out customShapeType, out customShapeGeometry, out customShapeLength, out customShapeColor,
                out customShapeThickness, out customShapeScaleX, out customShapeScaleY, out customShapeColorDataStyle);
            if (customShapeIndex > 0)
            {
                UpdateDrawingOffsetIfNecessary(project, customShapeGeometry);
                customShapeGeometry = ConvertPhysicalToWorldCoordinates(customShapeGeometry);
            }


            ((IGraphicalProject)project).Drawing.UpdateAfterDrawData(id
                , pointGeometry, pointColors, pointSize
                , polylineGeometry, polylineLengths, polylineColors, polylineWidth, polylineColorDataStyle
                , polygonGeometry, polygonLengths, polygonColors, polygonWidth, polygonColorDataStyle
                , stippledLineGeometry, stippledLineLengths, stippledLineColors, stippledLineWidth, stippledLineColorDataStyle
                , customShapeType, customShapeGeometry, customShapeLength, customShapeColor
                , customShapeThickness, customShapeScaleX, customShapeScaleY, customShapeColorDataStyle);

            ((IGraphicalProject)project).Drawing.NotifyDrawingChanged(false);
        }

		public override void RemoveAfterDraw(IDomainProject project, int id)
		{
			((IGraphicalProject)project).Drawing.RemoveAfterDrawData(id);
			((IGraphicalProject)project).Drawing.NotifyDrawingChanged(false);
		}
		public override bool IsAfterDrawEnabled(IDomainProject project, int id)
		{
			// After-draw is enabled exactly when the drawing holds data for this id.
			return ((IGraphicalProject)project).Drawing.GetAfterDrawData(id) != null;
		}
		#endregion

		#region Annotation

		public override void AddAnnotation(IDomainProject project, int annotationDefinitionID, int elementTypeID, int count, int[] ids, int[] lengths, byte[] strings, GeometryPoint initialOffset, double scaleFactor)
		{
			// Annotations added without these flags are neither boxed nor multi-line.
			AddAnnotation(project, annotationDefinitionID, elementTypeID, count, ids, lengths, strings, initialOffset, scaleFactor, false, false);
		}

		public override void AddAnnotation(IDomainProject project, int annotationDefinitionID, int elementTypeID, int count, int[] ids, int[] lengths, byte[] strings, GeometryPoint initialOffset, double scaleFactor, bool isBoxed, bool useMultiLine)
		{
			ILayerDefinition layerDefinition = FindLayerDefinition(elementTypeID, ((IGraphicalProject)project).Drawing);
			if (layerDefinition == null)
			{
				return;
			}

			layerDefinition.AddAnnotation(annotationDefinitionID, count, ids, lengths, strings, initialOffset, scaleFactor, isBoxed, useMultiLine);
			((IGraphicalProject)project).Drawing.NotifyDrawingChanged(true);
		}

		public override void RemoveAnnotation(IDomainProject project, int annotationDefinitionID, int elementTypeID)
		{
			ILayerDefinition layerDefinition = FindLayerDefinition(elementTypeID, ((IGraphicalProject)project).Drawing);
			if (layerDefinition == null)
			{
				return;
			}

			layerDefinition.RemoveAnnotation(annotationDefinitionID);
			((IGraphicalProject)project).Drawing.NotifyDrawingChanged(true);
		}

		public override void ShowAnnotation(IDomainProject project, int symbologyDefinitionId, int annotationDefinitionID, int elementTypeID, bool visible)
		{
			ILayerDefinition layerDefinition = FindLayerDefinition(elementTypeID, ((IGraphicalProject)project).Drawing);
			if (layerDefinition == null)
			{
				return;
			}

			layerDefinition.ShowAnnotation(annotationDefinitionID, visible);
			((IGraphicalProject)project).Drawing.NotifyDrawingChanged(true);
		}

		public override void RefreshAnnotation(IDomainProject project, int scenarioId, int annotationDefinitionID, int elementTypeID, int count, int[] ids, int[] lengths, byte[] strbuffer)
		{
			ILayerDefinition layerDefinition = FindLayerDefinition(elementTypeID, ((IGraphicalProject)project).Drawing);
			if (layerDefinition == null)
			{
				return;
			}

			layerDefinition.RefreshAnnotation(annotationDefinitionID, count, ids, lengths, strbuffer);
			((IGraphicalProject)project).Drawing.NotifyDrawingChanged(false);
		}

		public override void UpdateAnnotation(IDomainProject project, int annotationDefinitionID, int elementTypeID, double scaleFactor)
		{
			ILayerDefinition layerDefinition = FindLayerDefinition(elementTypeID, ((IGraphicalProject)project).Drawing);
			if (layerDefinition == null)
			{
				return;
			}

			layerDefinition.UpdateAnnotation(annotationDefinitionID, scaleFactor);
			((IGraphicalProject)project).Drawing.NotifyDrawingChanged(true);
		}

		public override void UpdateAnnotation(IDomainProject project, int annotationDefinitionID, int elementTypeID, GeometryPoint initialOffset)
		{
			ILayerDefinition layerDefinition = FindLayerDefinition(elementTypeID, ((IGraphicalProject)project).Drawing);
			if (layerDefinition == null)
			{
				return;
			}

			layerDefinition.UpdateAnnotation(annotationDefinitionID, initialOffset);
			((IGraphicalProject)project).Drawing.NotifyDrawingChanged(true);
		}

		public override void GetAnnotationDefinitionData(IDomainProject project, int symbologyDefinitionId, int elementTypeID, out int[] annotationDefinitionIDs, out bool[] isVisibles)
		{
			annotationDefinitionIDs = null;
			isVisibles = null;

			ILayerDefinition layerDefinition = FindLayerDefinition(elementTypeID, ((IGraphicalProject)project).Drawing);
			if (layerDefinition == null)
			{
				return;
			}

			layerDefinition.GetAnnotationDefinitionData(out annotationDefinitionIDs, out isVisibles);
		}

		#endregion

		#region Interactions
		public void DoSingleElementPick(ISinglePick asinglePick)
		{
			// Started is sent before the interaction begins, and Completed is sent in the finally
			// block, so listeners always see a matching pair even if the pick throws.
			GraphicalProject.ProjectManager.ApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.StartDrawingSelection);
			
			try
			{
			
				// If we are NOT in AutoCAD, set the focus to this window so that the map window gets focus. If we do this in 
				// AutoCAD the focus will not revert to the command line.
				if (!GraphicalProject.ProjectManager.ApplicationModel.Context.IsAutoCADObserving)
				{
					((Control)DrawingControlDelegate()).Focus();
				}

				SinglePickInteraction singlePickInteraction = new SinglePickInteraction(asinglePick, DrawingControlDelegate(), new Point(0, 0));

				// Wait until the interaction has been completed.
				while (!((SelectionSinglePick)asinglePick).SelectionCompleted)
				{
					System.Windows.Forms.Application.DoEvents();
					System.Threading.Thread.Sleep(50);
				}
			
			}
			finally
			{
				GraphicalProject.ProjectManager.ApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.EndDrawingSelection);
			}
		}


		/// <summary>
		/// Starts a smart active topology selection.
		/// </summary>
		/// <param name="amultipleSelectEx">Object that will receive the selection.</param>
		/// <param name="domainManager">The domain manager.</param>
		public override void DoSmartActiveTopologySelection(IMultipleSelectEx amultipleSelectEx, IDomainManager domainManager)
		{
			#region Smart Utility Select
			// If we are NOT in AutoCAD, set the focus to this window so that the map window gets focus. If we do this in 
			// AutoCAD the focus will not revert to the command line.
			if (!GraphicalProject.ProjectManager.ApplicationModel.Context.IsAutoCADObserving)
			{
				((Control)DrawingControlDelegate()).Focus();
			}


			SmartActiveTopologySelectionInteraction multiSelectInteraction = new SmartActiveTopologySelectionInteraction(amultipleSelectEx, DrawingControlDelegate(), new Point(0, 0), GraphicalProject.ProjectManager.ApplicationModel.ApplicationEventChannel, domainManager, ((IDomainApplicationModel)GraphicalProject.ProjectManager.ApplicationModel).DomainSelectionEventChannel);
			#endregion

		}


		public void SetDrawingControlDelegate(DrawingControlDelegate adelegate)
		{
			m_DrawingControlDelegate = adelegate;
		}

        /// <summary>
        /// Set the ID of a directed node's downstream link.
        /// </summary>
        /// <param name="project">The current project.</param>
        /// <param name="elementTypeId">The element type id to update.</param>
        /// <param name="id">The id to update.</param>
        /// <param name="downstreamLinkId">The downstream link id to update to.</param>
        public override void SetDirectedNodeDownstreamLinkId(IDomainProject project, int elementTypeId, int id, int downstreamLinkId)
        {
            ILayerDefinition layerDefinition = FindLayerDefinition(elementTypeId, ((IGraphicalProject)project).Drawing);
            IDirectedNodeDrawingObject node = layerDefinition.GetDrawingObject(id) as IDirectedNodeDrawingObject;
            if (node == null)
            {
                return;
            }

            // DownstreamLinkID is set before HasDownstreamLinks is read and the links are scanned,
            // so the search below matches the new id rather than the old one.
            node.DownstreamLinkID = downstreamLinkId;
            if (node.HasDownstreamLinks)
            {
                ILinkDrawingObject[] links = node.GetAttachedLinks();
                for (int i = 0; i < links.Length; i++)
                {
                    if (links[i].ID == node.DownstreamLinkID)
                    {
                        // Assigning the link's points back to itself triggers whatever the drawing
                        // object does when its geometry is set, so the downstream link is
                        // re-laid-out after DownstreamLinkID has changed. The loop stops at the
                        // first link whose ID matches.
                        links[i].Points = links[i].Points;
                        break;
                    }
                }
            }
            ((IGraphicalProject)project).Drawing.NotifyGeometryChanged(node);
        }

        /// <summary>
        /// Set a directed node down stream link's flows to reverse.
        /// </summary>
        /// <param name="project">The current project.</param>
        /// <param name="elementTypeId">The element type id to update.</param>
        /// <param name="id">The id to update.</param>
        public void ReverseDirectedNode(IDomainProject project, int elementTypeId, int id)
        {
            ILayerDefinition layerDefinition = FindLayerDefinition(elementTypeId, ((IGraphicalProject)project).Drawing);
            IDirectedNodeDrawingObject node = layerDefinition.GetDrawingObject(id) as IDirectedNodeDrawingObject;
            if (node == null)
            {
                return;
            }

            if (node.HasDownstreamLinks)
            {
                ILinkDrawingObject[] links = node.GetAttachedLinks();
                for (int i = 0; i < links.Length; i++)
                {
                    if (links[i].ID == node.DownstreamLinkID)
                    {
                        links[i].Points = links[i].Points;
                        break;
                    }
                }
            }
            ((IGraphicalProject)project).Drawing.NotifyGeometryChanged(node);
        }

        /// <summary>
        /// Reverse a link's flows.
        /// </summary>
        /// <param name="project">The current project.</param>
        /// <param name="elementTypeId">The element type id to update.</param>
        /// <param name="id">The id to update.</param>
        public void ReverseLandaVioion(IDomainProject project, int elementTypeId, int id)
        {
            ILayerDefinition layerDefinition = FindLayerDefinition(elementTypeId, ((IGraphicalProject)project).Drawing);
            ILinkDrawingObject link = layerDefinition.GetDrawingObject(id) as ILinkDrawingObject;
            if (link == null)
            {
                return;
            }
            link.ReverseFlowArrow();
            ((IGraphicalProject)project).Drawing.NotifyGeometryChanged(link);
        }


        public void ReloadOnProject(IProject project)
		{
			((IGraphicalProject)project).Drawing.DrawingObjectSelection.ClearSelection(false);
			EmptyAllLayerDefinitions();
			Project = project;
		}

        public void InitializeOnProject(IProject project)
		{
			Project = project;

			// Layer definitions are created only for an empty drawing. A drawing that already has
			// layers, for example one that was loaded, keeps them.
			if (GraphicalProject.Drawing.LayerDefinitionCount == 0)
			{
				InitializeLayerDefinitions();
			}

		}

        public void InitializeLayerColors(IGraphicalProject graphicalProject)
        {
            IMappingProject mappingProject = graphicalProject;

            if (mappingProject != null)
	        {
		        ILayerDefinition[] layerDefinitions = graphicalProject.Drawing.GetLayerDefinitions();

		        for (int i = 0; i < layerDefinitions.Length; i++)
		        {
			        int defaultColor = mappingProject.ElementSymbologyManagerCollection.GetDefaultColor(layerDefinitions[i].ElementTypeID,
				        mappingProject.ElementSymbologyManagerCollection.SymbologyDefinitionsManager.ActiveSymbologyDefinitionID);
			        // Colours are stored as ARGB integers and converted to drawing colours.
			        // Projects that are not mapping projects are left unchanged.
			        layerDefinitions[i].DefaultColor = ColorLibrary.ToDrawingColor(Color.FromArgb(defaultColor));
		        }	
	        }  
        }

		public override void SetDrawingStylesForAllLayers(IDomainProject project, int symbologyDefinitionId, SymbolStyle drawingStyle)
		{
			ILayerDefinition[] layerDefinitions =
                ((IGraphicalProject)project).Drawing.GetLayerDefinitions();

			foreach(ILayerDefinition layer in layerDefinitions)
			{
				layer.SymbolStyle = drawingStyle;
			}
		}

		#region Scenario management

		#region Scenario Layer options

		public void UpdateLayerOptions(IDomainProject domainProject)
		{
			IGraphicalProject project = domainProject as IGraphicalProject;

			if (project == null || project.Drawing == null)
			{
				return;
			}

			IDrawingControl control = null;
			if (DrawingControlDelegate != null)
			{
				control = DrawingControlDelegate();
			}

			// Drawing is suspended around the three layer passes, and the finally block resumes it
			// even if a pass throws.
			if (control != null)
			{
				control.SuspendDrawing();
			}

			try
			{
				// Node layers are updated first, then link layers, then polygon layers. Only
				// element types that already have a layer in the drawing are touched.
				UpdateNodeLayerOptions(domainProject, project.Drawing, project.ElementSymbologyManagerCollection.ElementSymbologyNodeElementTypeManager);
				UpdateLinkLayerOptions(domainProject, project.Drawing, project.ElementSymbologyManagerCollection.ElementSymbologyLinkElementTypeManager);
				UpdatePolygonLayerOptions(domainProject, project.Drawing, project.ElementSymbologyManagerCollection.ElementSymbologyPolygonElementTypeManager);
			}
			finally
			{
				if (control != null)
				{
					control.ResumeDrawing();
				}
			}
		}

		#endregion

		#endregion

		public override void NotifyUndoManagerReset(IDomainProject project)
		{
			IGraphicalProject irenaProject = project as IGraphicalProject;
			if (irenaProject != null && irenaProject.Drawing != null)
			{
				irenaProject.Drawing.ClearRestorableDrawingObjectData();
			}
		}

		#endregion

		#region Geometry Query 

		public void DoSelectPointInDrawing(GetWorldLocationDelegate worldLocationDelegate)
		{
			SelectLocationFromDrawingInteraction interaction;
			interaction = new SelectLocationFromDrawingInteraction(DrawingControlDelegate(), new Point(0,0)
				, GraphicalProject.ProjectManager.ApplicationModel, worldLocationDelegate, true
			);

			// Cancelling reports a NaN point to the delegate, so callers tell cancellation apart
			// from a picked location by testing for NaN.
			interaction.InteractionCancelled += delegate(object s, DrawingInteractionEventArgs e)
			{
				if (worldLocationDelegate != null)
				{
					worldLocationDelegate(new GeometryPoint(double.NaN, double.NaN));
				}
			};
		}

		#endregion

		#region Platform Properties

		public override Syrofen.Framework.Support.PlatformType PlatformType
		{
			get
			{
				return PlatformType.StandAlone;
			}
		}
		#endregion

		#endregion


		protected void EmptyLayerDefinition(ILayerDefinition layerDefinition)
		{
			if (layerDefinition == null)
			{
				return;
			}
			layerDefinition.RemoveAllDrawingObjects();
		}

		protected ILayerDefinition CreateLayerDefinition(LayerDefinitionType layerDefinitionType, int elementTypeID, ShapeType shapeType, DrawingSymbol symbol, string label, bool canDelete)
		{
			return CreateLayerDefinition(layerDefinitionType, elementTypeID, shapeType, symbol, label, canDelete, false);
		}

		protected ILayerDefinition CreateLayerDefinition(LayerDefinitionType layerDefinitionType, int elementTypeID, ShapeType shapeType, DrawingSymbol symbol, string label, bool canDelete, bool hasNonConnectiveNodes)
		{
			bool isDirectedNode = layerDefinitionType == LayerDefinitionType.DirectedNode;
			// Directed nodes count as nodes, so only node layers can change their symbol. Layers
			// of any other type than node, link or polygon cannot change their symbol style.
			bool isNode = layerDefinitionType == LayerDefinitionType.Node || layerDefinitionType == LayerDefinitionType.DirectedNode;
			bool isLink = layerDefinitionType == LayerDefinitionType.Link;
            bool isPolygon = layerDefinitionType == LayerDefinitionType.Polygon;

			LayerDefinition layerDefinition 
                = new LayerDefinition(GraphicalProject.Drawing, shapeType, elementTypeID, symbol, isDirectedNode, hasNonConnectiveNodes);
			layerDefinition.Label = label;			
			layerDefinition.CanDelete = canDelete;
			layerDefinition.CanChangeSymbol = isNode;

            layerDefinition.SymbolStyle = SymbolStyle.GIS;
			layerDefinition.CanChangeSymbolStyle = isNode || isLink || isPolygon;
			
			// The symbol size is the symbol's world size, with X giving the width and Y the
			// height. The new layer is added to the drawing before it is returned.
			GeometryPoint symbolSize = DrawingSymbolInfo.GetWorldSymbolSize(symbol);
			layerDefinition.SymbolWidth = symbolSize.X;
			layerDefinition.SymbolHeight = symbolSize.Y;
			GraphicalProject.Drawing.AddLayerDefinition(layerDefinition);

			return layerDefinition;
		}

		#region Interaction with Domain
		
		/// <summary>
		/// With no project or no drawing, coordinates are returned as given.
		/// </summary>
		protected virtual GeometryPoint ConvertWorldToPhysicalCoordinate(GeometryPoint drawingCoordinate)
		{
			//In home environment: no conversion needed
			if (GraphicalProject == null || GraphicalProject.Drawing == null)
			{
				return drawingCoordinate;
			}
			return GraphicalProject.Drawing.ConvertWorldToPhysicalCoordinate(drawingCoordinate);
		}

		protected virtual GeometryPoint ConvertPhysicalToWorldCoordinate(GeometryPoint worldCoordinate)
		{
			//In home environment: no conversion needed
			if (GraphicalProject == null || GraphicalProject.Drawing == null)
			{
				return worldCoordinate;
			}
			return GraphicalProject.Drawing.ConvertPhysicalToWorldCoordinate(worldCoordinate);
		}

		protected virtual GeometryPoint[] ConvertPhysicalToWorldCoordinates(GeometryPoint[] worldCoordinates)
		{
			// A null array gives null, and each point is converted on its own into a new array.
			// The input array is not changed.
			if (worldCoordinates == null)
			{
				return null;
			}

			GeometryPoint[] drawingCoords = new GeometryPoint[worldCoordinates.Length];
			for (int i = 0; i < drawingCoords.Length; i++)
			{
				drawingCoords[i] = ConvertPhysicalToWorldCoordinate(worldCoordinates[i]);
			}
			return drawingCoords;
		}

		protected virtual GeometryPoint[][] ConvertPhysicalToWorldCoordinates(GeometryPoint[][] worldCoordinates)
		{
			if (worldCoordinates == null)
			{
				return null;
			}

			// Null inner rings stay null in the result, because the single-array overload maps
			// null to null.
			GeometryPoint[][] drawingCoords = new GeometryPoint[worldCoordinates.Length][];
			for (int i = 0; i < drawingCoords.Length; i++)
			{
				drawingCoords[i] = ConvertPhysicalToWorldCoordinates(worldCoordinates[i]);
			}
			return drawingCoords;
		}

		protected virtual void UpdateDrawingOffsetIfNecessary(IDomainProject project, GeometryPoint offset)
		{
			IGraphicalProject irenaProject = project as IGraphicalProject;
			if (irenaProject == null || irenaProject.Drawing == null)
			{
				return;
			}
			irenaProject.Drawing.UpdateDrawingOffsetIfNecessary(offset);
		}

		protected virtual void UpdateDrawingOffsetIfNecessary(IDomainProject project, GeometryPoint[] offsets)
		{
			if (offsets == null || offsets.Length == 0)
			{
				return;
			}

			// Only the first point of the array is passed on, so a caller that needs the offset to
			// cover every point must not rely on this overload. A null or empty array leaves the
			// drawing offset unchanged.
			UpdateDrawingOffsetIfNecessary(project, offsets[0]);
		}

		protected virtual void UpdateDrawingOffsetIfNecessary(IDomainProject project, GeometryPoint[][] offsets)
		{
			if (offsets == null || offsets.Length == 0)
			{
				return;
			}

			// The first ring that has at least one point decides the offset and the loop stops
			// there. Null or empty rings before it are skipped, so for rings { null, {}, {p} }
			// only p is used.
			for (int i = 0; i < offsets.Length; i++)
			{
				if (offsets[i] != null && offsets[i].Length > 0)
				{
					UpdateDrawingOffsetIfNecessary(project, offsets[i][0]);
					return;
				}
			}
		}
		
		#endregion

        #region Drawing properties
        protected override double GetDrawingTextHeightMultiplier()
        {
            if (GraphicalProject != null && GraphicalProject.Drawing != null)
            {
                // The scale is applied as a ratio. For example, a multiplier of 1.5 with a drawing
                // scale of 200 ft and a default scale of 100 ft gives 1.5 × 200 / 100 = 3.0.
                return GraphicalProject.Drawing.TextHeightMultiplier * GraphicalProject.Drawing.DrawingScaleInFeet / GraphicalProject.Drawing.DefaultDrawingScaleInFeet;
            }
            else
            {
                return base.GetDrawingTextHeightMultiplier();
            }
        }
        #endregion

		#region Helpers

		protected DrawingControlDelegate DrawingControlDelegate
		{
			get { return m_DrawingControlDelegate; }
		}

        private void RemoveFeature(IDomainProject project, ILayerDefinition layerDefinition, int id)
        {
            layerDefinition.RemoveDrawingObject(id);
        }

        private void RestoreFeature(IDomainProject project, int elementTypeID, int id)
        {
            ILayerDefinition layerDefinition = FindLayerDefinition(elementTypeID, ((IGraphicalProject)project).Drawing);
            layerDefinition.RestoreDrawingObject(id);
            // The drawing object is looked up again after it is restored, so the directed-node
            // handling works on the restored instance.
            RestoreDirectedNodeDownstream(project, layerDefinition.GetDrawingObject(id), elementTypeID, id);
        }

        /// <summary>
        /// A restored directed node takes its downstream link from the model again.
        /// </summary>
        private void RestoreDirectedNodeDownstream(IDomainProject project, IDrawingObject drawingObject, int elementTypeID, int id)
        {
            if (!(drawingObject is IDirectedNodeDrawingObject))
            {
                return;
            }

            IField downstreamLinkField = project.DomainDataSet.DomainElementManager(elementTypeID).DomainElementField("HMITopologyDownstreamLinkID", "HMIDataSetTopology");
            object downstreamLinkId = downstreamLinkField.GetValue(id);
            if (downstreamLinkId is int)
            {
                SetDirectedNodeDownstreamLinkId(project, elementTypeID, id, (int)downstreamLinkId);
            }
        }

		private INodeDrawingObject FindNode(int id, Drawing drawing)
		{
			// Layers are searched in drawing order and the first object with the id and the
			// requested shape is returned, so the id is assumed to be unique across layers. Null
			// means no match.
			ILayerDefinition[] layerDefinitions = drawing.GetLayerDefinitions();
			for (int i = 0; i < layerDefinitions.Length; i++)
			{
				INodeDrawingObject obj = layerDefinitions[i].GetDrawingObject(id) as INodeDrawingObject;
				if (obj != null)
				{
					return obj;
				}
			}
			return null;
		}

		private ILinkDrawingObject FindLink(int id, Drawing drawing)
		{
			ILayerDefinition[] layerDefinitions = drawing.GetLayerDefinitions();
			for (int i = 0; i < layerDefinitions.Length; i++)
			{
				ILinkDrawingObject obj = layerDefinitions[i].GetDrawingObject(id) as ILinkDrawingObject;
				if (obj != null)
				{
					return obj;
				}
			}
			return null;
		}

		private ILinkEndDrawingObject FindLinkEndElement(int id, Drawing drawing)
		{
			ILayerDefinition[] layerDefinitions = drawing.GetLayerDefinitions();
			for (int i = 0; i < layerDefinitions.Length; i++)
			{
				// Any drawing object that can end a link matches, not only nodes. A missing id
				// gives a null end node on the link instead of an error.
				ILinkEndDrawingObject obj = layerDefinitions[i].GetDrawingObject(id) as ILinkEndDrawingObject;
				if (obj != null)
				{
					return obj;
				}
			}
			return null;
		}

		#region Database query

		private HmIDCollection GetOrphanedNodeIds(IGraphicalProject project, out string errorMessage)
		{
			errorMessage = null;
			
			return project.Drawing.GetNodeIdsWithNAttachedLinks(0) ;
		}

		private HmIDCollection GetDeadEndNodeIds(IGraphicalProject project, out string errorMessage)
		{
			errorMessage = null;

            // Nodes with only one attached link are possible dead ends.
            HmIDCollection orphanNodeIds = project.Drawing.GetNodeIdsWithNAttachedLinks(1);

            // Each element in this collection might be a dead end, but some element types
            // and boundary conditions are excluded from the result.

            IDomainProject commonProject = project;
            IDomainDataSet commonProjectDataSet = commonProject.DomainDataSet;
            IHmIDToObjectDictionary allElementIds = commonProjectDataSet.DomainElementTypeIDs();
            HmIDCollection deadEnds = new HmIDCollection(orphanNodeIds.Count);
            foreach (int id in orphanNodeIds)
            {
                // Every id returned by the drawing is assumed to be in the domain's element-type
                // dictionary. A missing id makes this unboxing cast fail.
                int elementTypeId = (int)allElementIds[id];
                switch (elementTypeId)
                {
                    // Nodes of these two element types never count as dead ends, even with a
                    // single attached link.
                    case DeadEndExcludedElementTypeId:
                    case TapElementTypeId:
                        break;
                    default:
                        // Boundary nodes are reported unless their BoundaryConditionType field
                        // equals ExcludedBoundaryConditionType. The field value must be a boxed
                        // int.
                        if (elementTypeId == BoundaryElementTypeId)
                        {
                            IField boundaryConditionField = commonProjectDataSet.FieldManager.DomainElementField("BoundaryConditionType", 5, BoundaryElementTypeId);
                            if ((int)boundaryConditionField.GetValue(id) == ExcludedBoundaryConditionType)
                            {
                                break;
                            }
                        }
                        // Every node that is not excluded above is reported as a dead end, once
                        // per id in the single-link set.
                        deadEnds.Add(id);
                        break;
                }
            }

            return deadEnds; 
		}

		private HmIDCollection GetDeadEndJunctionIds(IGraphicalProject project, out string errorMessage)
		{
			errorMessage = null;
            // Unlike the general dead-end query, this one restricts the single-link search to the
            // junction element type and applies no boundary-condition filtering.
            return project.Drawing.GetNodeIdsWithNAttachedLinks(1, new HmIDCollection(new int[] { JunctionElementTypeId }));
		}

		private HmIDCollection GetLinkMissingNodeIds(IGraphicalProject project, out string errorMessage)
		{
			errorMessage = null;
			return project.Drawing.GetLinkIdsWithMissingEndNodes() ;
		}

		private HmIDCollection GetDuplicateLinkIds(IGraphicalProject project, out string errorMessage)
		{
            errorMessage = null;
			return project.Drawing.GetLinkIdsWithCommonEndNodes();
		}

		private HmIDCollection GetNodesInCloseProximityIds(IGraphicalProject project, IQueryParameter[] queryParameters, out string errorMessage)
		{
			errorMessage = null;

			// Exactly one query parameter, the tolerance, is expected. Any other count returns
			// null.
			if (queryParameters == null || queryParameters.Length != 1)
			{
				return null;
			}
			// The default value is read and cast first, so a parameter whose DefaultValue is not a
			// boxed double throws even when Value is set. An explicit DBNull or null Value returns
			// null instead of an empty collection.
			double tolerance = (double)queryParameters[0].DefaultValue;
			if (queryParameters[0].Value == DBNull.Value)
			{
				return null;
			}
			if (queryParameters[0].Value == null)
			{
				return null;
			}
			// Value must be a boxed double; any other boxed numeric type makes this unboxing cast
			// throw.
			tolerance = (double)queryParameters[0].Value;
				return project.Drawing.GetNodeIdsInCloseProximity(tolerance) ;
		}

        private HmIDCollection GetLinkSplitCandidateNodeIds(IGraphicalProject project, IQueryParameter[] queryParameters, out string errorMessage)
		{
			errorMessage = null;

			// As for the proximity query, exactly one parameter is expected and it is read as a
			// boxed double. Null is returned when it is missing, DBNull or null.
			if (queryParameters == null || queryParameters.Length != 1)
			{
				return null;
			}

			double tolerance = (double)queryParameters[0].DefaultValue;
			if (queryParameters[0].Value == DBNull.Value)
			{
				return null;
			}
			if (queryParameters[0].Value == null)
			{
				return null;
			}
			tolerance = (double)queryParameters[0].Value;

            HmIDCollection returnSet;
            ArrayList returnDistances;
            HmIDCollection nearestLinkSplitSet = null;
            bool allowInActiveCandidateNodes = false;
            bool allowInActiveCandidatePipes = false;
            bool findClosestNodeWithinTolerance = false;
            // Scope ids are null and inactive nodes and pipes are excluded, so the search covers
            // every active node and link in the drawing.
            return GetLinkSplitCandidateIds(project, project.NumericPresentationManager, tolerance, findClosestNodeWithinTolerance, null, out errorMessage, out returnSet, out returnDistances,
                nearestLinkSplitSet, allowInActiveCandidateNodes, allowInActiveCandidatePipes);

		}

        public override HmIDCollection GetLinkSplitCandidateIds(IDomainProject project, NumericPresentationManager numericPresentationManager, double tolerance, bool findClosestNodeWithinTolerance, IMessageHandler messageHandler, out string errorMessage,
            out HmIDCollection nearestLinkSplitCandidates, out System.Collections.ArrayList distances, HmIDCollection linkSplitScopeIds, bool allowInActiveCandidateNodes, bool allowInActiveCandidatePipes)
        {
            HmIDCollection linkSplitCandidateIds = null;
            distances = null;
            nearestLinkSplitCandidates = null;
            
            try
            {
                linkSplitCandidateIds = ((IGraphicalProject)project).Drawing.GetLinkSplitCandidateNodeIds(tolerance, findClosestNodeWithinTolerance, out nearestLinkSplitCandidates, out distances,
                    linkSplitScopeIds, allowInActiveCandidateNodes, allowInActiveCandidatePipes);
                // An empty message marks success. On an exception the message is passed back, and
                // the method returns null with both out collections left null, so callers must
                // check errorMessage before using the result.
                errorMessage = string.Empty;
            }
            catch (Exception ex)
            {
                errorMessage = ex.Message;
            }

            return linkSplitCandidateIds;
        }

		#endregion

		#region Contour Export

		private string GenerateContourDXFName(IDomainProject project, int contourId)
		{
			IDomainDataSet domainDataSet = project.DomainDataSet;
			int scenarioId = domainDataSet.ScenarioManager.ActiveScenarioID;
			IScenario domainScenario = (IScenario)domainDataSet.ScenarioManager.Element(scenarioId);
			
			// The name is built from the project label, the scenario label, the active time step
			// formatted with the invariant culture, and the contour id, followed by the .dxf
			// extension. Characters that are not valid in file names become underscores.
			string filename = project.Label + "_" + domainScenario.Label;
			filename += "_" + domainScenario.ActiveTimeStep.ToString(CultureInfo.InvariantCulture);
			filename += "_" + contourId;
			filename += ".dxf";

			char[] invalidFileChars = Path.GetInvalidFileNameChars();
			foreach (char invalidFileChar in invalidFileChars)
			{
				filename = filename.Replace(invalidFileChar, '_');
			}

            string importSaveName;
			importSaveName = Path.Combine(Path.GetDirectoryName(project.FullPath), filename);
			// The project's folder is used when a file can be created there. Otherwise the temp
			// folder is used.
			if (!CouldWeCreateFile(importSaveName))
			{
				importSaveName = Path.Combine(Path.GetTempPath(), filename);
			}
			return importSaveName;
		}

		private bool CouldWeCreateFile(string filename)
		{
			try
			{
				// A probe file is written and deleted to test write access. Any exception counts
				// as no access.
				StreamWriter sw = File.CreateText(filename);
				sw.WriteLine("abc");
				sw.Close();
				File.Delete(filename);
				return true;
			}
			catch (Exception)
			{

			}
			return false;
		}

		#endregion

		private void UpdateNodeLayerOptions(IDomainProject domainProject, IDrawing drawing, ElementSymbologyNodeElementTypeManager nodeElementTypeManager)
		{
			foreach (IElementListManagerElement elementListManagerElement in nodeElementTypeManager.Elements())
			{
				ElementSymbologyNodeElementType elementSymbologyNodeElementType = (ElementSymbologyNodeElementType)elementListManagerElement;
				int elementTypeID = elementSymbologyNodeElementType.ElementTypeID;
				ILayerDefinition layerDefinition = drawing.GetLayerDefinition(elementTypeID);
				if (layerDefinition != null)
				{
					int symbologyDefinitionId = ((IMappingProject)domainProject).ElementSymbologyManagerCollection.SymbologyDefinitionsManager.ActiveSymbologyDefinitionID;

					// Annotation and decoration visibility depend on zoom only when zoom
					// dependence is enabled and the matching apply flag is also set. The
					// thresholds are passed through either way.
					UpdateSubObjectZoomDependentVisibility(domainProject, symbologyDefinitionId, elementTypeID
						, SubDrawingObject.Annotation, elementSymbologyNodeElementType.ZoomDependentVisibilityEnabled && elementSymbologyNodeElementType.ApplyZoomThresholdToAnnotation 
						, elementSymbologyNodeElementType.MinimumZoomThreshold, elementSymbologyNodeElementType.MaximumZoomThreshold
					);
					UpdateSubObjectZoomDependentVisibility(domainProject, symbologyDefinitionId, elementTypeID
						, SubDrawingObject.AllDecorations, elementSymbologyNodeElementType.ZoomDependentVisibilityEnabled && elementSymbologyNodeElementType.ApplyZoomThresholdToDecorations
						, elementSymbologyNodeElementType.MinimumZoomThreshold, elementSymbologyNodeElementType.MaximumZoomThreshold
					);

					UpdateZoomDependentVisibility(domainProject, symbologyDefinitionId, elementTypeID
						, elementSymbologyNodeElementType.ZoomDependentVisibilityEnabled && elementSymbologyNodeElementType.ApplyZoomThresholdToLayerSymbol, elementSymbologyNodeElementType.MinimumZoomThreshold, elementSymbologyNodeElementType.MaximumZoomThreshold
					);

		            layerDefinition.SymbolStyle = elementSymbologyNodeElementType.DisplayStyle;
		            // This and ShowFeatures each notify the drawing of a change. The notifications
		            // are collected while drawing is suspended in UpdateLayerOptions.
		            UpdateElementTypeMultiplier(domainProject, symbologyDefinitionId, elementTypeID, elementSymbologyNodeElementType.SymbolSizeMultiplier);

		            ShowFeatures(domainProject, symbologyDefinitionId, elementTypeID, elementSymbologyNodeElementType.Visible);
				}
			}
		}

		private void UpdateLinkLayerOptions(IDomainProject domainProject, IDrawing drawing, ElementSymbologyLinkElementTypeManager linkElementTypeManager)
		{
			foreach (IElementListManagerElement elementListManagerElement in linkElementTypeManager.Elements())
			{
				ElementSymbologyLinkElementType elementSymbologyLinkElementType = (ElementSymbologyLinkElementType)elementListManagerElement;
				int elementTypeID = elementSymbologyLinkElementType.ElementTypeID;
				ILayerDefinition layerDefinition = drawing.GetLayerDefinition(elementTypeID);
				if (layerDefinition != null)
				{
					int symbologyDefinitionId = ((IMappingProject)domainProject).ElementSymbologyManagerCollection.SymbologyDefinitionsManager.ActiveSymbologyDefinitionID;

					UpdateSubObjectZoomDependentVisibility(domainProject, symbologyDefinitionId, elementTypeID
						, SubDrawingObject.Annotation, elementSymbologyLinkElementType.ZoomDependentVisibilityEnabled && elementSymbologyLinkElementType.ApplyZoomThresholdToAnnotation
						, elementSymbologyLinkElementType.MinimumZoomThreshold, elementSymbologyLinkElementType.MaximumZoomThreshold
					);

					UpdateSubObjectZoomDependentVisibility(domainProject, symbologyDefinitionId, elementTypeID
						, SubDrawingObject.AllDecorations, elementSymbologyLinkElementType.ZoomDependentVisibilityEnabled && elementSymbologyLinkElementType.ApplyZoomThresholdToDecorations
						, elementSymbologyLinkElementType.MinimumZoomThreshold, elementSymbologyLinkElementType.MaximumZoomThreshold
					);

					UpdateZoomDependentVisibility(domainProject, symbologyDefinitionId, elementTypeID
						, elementSymbologyLinkElementType.ZoomDependentVisibilityEnabled && elementSymbologyLinkElementType.ApplyZoomThresholdToLayerSymbol
						, elementSymbologyLinkElementType.MinimumZoomThreshold, elementSymbologyLinkElementType.MaximumZoomThreshold
					);

		            layerDefinition.SymbolStyle = elementSymbologyLinkElementType.DisplayStyle;
		            // Only link layers get flow-arrow visibility from the symbology, and polygon
		            // layers get no size multiplier.
		            ShowFeaturesLandaVioions(domainProject, symbologyDefinitionId, elementTypeID, elementSymbologyLinkElementType.ShowFlowArrows);
		            UpdateElementTypeMultiplier(domainProject, symbologyDefinitionId, elementTypeID, elementSymbologyLinkElementType.SymbolSizeMultiplier);

		            ShowFeatures(domainProject, symbologyDefinitionId, elementTypeID, elementSymbologyLinkElementType.Visible);
				}
			}
		}

		private void UpdatePolygonLayerOptions(IDomainProject domainProject, IDrawing drawing, ElementSymbologyPolygonElementTypeManager polygonElementTypeManager)
		{
			foreach (IElementListManagerElement elementListManagerElement in polygonElementTypeManager.Elements())
			{
				ElementSymbologyPolygonElementType elementSymbologyPolygonElementType = (ElementSymbologyPolygonElementType)elementListManagerElement;
				int elementTypeID = elementSymbologyPolygonElementType.ElementTypeID;
				ILayerDefinition layerDefinition = drawing.GetLayerDefinition(elementTypeID);
				if (layerDefinition != null)
				{
					int symbologyDefinitionId = ((IMappingProject)domainProject).ElementSymbologyManagerCollection.SymbologyDefinitionsManager.ActiveSymbologyDefinitionID;

					UpdateSubObjectZoomDependentVisibility(domainProject, symbologyDefinitionId, elementTypeID
						, SubDrawingObject.Annotation, elementSymbologyPolygonElementType.ZoomDependentVisibilityEnabled && elementSymbologyPolygonElementType.ApplyZoomThresholdToAnnotation
						, elementSymbologyPolygonElementType.MinimumZoomThreshold, elementSymbologyPolygonElementType.MaximumZoomThreshold
					);

					UpdateSubObjectZoomDependentVisibility(domainProject, symbologyDefinitionId, elementTypeID
						, SubDrawingObject.AllDecorations, elementSymbologyPolygonElementType.ZoomDependentVisibilityEnabled && elementSymbologyPolygonElementType.ApplyZoomThresholdToDecorations
						, elementSymbologyPolygonElementType.MinimumZoomThreshold, elementSymbologyPolygonElementType.MaximumZoomThreshold
					);


					UpdateZoomDependentVisibility(domainProject, symbologyDefinitionId, elementTypeID
						, elementSymbologyPolygonElementType.ZoomDependentVisibilityEnabled && elementSymbologyPolygonElementType.ApplyZoomThresholdToLayerSymbol
						, elementSymbologyPolygonElementType.MinimumZoomThreshold, elementSymbologyPolygonElementType.MaximumZoomThreshold
					);

		            layerDefinition.SymbolStyle = elementSymbologyPolygonElementType.DisplayStyle;

		            ShowFeatures(domainProject, symbologyDefinitionId, elementTypeID, elementSymbologyPolygonElementType.Visible);
				}
			}
		}

		private HmIDCollection RemoveTapsWithReferenceLinks(IDomainDataSet domainDataSet, HmIDCollection orphanNodes)
		{
			HmIDCollection filteredIds = new HmIDCollection(orphanNodes.Count);
			foreach(int id in orphanNodes)
			{
                // Non-tap ids are copied straight through, so the result keeps the input order
                // with some taps removed.
                if (domainDataSet.DomainElementTypeID(id) != TapElementTypeId)
				{
					filteredIds.Add(id);
					continue;
				}

				IField tapType = domainDataSet.FieldManager.DomainElementField("HMITopologyReferenceNodeLinkID", 2, TapElementTypeId);
				object linkId = tapType.GetValue(id);
                // A tap is kept as an orphan when its reference link field is null or names an
                // element the dataset no longer holds. The value must otherwise be a boxed int.
                if (linkId == null || !domainDataSet.Exists((int)linkId))
				{
					filteredIds.Add(id);
				}
			}
			return filteredIds;
		}

		private ILayerDefinition GetContourLayerDefinition(IDomainProject project, int contourDefinitionId)
		{
			Drawing theDrawing = ((IGraphicalProject)project).Drawing;
			ILayerDefinition layerDefinition = null;
			layerDefinition = theDrawing.GetLayerDefinition(ContourLayerDefinitionId);
			// The dedicated contour layer is used only when it already holds a legend for this
			// contour id. Otherwise the first layer in the drawing is returned, which may be null
			// for an empty drawing, and callers return early in that case.
			if (layerDefinition != null && layerDefinition.HasColorCodingLegend(contourDefinitionId))
			{
				return layerDefinition;
			}
			layerDefinition = theDrawing.GetFirstLayerDefinition();
			return layerDefinition;
		}


		protected IGraphicalProject GraphicalProject
		{
            // This casts Project, so Project must implement IGraphicalProject or this property
            // throws. A null Project gives null.
            get { return (IGraphicalProject)Project; }
		}
		#endregion
	}
}
