/*
 * Merges the drawing data of every subnetwork in the project into one AfterDrawDrawingData. For
 * each subnetwork it takes the palette color for its color index and adds point geometry for its
 * nodes, with ponds set aside. It then adds polyline geometry for its links, followed by the
 * exterior outlines of the ponds it set aside. After each step one color is appended per point or
 * polyline added, which keeps the color arrays aligned with the geometry. All geometry is read in
 * meters, and the project must be a StormSewerProductProject.
 */
using System;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Mapping;
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;
using Syrofen.Framework.Application;
using Syrofen.Drawing;
using Syrofen.StormSewerProduct.Application;
using Syrofen.StormSewerProduct.EditorModel.Components.Network;

namespace Syrofen.StormSewerProduct.Support.Network
{
	/// <summary>
	/// SubnetworkManager helper class used for building After Draw drawing data.
	/// </summary>
	public class SubnetworkAfterDrawHelper
	{
		#region private data
		private IDomainProject m_project = null;
		private IDomainDataSet m_dataSet = null;
		#endregion //private data

		#region constants
		/// <summary>
		/// 255 is the top byte value, so points and link polylines are drawn fully opaque.
		/// </summary>
		private const byte DEFAULT_AFTER_DRAW_POINT_ALPHA = 255;
		private const byte DEFAULT_AFTER_DRAW_POLYLINE_ALPHA = 255;

		#endregion //constants

		#region ctors
		public SubnetworkAfterDrawHelper( IDomainProject project )
		{
			m_project = project;
			m_dataSet = project.DomainDataSet;
		}
		#endregion //ctors

		#region public methods

		/// <summary>
		/// Builds new data required by MapDrawControl to draw subnetwork elements.  Instead
		/// of building a DrawingDataHelper for each given subnetwork (which would result in
		/// a color control insert for each like-colored element as well as many AfterDraw
		/// layers/duplicate colors), this method builds all subnetwork data at one time, merging
		/// data of the same color. This method may be more efficient than adding each
		/// subnetwork individually.
		/// </summary>
		/// <returns>AfterDrawDrawingData for MapDrawControl.</returns>
		public AfterDrawDrawingData BuildSingleAfterDrawDataStructure()
		{
			HmIDCollection moveablePointIds = new HmIDCollection();
			HmIDCollection moveableLinkIds = new HmIDCollection();

			GeometryPointCollection pointCoordinates = new GeometryPointCollection();
			DrawingColorCollection pointColors = new DrawingColorCollection();

			GeometryPointCollection polylineCoordinates = new GeometryPointCollection();
			DrawingColorCollection polylineColors = new DrawingColorCollection();
			Int32Collection polylineLengths = new Int32Collection();

			// The cast throws InvalidCastException if the project is not a
			// StormSewerProductProject.
			SubnetworkElementManager subnetworkElements = ((StormSewerProductProject)(m_project)).SubnetworkElementManager;
			int numberOfSubnetworks = subnetworkElements.Count;
			for (int i=0; i<numberOfSubnetworks; i++)
			{
				moveablePointIds.Clear();

				SubnetworkElement subnetworkElement = (SubnetworkElement)subnetworkElements.Elements()[i];

				int subnetworkColorIndex = subnetworkElement.ColorIndex;
				DrawingColor subnetworkColor = ColorPaletteManager.Current[subnetworkColorIndex];

				// add wall/crossing/pond-footprint data
				//      - pondMarkerNodeIds are those elements drawn as draggable pondmarkers - these nodes
				//        may or may not be in the subnetwork, and may or may not have a parent pond
				int wallAndCrossingAddCount = GetPointGeometry(subnetworkElement.NodeIds, ref pointCoordinates, out moveablePointIds);
				
				// One color per point added keeps pointColors index-aligned with pointCoordinates.
				// Example: three nodes, one of them a pond, add two points and two colors.
				if ( 0 < wallAndCrossingAddCount )
				{
					subnetworkColor.Alpha = DEFAULT_AFTER_DRAW_POINT_ALPHA;
					pointColors.AddRange(subnetworkColor, wallAndCrossingAddCount);
				}

				// add link data
				int linkAddCount = GetPolylineGeometry(subnetworkElement.LinkIds, ref polylineCoordinates, 
					ref polylineColors, ref polylineLengths);
				
				// linkAddCount counts polylines, not vertices, so polylineColors gets one entry
				// per polyline, matching polylineLengths.
				if ( 0 < linkAddCount )
				{
					subnetworkColor.Alpha = DEFAULT_AFTER_DRAW_POLYLINE_ALPHA;
					polylineColors.AddRange(subnetworkColor, linkAddCount);
				}
				
				// add pond data
				if ( 0 < moveablePointIds.Count )
				{
					// moveablePointIds holds only the pond ids that GetPointGeometry set aside, so
					// pond outlines follow this subnetwork's links in the polyline arrays.
					int pondAddCount = GetPondPolylineGeometry(moveablePointIds, ref polylineCoordinates,
						ref polylineColors, ref polylineLengths);

					if (0 < pondAddCount)
					{
						polylineColors.AddRange(subnetworkColor, pondAddCount);
					}
				}
			}

            AfterDrawDrawingData afterDrawData = new AfterDrawDrawingData();

            // Points and polylines are passed as flat arrays. polylineLengths tells how many
            // consecutive coordinates belong to each polyline.
            afterDrawData.SetPointData(pointCoordinates.ToArray(), pointColors.ToArray());
			afterDrawData.SetPolylineData(polylineCoordinates.ToArray(), polylineLengths.ToArray(),
                polylineColors.ToArray());

            return afterDrawData;
		}
		#endregion //public methods

