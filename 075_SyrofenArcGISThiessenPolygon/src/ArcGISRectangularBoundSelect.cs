// The GIS core's rectangle picker (namespace Syrofen.ArcGIS), with only the members its caller, 219's
// rectangle select tool, uses. While the product runs a multiple select in the host
// (IFeatureManager.DoMultipleSelect: report by selection, a graph's elements, ...), the core keeps this
// picker current; the tool hands the rectangle dragged on the map, in the model's coordinates, to its
// report view selection, which adds the model's elements inside it to the product's selection (as the
// drawing's group select takes the elements a rectangle holds) and ends the selection once the rectangle
// is done.
using System;
using Syrofen.Domain;
using Syrofen.Drawing.Domain;
using Syrofen.Framework.Application;
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.ArcGIS
{
	public class ArcGISRectangularBoundSelect : IArcGISPicker
	{
		public ArcGISRectangularBoundSelect(IDomainProject project, IMultipleSelectEx select)
		{
			ReportViewSelect = new ReportViewSelect(project, select);
		}

		/// <summary>The product's selection the rectangle feeds.</summary>
		public ReportViewSelect ReportViewSelect { get; private set; }

		/// <summary>One rectangle ends the pick: the pick menu's Done, Add and Remove are not offered.</summary>
		public bool IsMultiPick { get { return false; } }

		public void CancelSelection()
		{
			ReportViewSelect.Select.CancelSelection();
		}
	}

	/// <summary>The product's multiple select, fed with the elements inside rectangles of the model.</summary>
	public class ReportViewSelect
	{
		private readonly IDomainProject m_project;

		public ReportViewSelect(IDomainProject project, IMultipleSelectEx select)
		{
			m_project = project;
			Select = select;
		}

		public IMultipleSelectEx Select { get; private set; }

		/// <summary>
		/// Adds the nodes inside the rectangle between the two corners (the model's coordinates, in feet), and the
		/// links whose every point lies inside it, to the selection, each under its element type.
		/// </summary>
		public void AddGroupBoxPoints(double x1, double y1, double x2, double y2)
		{
			HmIDCollection elementTypes = QuerySupportLibrary.GetNodeElementTypeIDs(m_project);
			elementTypes.AddRange(QuerySupportLibrary.GetLinkElementTypeIDs(m_project));
			foreach (int elementType in elementTypes)
			{
				IUnitizedField geometry = (IUnitizedField)m_project.DomainDataSet.FieldManager.DomainElementField("HMIGeometry", (int)AlternativeType.HmiDataSetGeometryAlternative, elementType);
				geometry.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
				HmIDCollection inside = new HmIDCollection();
				IHmIDToObjectDictionaryEnumerator element = ((IHmIDToObjectDictionary)geometry.GetValues()).GetEnumerator();
				while (element.MoveNext())
				{
					GeometryPoint[] points = element.Value as GeometryPoint[] ?? new[] { (GeometryPoint)element.Value };
					if (Array.TrueForAll(points, p => p.X >= Math.Min(x1, x2) && p.X <= Math.Max(x1, x2) && p.Y >= Math.Min(y1, y2) && p.Y <= Math.Max(y1, y2)))
						inside.Add(element.Int32Key);
				}
				if (inside.Count > 0)
					Select.AddElements(elementType, inside);
			}
		}

		/// <summary>The rectangle is done: the selection ends with what it holds.</summary>
		public void OnSelectionCompleted()
		{
			Select.EndSelection();
		}
	}
}
