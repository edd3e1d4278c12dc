using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Library;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.StormSewerProduct.Support.EditorModel.Domain.Polylines
{
	/// <summary>
	/// The project's 3D breaklines (BreaklinePolyline3DElement rows), which the 2D mesh generator
	/// and node morphing take their terrain lines from; stored with the project's settings file.
	/// Point coordinates are held in feet, as the shapefile import converts them.
	/// </summary>
	public class BreaklinesManager : ObjectListManagerBase, IStorageElement
	{
		private int m_intID = 100013; // the settings file gives 100011 to the HEC-22 third edition flex table; storage ids must be distinct
		private IProjectApplicationModel m_applicationModel;
		private FieldCollection m_fields;

		public BreaklinesManager(IApplicationModel applicationModel)
		{
			m_applicationModel = applicationModel as IProjectApplicationModel;
		}

		/// <summary>
		/// Set while breaklines are imported, so the list views wait for the whole import.
		/// </summary>
		public bool IsImporting { get; set; }

		/// <summary>
		/// "Breakline - n" with the first n no row uses.
		/// </summary>
		public string NewElementLabel()
		{
			int index = Count + 1;
			string label;
			do
			{
				label = TextManager.Current["Breakline"] + " - " + index.ToString(CultureInfo.InvariantCulture);
				index++;
			}
			while (LabelExists(label));
			return label;
		}

		/// <summary>
		/// The points of every breakline with two points or more, in meters or in feet.
		/// </summary>
		public IList<GeometryPoint3D[]> GetAllGeometry3DPoints(bool inMeters)
		{
			IList<GeometryPoint3D[]> lines = new List<GeometryPoint3D[]>(Count);
			foreach (BreaklinePolyline3DElement element in Elements())
			{
				GeometryPoint3D[] points = inMeters ? element.Geometry3DPointsInMeters() : element.Geometry3DPoints();
				if (points.Length > 1)
					lines.Add(points);
			}
			return lines;
		}

		public override FieldCollection SupportedFields()
		{
			if (m_fields == null)
			{
				// The list views show the label, the first supported field.
				m_fields = new FieldCollection(1);
				m_fields.Add(new ObjectListAttributeModel(new DisconnectedAttributeDefinition(BreaklineFieldNames.Label,
					typeof(string), string.Empty, Unit.None, ChoiceValidaterFactory.Current.None(),
					BreaklineFieldNames.Label, string.Empty, null, string.Empty), this, BreaklineFieldNames.Label));
			}
			return m_fields;
		}

		public override Type ElementType
		{
			get { return typeof(BreaklinePolyline3DElement); }
		}

		#region IStorageElement

		public int Id
		{
			get { return m_intID; }
		}

		public bool LazyRead
		{
			get { return false; }
		}

		public int Version
		{
			get { return 1; }
		}

		public string Name
		{
			get { return "BreaklinesManager"; }
		}

		public void Write(IStorageWriteStream astream)
		{
			IStorageXmlWriteStream stream = (IStorageXmlWriteStream)astream;
			stream.WriteAttribute("Count", Count);
			for (int index = 0; index < Count; index++)
			{
				BreaklinePolyline3DElement element = (BreaklinePolyline3DElement)Elements()[index];
				stream.WriteStartElement("Element." + index.ToString(CultureInfo.InvariantCulture));
				stream.WriteAttribute(BreaklineFieldNames.ID, element.ID);
				stream.WriteAttribute(BreaklineFieldNames.Label, element.Label);
				stream.WriteAttribute(BreaklineFieldNames.Notes, element.Notes);
				stream.WriteAttribute(BreaklineFieldNames.SourceLocationUnitIndex, element.SourceLocationUnitIndex);
				stream.WriteAttribute(BreaklineFieldNames.SourceElevationUnitIndex, element.SourceElevationUnitIndex);
				stream.WriteAttribute(BreaklineFieldNames.LineWidth, element.LineWidth);
				stream.WriteAttribute(BreaklineFieldNames.LineColor, element.LineColor);
				stream.WriteAttribute(BreaklineFieldNames.PointsCount, element.PointsCount);
				for (int pointIndex = 0; pointIndex < element.PointsCount; pointIndex++)
				{
					Breakline3DPoint point = (Breakline3DPoint)element.PointsManager.Elements()[pointIndex];
					stream.WriteStartElement(Breakline3DPointFieldNames.TypeName_Polyline3DPoint + "." + pointIndex.ToString(CultureInfo.InvariantCulture));
					stream.WriteAttribute(Breakline3DPointFieldNames.X, point.X);
					stream.WriteAttribute(Breakline3DPointFieldNames.Y, point.Y);
					stream.WriteAttribute(Breakline3DPointFieldNames.Z, point.Elev);
					stream.WriteEndElement();
				}
				stream.WriteEndElement();
			}
		}

		/// <summary>
		/// Each stored breakline is read into a new row with its points, in the stored order.
		/// </summary>
		public void Read(IStorageReadStream astream, int aiVersion)
		{
			IStorageXmlReadStream stream = (IStorageXmlReadStream)astream;
			int count = stream.ReadIntAttribute("Count", 0);
			for (int index = 0; index < count; ++index)
			{
				if (!stream.NextContentNode())
					break;
				BreaklinePolyline3DElement element = (BreaklinePolyline3DElement)Add(new object[0]);
				element.ID = stream.ReadIntAttribute(BreaklineFieldNames.ID, element.ID);
				element.Label = stream.ReadStringAttribute(BreaklineFieldNames.Label, string.Empty);
				element.Notes = stream.ReadStringAttribute(BreaklineFieldNames.Notes, string.Empty);
				element.SourceLocationUnitIndex = stream.ReadIntAttribute(BreaklineFieldNames.SourceLocationUnitIndex, element.SourceLocationUnitIndex);
				element.SourceElevationUnitIndex = stream.ReadIntAttribute(BreaklineFieldNames.SourceElevationUnitIndex, element.SourceElevationUnitIndex);
				element.LineWidth = stream.ReadDoubleAttribute(BreaklineFieldNames.LineWidth, element.LineWidth);
				element.LineColor = stream.ReadDrawingColorAttribute(BreaklineFieldNames.LineColor, element.LineColor);
				int pointsCount = stream.ReadIntAttribute(BreaklineFieldNames.PointsCount, 0);
				for (int pointIndex = 0; pointIndex < pointsCount; pointIndex++)
				{
					if (!stream.NextContentNode())
						break;
					Breakline3DPoint point = new Breakline3DPoint(m_applicationModel, element.ID, pointIndex);
					point.X = stream.ReadDoubleAttribute(Breakline3DPointFieldNames.X, 0.0);
					point.Y = stream.ReadDoubleAttribute(Breakline3DPointFieldNames.Y, 0.0);
					point.Elev = stream.ReadDoubleAttribute(Breakline3DPointFieldNames.Z, 0.0);
					element.PointsManager.Add(new object[] { point });
				}
			}
		}

		public void PostRead()
		{
		}

		#endregion

		protected override object NewElement(object[] aarrayArgs)
		{
			return new BreaklinePolyline3DElement(NextID());
		}

		protected override void SetDefaultValues(int aiPosition)
		{
			BreaklinePolyline3DElement element = (BreaklinePolyline3DElement)Elements()[aiPosition];
			if (string.IsNullOrEmpty(element.Label))
				element.Label = NewElementLabel();
		}

		private int NextID()
		{
			int id = 0;
			foreach (BreaklinePolyline3DElement element in Elements())
				id = Math.Max(id, element.ID);
			return id + 1;
		}

		private bool LabelExists(string label)
		{
			foreach (BreaklinePolyline3DElement element in Elements())
			{
				if (element.Label == label)
					return true;
			}
			return false;
		}
	}

	/// <summary>
	/// One 3D breakline: its label, notes, the units its source data came in, how it is drawn, and
	/// its points (PointsManager, Breakline3DPoint rows in feet).
	/// </summary>
	public class BreaklinePolyline3DElement : IEditLabeled
	{
		private BreaklinePointsManager m_pointsManager;

		public BreaklinePolyline3DElement(int id)
		{
			ID = id;
			Label = string.Empty;
			Notes = string.Empty;
			SourceLocationUnitIndex = (int)UnitConversionManager.UnitIndex.Feet;
			SourceElevationUnitIndex = (int)UnitConversionManager.UnitIndex.Feet;
			LineWidth = 1;
			LineColor = new DrawingColor(0, 128, 0, 255);
			m_pointsManager = new BreaklinePointsManager();
		}

		public int ID { get; set; }
		public string Label { get; set; }
		public string Notes { get; set; }
		public int SourceLocationUnitIndex { get; set; }
		public int SourceElevationUnitIndex { get; set; }
		public double LineWidth { get; set; }
		public DrawingColor LineColor { get; set; }

		public int PointsCount
		{
			get { return m_pointsManager.Count; }
		}

		public BreaklinePointsManager PointsManager
		{
			get { return m_pointsManager; }
		}

		/// <summary>
		/// The points in feet, in point order.
		/// </summary>
		public GeometryPoint3D[] Geometry3DPoints()
		{
			GeometryPoint3D[] points = new GeometryPoint3D[PointsCount];
			for (int i = 0; i < points.Length; i++)
			{
				Breakline3DPoint point = (Breakline3DPoint)m_pointsManager.Elements()[i];
				points[i] = new GeometryPoint3D(point.X, point.Y, point.Elev);
			}
			return points;
		}

		/// <summary>
		/// The points converted from feet to meters (the shapefile export's units).
		/// </summary>
		public GeometryPoint3D[] Geometry3DPointsInMeters()
		{
			GeometryPoint3D[] points = Geometry3DPoints();
			for (int i = 0; i < points.Length; i++)
			{
				points[i] = new GeometryPoint3D(Unit.Meters.ConvertFrom(points[i].X, Unit.Feet),
					Unit.Meters.ConvertFrom(points[i].Y, Unit.Feet), Unit.Meters.ConvertFrom(points[i].Z, Unit.Feet));
			}
			return points;
		}

		/// <summary>
		/// The points in plan (feet), for zooming to the breakline.
		/// </summary>
		public GeometryPoint[] Geometry2DPoints()
		{
			GeometryPoint3D[] points3D = Geometry3DPoints();
			GeometryPoint[] points = new GeometryPoint[points3D.Length];
			for (int i = 0; i < points.Length; i++)
				points[i] = new GeometryPoint(points3D[i].X, points3D[i].Y);
			return points;
		}
	}

	/// <summary>
	/// The points of one breakline, in point order; Add takes the new point as its only argument.
	/// </summary>
	public class BreaklinePointsManager : ObjectListManagerBase
	{
		private FieldCollection m_fields;

		/// <summary>
		/// The points are stored with their breakline by BreaklinesManager, so nothing more is
		/// written here.
		/// </summary>
		public void Commit()
		{
		}

		public override FieldCollection SupportedFields()
		{
			if (m_fields == null)
				m_fields = new FieldCollection();
			return m_fields;
		}

		public override Type ElementType
		{
			get { return typeof(Breakline3DPoint); }
		}

		protected override object NewElement(object[] aarrayArgs)
		{
			return aarrayArgs[0];
		}

		protected override void SetDefaultValues(int aiPosition)
		{
		}
	}

	/// <summary>
	/// One point of a breakline: its breakline's id, its index along it and its coordinates and
	/// elevation (feet).
	/// </summary>
	public class Breakline3DPoint
	{
		public Breakline3DPoint(IProjectApplicationModel applicationModel, int breaklineID, int pointIndex)
		{
			ApplicationModel = applicationModel;
			BreaklineID = breaklineID;
			PointIndex = pointIndex;
		}

		public IProjectApplicationModel ApplicationModel { get; private set; }
		public int BreaklineID { get; private set; }
		public int PointIndex { get; private set; }
		public double X { get; set; }
		public double Y { get; set; }
		public double Elev { get; set; }
	}
}
