/*
 * Adds a point node element as an undoable action, writing its location in feet and, when a map is
 * given, one elevation per alternative. The two shorter constructors pass null for the GIS ids and
 * the elevation map. DoActionBasic returns right after setting the point when the map is null.
 */
using System.Collections.Specialized;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.GraphicsLibrary.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Drawing.Domain
{
	public class UndoableDomainElementAddNodeAction : UndoableDomainElementAddAction
	{
		private GeometryPoint m_geometry;
		/// <summary>
		/// Maps alternative ids to node elevations; null means no elevation is written.
		/// </summary>
		private IHmIDToDoubleDictionary m_alternativeIdToNodeElevationMap;

		public UndoableDomainElementAddNodeAction(int elementTypeID, IDomainElementManager manager, DomainElementEventChannel channel, IDomainProject project, string label, GeometryPoint geometry)
			: this(elementTypeID, manager, channel, project, label, geometry, null)
		{
		}

		public UndoableDomainElementAddNodeAction(int elementTypeID, IDomainElementManager manager, DomainElementEventChannel channel, IDomainProject project, string label, GeometryPoint geometry, StringCollection gisIDs)
			: this(elementTypeID, manager, channel, project, label, geometry, gisIDs, null)
		{
		}

		public UndoableDomainElementAddNodeAction(int elementTypeID, IDomainElementManager manager, DomainElementEventChannel channel, IDomainProject project, string label, GeometryPoint geometry, StringCollection gisIDs, IHmIDToDoubleDictionary alternativeIdToNodeElevationMap)
			: base(elementTypeID, manager, channel, project, label, gisIDs)
		{
			m_geometry = geometry;
			m_alternativeIdToNodeElevationMap = alternativeIdToNodeElevationMap;
		}

		protected override void DoActionBasic()
		{
			base.DoActionBasic();
			IGeometryPointField field = GeometryField;
			field.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
			field.SetPoint(m_elementid, m_geometry);

			if (m_alternativeIdToNodeElevationMap == null)
			{
				return;
			}

			// The elevation field is looked up by name for this manager's element type, and the
			// one field object is reused for every alternative by switching its active
			// alternative.
			IAlternativeField elevationField = (IAlternativeField)DomainElementManager.DomainDataSet.FieldManager.DomainElementField("Physical_NodeElevation", "Physical", DomainElementManager.DomainElementType().Name);
			IHmIDToDoubleDictionaryEnumerator mapEnumerator = m_alternativeIdToNodeElevationMap.GetEnumerator();
			while (mapEnumerator.MoveNext())
			{
				// The active alternative must be set before SetValue so that each elevation lands
				// in its own alternative; for a map {5: 100.0, 7: 102.5} the loop makes two
				// writes, 100.0 under alternative 5 and 102.5 under alternative 7.
				elevationField.ActiveAlternativeID = mapEnumerator.Int32Key;
				((IEditField)elevationField).SetValue(m_elementid, mapEnumerator.Value);
			}
		}

		private IGeometryPointField GeometryField
		{
			get { return (IGeometryPointField)DomainElementManager.DomainElementField("HMIGeometry", "HmiDataSetGeometry"); }
		}
	}
}
