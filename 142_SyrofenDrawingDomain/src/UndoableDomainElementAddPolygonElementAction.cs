/*
 * Adds a polygon element as an undoable action; DoActionBasic runs the base step and then writes
 * the stored rings, in feet, to the new element's geometry field.
 */
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.GraphicsLibrary.Support;

namespace Syrofen.Drawing.Domain
{
	public class UndoableDomainElementAddPolygonElementAction : UndoableDomainElementAddAction
	{
		/// <summary>
		/// One point array per ring, passed unchanged to SetRings.
		/// </summary>
		private GeometryPoint[][] m_geometry;

		public UndoableDomainElementAddPolygonElementAction(int elementTypeID, IDomainElementManager manager, DomainElementEventChannel channel, IDomainProject project, string label, GeometryPoint[][] geometry)
			: base(elementTypeID, manager, channel, project, label)
		{
			m_geometry = geometry;
		}

		protected override void DoActionBasic()
		{
			base.DoActionBasic();
			IGeometryPolygonField field = GeometryField;
			field.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
			field.SetRings(m_elementid, m_geometry);
		}

		private IGeometryPolygonField GeometryField
		{
			get { return (IGeometryPolygonField)DomainElementManager.DomainElementField("HMIGeometry", "HmiDataSetGeometry"); }
		}	
	}
}
