/*
 * Moves polygon elements by an offset, shifting either a contiguous run of points, a single point
 * or the whole shape, depending on which index arrays are set. Each polygon is read as rings of
 * points in feet, edited in place and written back with SetRings. The same index values apply to
 * every ring of a polygon. Both modes keep a ring's first and last points moving together,
 * treating them as one closing point.
 */
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Drawing.Domain
{
    public class UndoableDomainElementMovePolygonElementAction : UndoableDomainElementMoveActionBase
    {
        /// <summary>
        /// This uses the same flag value as for links, and it is the only flag read here.
        /// </summary>
        const int MoveEntireFlag = 2048;

        public UndoableDomainElementMovePolygonElementAction(int elementTypeID, HmIDCollection elementIds, IDomainElementManager manager, DomainElementEventChannel channel, IDomainProject project, GeometryPoint offset)
            : base(elementTypeID, elementIds, manager, channel, project, offset)
        { }

        public UndoableDomainElementMovePolygonElementAction(int elementTypeID, HmIDCollection elementIds, IDomainElementManager manager, DomainElementEventChannel channel, IDomainProject project, GeometryPoint offset, int[] startingIndices, int[] lengths)
            : base(elementTypeID, elementIds, manager, channel, project, offset, startingIndices, lengths)
        { }

        public UndoableDomainElementMovePolygonElementAction(int elementTypeID, HmIDCollection elementIds, IDomainElementManager manager, DomainElementEventChannel channel, IDomainProject project, GeometryPoint offset, int[] actionIndices)
            : base(elementTypeID, elementIds, manager, channel, project, offset, actionIndices)
        { }

        protected override void MoveElements(GeometryPoint offset)
        {
            // Null starting indices or lengths select action-index mode. The range mode runs only
            // when both range arrays are set and no action indices are set.
            if (m_startingIndices == null || m_lengths == null)
            {
                MoveElementsByActionIndices(offset);
                return;
            }

            if (m_actionIndices == null)
            {
                MoveElementsByIndices(offset);
                return;
            }
        }

        IGeometryPolygonField GeometryField
        { get { return (IGeometryPolygonField)m_manager.DomainElementField("HMIGeometry", "HmiDataSetGeometry"); } }

        void MoveElementsByIndices(GeometryPoint offset)
        {
            IGeometryPolygonField geometryField = GeometryField;
            geometryField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
            for (int i = 0; i < m_elementIds.Count; i++)
            {
                int polygonId = m_elementIds[i];
                GeometryPoint[][] polygonRings = geometryField.GetRings(polygonId);
                int startIndex = m_startingIndices[i];
                // This is a point count, as for links, and it is applied to every ring.
                int endIndex = m_lengths[i];
                for (int j = 0; j < polygonRings.Length; j++)
                {
                    // This is true when the run starts at 0 and reaches the ring's end, because
                    // both ends already move in the loop and must not shift twice. For example, a
                    // ring of 5 points with start 0 and length 5 moves all five points once.
                    bool hasChangedClosePoint = startIndex == 0 && startIndex + endIndex >= polygonRings[j].Length;
                    for (int k = startIndex; k < startIndex + endIndex; k++)
                    {
                        polygonRings[j][k].X += offset.X;
                        polygonRings[j][k].Y += offset.Y;
                        // Moving one end of the ring also moves the other end once. For a ring of
                        // 5, start 0 with length 2 moves points 0, 1 and 4, and start 3 with
                        // length 2 moves points 3, 4 and 0.
                        if (k == 0 && !hasChangedClosePoint)
                        {
                            polygonRings[j][polygonRings[j].Length - 1].X += offset.X;
                            polygonRings[j][polygonRings[j].Length - 1].Y += offset.Y;
                            hasChangedClosePoint = true;
                        }
                        else if (k == polygonRings[j].Length - 1 && !hasChangedClosePoint)
                        {
                            polygonRings[j][0].X += offset.X;
                            polygonRings[j][0].Y += offset.Y;
                            hasChangedClosePoint = true;
                        }
                    }
                }
                geometryField.SetRings(polygonId, polygonRings);
            }
        }

        void MoveElementsByActionIndices(GeometryPoint offset)
        {
            IGeometryPolygonField geometryField = GeometryField;
            geometryField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
            for (int i = 0; i < m_elementIds.Count; i++)
            {
                int polygonId = m_elementIds[i];
                int actionIndex = m_actionIndices[i];
                GeometryPoint[][] polygonRings = geometryField.GetRings(polygonId);
                for (int j = 0; j < polygonRings.Length; j++)
                {
                    // The range is checked per ring, so an index valid in one ring can fall
                    // outside a shorter ring and be read as flags there.
                    if (actionIndex >= 0 && actionIndex < polygonRings[j].Length)
                    {
                        polygonRings[j][actionIndex].X += offset.X;
                        polygonRings[j][actionIndex].Y += offset.Y;
                        // After an end point moves, the other end is overwritten with a copy of it
                        // so the ring stays closed.
                        if (actionIndex == 0)
                        {
                            polygonRings[j][polygonRings[j].Length - 1] = polygonRings[j][0];
                        }
                        else if (actionIndex == polygonRings[j].Length - 1)
                        {
                            polygonRings[j][0] = polygonRings[j][polygonRings[j].Length - 1];
                        }
                    }
                    else
                    {
                        // Out-of-range values without this flag leave the ring unchanged.
                        if ((actionIndex & MoveEntireFlag) == MoveEntireFlag)
                        {
                            for (int k = 0; k < polygonRings[j].Length; k++)
                            {
                                polygonRings[j][k].X += offset.X;
                                polygonRings[j][k].Y += offset.Y;
                            }
                        }
                    }
                }
                geometryField.SetRings(polygonId, polygonRings);
            }
        }
    }
}