		#region private methods

		/// <summary>
		/// Counts the points added by comparing the collection size before and after. Pond nodes go
		/// to pondIds instead of adding a point. Catch basins and inlets are read through the
		/// catch-basin geometry field, and all other nodes through the base node field.
		/// </summary>
		private int GetPointGeometry(HmIDCollection nodeIds, ref GeometryPointCollection geometryCollection, out HmIDCollection pondIds)
		{
			int addCount = geometryCollection.Count;

			IField nodeGeometryField = m_dataSet.FieldManager.DomainElementField(
				"HMIGeometry", 
				(int)AlternativeType.HmiDataSetGeometryAlternative, (int)DomainElementType.BaseNodeElementManager);
			((IUnitizedField)nodeGeometryField).WorkingUnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex.Meters;

			IField inletGeometryField = m_dataSet.FieldManager.DomainElementField(
				"HMIGeometry", 
				(int)AlternativeType.HmiDataSetGeometryAlternative, (int)DomainElementType.CatchBasinElementManager);
			((IUnitizedField)inletGeometryField).WorkingUnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex.Meters;
            
			pondIds =  new HmIDCollection();
			
			for(int i=0; i<nodeIds.Count; i++)
			{
				int nodeId = nodeIds[i];
				
				switch( m_dataSet.DomainElementTypeID( nodeId ))
				{
					case (int)DomainElementType.PondElementManager:
						pondIds.Add( nodeId );
						break;
                    case (int)DomainElementType.CatchBasinElementManager:
                    case (int)DomainElementType.Inlet:
						geometryCollection.Add((GeometryPoint)inletGeometryField.GetValue(nodeId));
						break;
					default:
						geometryCollection.Add((GeometryPoint)nodeGeometryField.GetValue(nodeId));
						break;
				}
			}

			return geometryCollection.Count - addCount;
		}

		/// <summary>
		/// For each link id above zero, appends all of its vertices and records their count, so the
		/// flat coordinate list can be split per link. Ids of zero or below are skipped. Example:
		/// links with 4 and 2 vertices add 6 coordinates and lengths [4,2], and return 2.
		/// </summary>
		private int GetPolylineGeometry(HmIDCollection linkIds, ref GeometryPointCollection polylineGeometryCollection, 
			ref DrawingColorCollection polylineColorCollection, ref Int32Collection lengthCollection)
		{
			int addCount = lengthCollection.Count;

			IField polylineGeometryField = m_dataSet.FieldManager.DomainElementField(
				"HMIGeometry", 
				(int)AlternativeType.HmiDataSetGeometryAlternative, (int)DomainElementType.BaseLinkElementManager);
			((IUnitizedField)polylineGeometryField).WorkingUnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex.Meters;

			for(int i=0; i<linkIds.Count; i++)
			{
				int linkId = linkIds[i];
				
				if (0 < linkId)
				{
					GeometryPoint[] geometryPointArray = ((IGeometryPolylineField)polylineGeometryField).GetPoints(linkId);

					polylineGeometryCollection.AddRange(geometryPointArray);
					lengthCollection.Add(geometryPointArray.Length);
				}
			}

			// Returns the number of polylines added, not the number of vertices.
			return lengthCollection.Count - addCount;
		}


		/// <summary>
		/// Adds each pond's first ring as one polyline and records its vertex count, in the same
		/// layout as GetPolylineGeometry. Returns how many pond outlines were added.
		/// </summary>
		private int GetPondPolylineGeometry(HmIDCollection pondIds, ref GeometryPointCollection polylineGeometryCollection, 
			ref DrawingColorCollection polylineColorCollection, ref Int32Collection lengthCollection)
		{
			int addCount = lengthCollection.Count;

			IGeometryPolygonField geometryField = (IGeometryPolygonField)m_dataSet.FieldManager.DomainElementField(
				"HMIGeometry", (int)AlternativeType.HmiDataSetGeometryAlternative, 
				(int)DomainElementType.PondElementManager);
			geometryField.WorkingUnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex.Meters;

			for(int i=0; i<pondIds.Count; i++)
			{
				int pondId = pondIds[i];
				GeometryPoint[][] pondRings = geometryField.GetRings(pondId);

				// only take first ring (exterior ring)
				GeometryPoint[] pondRing = pondRings[0];
					
				polylineGeometryCollection.AddRange(pondRing);
				lengthCollection.Add(pondRing.Length);
			}

			return lengthCollection.Count - addCount;
		}
		#endregion //private methods
	}
}
