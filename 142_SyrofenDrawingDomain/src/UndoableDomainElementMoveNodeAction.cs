/*
 * Moves single-point elements by an offset: for each id it reads the point in feet, adds the
 * offset and writes the point back, while the base class supplies the offset and negates it for
 * undo.
 */
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Drawing.Domain
{
    public class UndoableDomainElementMoveNodeAction : UndoableDomainElementMoveActionBase
    {
        public UndoableDomainElementMoveNodeAction(int elementTypeID, HmIDCollection elementIds, IDomainElementManager manager, DomainElementEventChannel channel, IDomainProject project, GeometryPoint offset)
            : base(elementTypeID, elementIds, manager, channel, project, offset)
        { }

        protected override void MoveElements(GeometryPoint offset)
        {
            IGeometryPointField geometryField = GeometryField;
            geometryField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
            for (int i = 0; i < m_elementIds.Count; i++)
            {
                int nodeId = m_elementIds[i];
                // The point is held in a local, so the change only reaches the element through
                // SetPoint.
                GeometryPoint nodePoint = geometryField.GetPoint(nodeId);
                nodePoint.X += offset.X;
                nodePoint.Y += offset.Y;
                geometryField.SetPoint(nodeId, nodePoint);
            }
        }

        /// <summary>
        /// The field is fetched from the manager on each access and cast to the point-field type.
        /// </summary>
        public IGeometryPointField GeometryField
        { get { return (IGeometryPointField)m_manager.DomainElementField("HMIGeometry", "HmiDataSetGeometry"); } }

    }
}
