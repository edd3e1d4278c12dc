/*
 * Moves link polylines by an offset in one of three modes, chosen by which index arrays are set.
 * With none set, every point of each link shifts. With action indices, each link moves either the
 * single point at that index or the parts chosen by bit flags. With starting indices and lengths,
 * each link moves a contiguous run of points. Every mode reads a link's points in feet, shifts
 * them in the array and writes the array back.
 */
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Drawing.Domain
{
    public class UndoableDomainElementMoveLinkAction : UndoableDomainElementMoveActionBase
    {
        /// <summary>
        /// These are single-bit values that can be combined in one action index. They are only
        /// tested when the value is not a valid point index for the link.
        /// </summary>
        const int MoveEntireFlag = 2048;
        const int MoveStartFlag = 4096;
        const int MoveEndFlag = 8192;
        const int MoveVertexesFlag = 16384;

        public UndoableDomainElementMoveLinkAction(int elementTypeID, HmIDCollection elementIds, IDomainElementManager manager, DomainElementEventChannel channel, IDomainProject project, GeometryPoint offset)
            : base(elementTypeID, elementIds, manager, channel, project, offset)
        { }

        public UndoableDomainElementMoveLinkAction(int elementTypeID, HmIDCollection elementIds, IDomainElementManager manager, DomainElementEventChannel channel, IDomainProject project, GeometryPoint offset, int[] startingIndices, int[] lengths)
            : base(elementTypeID, elementIds, manager, channel, project, offset, startingIndices, lengths)
        { }

        public UndoableDomainElementMoveLinkAction(int elementTypeID, HmIDCollection elementIds, IDomainElementManager manager, DomainElementEventChannel channel, IDomainProject project, GeometryPoint offset, int[] actionIndices)
            : base(elementTypeID, elementIds, manager, channel, project, offset, actionIndices)
        { }

        /// <summary>
        /// With no indices at all, every point of each link moves. Otherwise null starting indices
        /// or lengths select action-index mode, and else each link moves a contiguous range of its points.
        /// </summary>
        protected override void MoveElements(GeometryPoint offset)
        {
            if (m_startingIndices == null && m_lengths == null && m_actionIndices == null)
            {
                IGeometryPolylineField geometryField = GeometryField;
                // Points are read and written in feet, so the offset is applied as feet too.
                geometryField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
                for (int i = 0; i < m_elementIds.Count; i++)
                {
                    int linkId = m_elementIds[i];
                    GeometryPoint[] linkPoints = geometryField.GetPoints(linkId);
                    for (int j = 0; j < linkPoints.Length; j++)
                    {
                        linkPoints[j].X += offset.X;
                        linkPoints[j].Y += offset.Y;
                    }
                    geometryField.SetPoints(linkId, linkPoints);
                }
                return;
            }

            if (m_startingIndices == null || m_lengths == null)
            {
                MoveElementsByActionIndices(offset);
                return;
            }

            // This branch is reached only when both range arrays are set. If action indices are
            // also set, no branch runs and nothing moves.
            if (m_actionIndices == null)
            {
                MoveElementsByIndices(offset);
                return;
            }
        }

        IGeometryPolylineField GeometryField
        { get { return (IGeometryPolylineField)m_manager.DomainElementField("HMIGeometry", "HmiDataSetGeometry"); } }

        private void MoveElementsByIndices(GeometryPoint offset)
        {
            IGeometryPolylineField geometryField = GeometryField;
            geometryField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
            for (int i = 0; i < m_elementIds.Count; i++)
            {
                int linkId = m_elementIds[i];
                GeometryPoint[] linkPoints = geometryField.GetPoints(linkId);
                int startIndex = m_startingIndices[i];
                // Entry i of m_lengths is a point count, not an end index, so start 1 with length
                // 2 moves points 1 and 2.
                int endIndex = m_lengths[i];
                for (int j = startIndex; j < startIndex + endIndex; j++)
                {
                    linkPoints[j].X += offset.X;
                    linkPoints[j].Y += offset.Y;
                }
                geometryField.SetPoints(linkId, linkPoints);
            }
        }

        private void MoveElementsByActionIndices(GeometryPoint offset)
        {
            IGeometryPolylineField geometryField = GeometryField;
            geometryField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
            for (int i = 0; i < m_elementIds.Count; i++)
            {
                int linkId = m_elementIds[i];
                GeometryPoint[] linkPoints = geometryField.GetPoints(linkId);
                int actionIndex = m_actionIndices[i];
                // A value inside the point range names one point; for example, 2 on a five-point
                // link moves only its third point.
                if (actionIndex >= 0 && actionIndex < linkPoints.Length)
                {
                    linkPoints[actionIndex].X += offset.X;
                    linkPoints[actionIndex].Y += offset.Y;
                }
                else
                {
                    // Any other value is read as flags, and each check is independent, so 4096 |
                    // 8192 = 12288 moves both end points and leaves the interior points still.
                    if ((actionIndex & MoveEntireFlag) == MoveEntireFlag)
                    {
                        for (int j = 0; j < linkPoints.Length; j++)
                        {
                            linkPoints[j].X += offset.X;
                            linkPoints[j].Y += offset.Y;
                        }
                    }
                    if ((actionIndex & MoveStartFlag) == MoveStartFlag)
                    {
                        linkPoints[0].X += offset.X;
                        linkPoints[0].Y += offset.Y;
                    }
                    if ((actionIndex & MoveEndFlag) == MoveEndFlag)
                    {
                        linkPoints[linkPoints.Length - 1].X += offset.X;
                        linkPoints[linkPoints.Length - 1].Y += offset.Y;
                    }
                    // Only interior points move, from the second to the next-to-last, so a
                    // two-point link has none to move.
                    if ((actionIndex & MoveVertexesFlag) == MoveVertexesFlag)
                    {
                        for (int j = 1; j < linkPoints.Length - 1; j++)
                        {
                            linkPoints[j].X += offset.X;
                            linkPoints[j].Y += offset.Y;
                        }
                    }
                }
                // The array is written back even when no flag matched and no point changed.
                geometryField.SetPoints(linkId, linkPoints);
            }
        }
    }
}
