/*
 * Extends the polygon-geometry update for catchments so that a geometry change also turns the
 * catchment's Hydrologic_UseScaledArea flag on. The constructor reads the flag's current value
 * through UseScaledAreaField, which also caches the field. Do and Redo set the flag to true after
 * the base update, and Undo writes the recorded value back after the base undo.
 */
using Syrofen.Framework.Support;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;
using Syrofen.Drawing.Domain;
using Syrofen.Domain;

namespace Syrofen.StormSewerProduct.Drawing
{
    public class UndoableDomainElementUpdateCatchmentPolygonGeometryAction : UndoableDomainElementUpdatePolygonGeometryAction
    {
        private bool m_originalUseScaledArea;
        private IField m_useScaleAreaField;

        private IDomainElementManager m_catchmentManager;

        public UndoableDomainElementUpdateCatchmentPolygonGeometryAction(int elementTypeID, int id, IDomainElementManager manager, DomainElementEventChannel channel, IDomainProject project, GeometryPoint[][] newGeometry)
            : base(elementTypeID, id, manager, channel, project, newGeometry)
        {
            m_catchmentManager = manager;

            // Has to run here because it caches m_useScaleAreaField, which Do, Redo and Undo use
            // directly rather than going through the lazy getter.
            m_originalUseScaledArea = (bool)UseScaledAreaField.GetValue(id);
        }

        protected override void DoActionBasic()
        {
            base.DoActionBasic();

            ((IEditField)m_useScaleAreaField).SetValue(m_elementID, true);
        }

        protected override void RedoActionBasic()
        {
            base.RedoActionBasic();

            ((IEditField)m_useScaleAreaField).SetValue(m_elementID, true);
        }

        protected override void UndoActionBasic()
        {
            base.UndoActionBasic();

            ((IEditField)m_useScaleAreaField).SetValue(m_elementID, m_originalUseScaledArea);
        }

        IField UseScaledAreaField
        {
            get
            {
                // The field is looked up once and then cached for the life of this action.
                if (m_useScaleAreaField == null)
                {
                    m_useScaleAreaField = m_catchmentManager.DomainElementField("Hydrologic_UseScaledArea", "Hydrologic");
                }
                return m_useScaleAreaField;
            }
        }

    }
}
