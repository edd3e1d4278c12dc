/*
 * Replaces a polygon element's rings with a given set and can restore the earlier rings. The
 * constructor captures the current rings in feet, so the old geometry is recorded when the action
 * is created, not when it runs. Do and Redo then write the new rings, Undo writes the captured
 * ones, and each write is made in feet. On success the element is reported as modified in its
 * geometry field.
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
    public class UndoableDomainElementUpdatePolygonGeometryAction : UndoableDomainElementActionBase
    {
        int m_elementTypeID;
        IDomainElementManager m_manager;
        protected int m_elementID;
        /// <summary>
        /// The new rings are expected in feet, because UpdatePolygonGeometry writes in that unit.
        /// </summary>
        protected GeometryPoint[][] m_newGeometry;
        /// <summary>
        /// This snapshot is used by Undo and is taken once in the constructor.
        /// </summary>
        GeometryPoint[][] m_oldGeometry;

        public UndoableDomainElementUpdatePolygonGeometryAction(int elementTypeID, int id, IDomainElementManager manager, DomainElementEventChannel channel, IDomainProject project, GeometryPoint[][] newGeometry)
            : base(channel, project)
        {
            m_elementTypeID = elementTypeID;
            m_elementID = id;
            m_manager = manager;
            m_newGeometry = newGeometry;
            IGeometryPolygonField geometryField = GeometryField;
            // The rings are read in feet, and the field's working unit stays at feet after the
            // action is created.
            geometryField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
            m_oldGeometry = geometryField.GetRings(m_elementID);
        }

        public override string Label
        {
            get { return TextManager.Current["updateGeometry"]; }
        }

        protected void UpdatePolygonGeometry(GeometryPoint[][] geometry)
        {
            IGeometryPolygonField geometryField = GeometryField;
            // The unit is set again before each write because the field is fetched from the
            // manager on every access.
            geometryField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
            geometryField.SetRings(m_elementID, geometry);
        }

        protected override void DoActionBasic()
        {
            Syrofen.Support.Library.TraceLibrary.WriteLine(Syrofen.Support.Library.HmTraceLevel.Debug2, "Updating polygon geometry");
            UpdatePolygonGeometry(m_newGeometry);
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
            Syrofen.Support.Library.TraceLibrary.WriteLine(Syrofen.Support.Library.HmTraceLevel.Debug2, "Redo update polygon geometry");
            UpdatePolygonGeometry(m_newGeometry);
        }

        protected override void UndoActionBasic()
        {
            Syrofen.Support.Library.TraceLibrary.WriteLine(Syrofen.Support.Library.HmTraceLevel.Debug2, "Undo update polygon geometry");
            UpdatePolygonGeometry(m_oldGeometry);
        }

        int GeometryFieldId()
        {
            return GeometryField.Id;
        }

        IGeometryPolygonField GeometryField
        { get { return (IGeometryPolygonField)m_manager.DomainElementField("HMIGeometry", "HmiDataSetGeometry"); } }
    }
}
