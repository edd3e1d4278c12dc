/*
 * Replaces a single-point element's location with a given point and can restore the earlier one.
 * The constructor captures the current point in feet, so the old location is recorded when the
 * action is created, not when it runs. Do and Redo then write the new point, Undo writes the
 * captured one, and each write is made in feet. On success the element is reported as modified in
 * its geometry field.
 */
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;

namespace Syrofen.Drawing.Domain
{
    public class UndoableDomainElementUpdateNodeGeometryAction : UndoableDomainElementActionBase
    {
        int m_elementTypeID;
        IDomainElementManager m_manager;
        protected int m_elementID;
        /// <summary>
        /// The new point is expected in feet, because UpdateNodeGeometry writes in that unit.
        /// </summary>
        protected GeometryPoint m_newGeometry;
        /// <summary>
        /// This snapshot is used by Undo and is taken once in the constructor.
        /// </summary>
        GeometryPoint m_oldGeometry;

        public UndoableDomainElementUpdateNodeGeometryAction(int elementTypeID, int id, IDomainElementManager manager, DomainElementEventChannel channel, IDomainProject project, GeometryPoint newGeometry)
            : base(channel, project)
        {
            m_elementTypeID = elementTypeID;
            m_elementID = id;
            m_manager = manager;
            m_newGeometry = newGeometry;
            IGeometryPointField geometryField = GeometryField;
            // The field's working unit is switched to feet for the read and then put back, so
            // creating the action leaves the field's unit as it was.
            var previousUnitIndex = geometryField.WorkingUnitIndex;
            geometryField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
            m_oldGeometry = geometryField.GetPoint(m_elementID);
            geometryField.WorkingUnitIndex = previousUnitIndex;
        }

        public override string Label
        {
            get { return TextManager.Current["updateGeometry"]; }
        }

        protected void UpdateNodeGeometry(GeometryPoint geometry)
        {
            IGeometryPointField geometryField = GeometryField;
            // Unlike in the constructor, the unit is left at feet after the write.
            geometryField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
            geometryField.SetPoint(m_elementID, geometry);
        }

        protected override void DoActionBasic()
        {
            Syrofen.Support.Library.TraceLibrary.WriteLine(Syrofen.Support.Library.HmTraceLevel.Debug2, "Updating node geometry");
            UpdateNodeGeometry(m_newGeometry);
        }

        protected override void DoActionComplete()
        {
            base.DoActionComplete();
        }

        protected override void DoActionStart()
        {
            base.DoActionStart();
        }

        protected override void DoSucceeded()
        {
            // Only one element and one field, the geometry field, are reported.
            HmIDCollection idc = new HmIDCollection(1);
            idc.Add(GeometryFieldId());
            HmIDCollection elementCol = new HmIDCollection(1);
            elementCol.Add(m_elementID);
            DomainElementEventChannel.NotifyElementsModified(m_elementTypeID, elementCol, idc, Project);
            base.DoSucceeded();
        }

        protected override void RedoActionBasic()
        {
            Syrofen.Support.Library.TraceLibrary.WriteLine(Syrofen.Support.Library.HmTraceLevel.Debug2, "Redo update node geometry");
            UpdateNodeGeometry(m_newGeometry);
        }

        protected override void UndoActionBasic()
        {
            Syrofen.Support.Library.TraceLibrary.WriteLine(Syrofen.Support.Library.HmTraceLevel.Debug2, "Undo update node geometry");
            UpdateNodeGeometry(m_oldGeometry);
        }

        int GeometryFieldId()
        {
            return GeometryField.Id;
        }

        IGeometryPointField GeometryField
        { get { return (IGeometryPointField)m_manager.DomainElementField("HMIGeometry", "HmiDataSetGeometry"); } }
    }
}
