// Stand-in for ESRI ArcObjects' Geometry (outside GIS host library, not rebuilt): the spatial reference
// declarations that 211's ArcGIS terrain sources name. The stand-in knows one spatial reference, the
// unknown coordinate system (a name and the false origin and units set on it); projected systems come
// from the GIS host, so a point is projected only where nothing is to be done (no reference, the same
// one, or an unknown one), and any other projection is refused: it needs the host's projection engine.
using System;
using ESRI.ArcGIS.esriSystem;

namespace ESRI.ArcGIS.Geometry
{
	/// <summary>The unit codes 211 maps to its own units (the EPSG codes).</summary>
	public enum esriSRUnitType { esriSRUnit_Meter = 9001, esriSRUnit_Foot = 9002, esriSRUnit_Kilometer = 9036 }

	public partial interface ISpatialReference : ISpatialReferenceInfo
	{
		void SetFalseOriginAndUnits(double falseX, double falseY, double xyUnits);
	}

	public interface ISpatialReferenceInfo
	{
		string Name { get; }
	}

	public interface ILinearUnit
	{
		int FactoryCode { get; }
		string Name { get; }
	}

	public interface IProjectedCoordinateSystem : ISpatialReference
	{
		ILinearUnit CoordinateUnit { get; }
		ILinearUnit ZCoordinateUnit { get; }
	}

	public partial interface IPoint
	{
		void Project(ISpatialReference newReferenceSystem);
	}

	public class UnknownCoordinateSystemClass : ISpatialReference, ISpatialReferenceInfo, IClone
	{
		private double m_FalseX, m_FalseY, m_XYUnits = 1.0;

		public string Name { get { return "Unknown"; } }

		public void SetFalseOriginAndUnits(double falseX, double falseY, double xyUnits)
		{
			m_FalseX = falseX;
			m_FalseY = falseY;
			m_XYUnits = xyUnits;
		}

		/// <summary>The extent the false origin and units can hold (2^53 units from the origin).</summary>
		public void GetDomain(out double XMin, out double XMax, out double YMin, out double YMax)
		{
			double span = 9007199254740992.0 / m_XYUnits;
			XMin = m_FalseX;
			YMin = m_FalseY;
			XMax = m_FalseX + span;
			YMax = m_FalseY + span;
		}

		public IClone Clone()
		{
			UnknownCoordinateSystemClass copy = new UnknownCoordinateSystemClass();
			copy.SetFalseOriginAndUnits(m_FalseX, m_FalseY, m_XYUnits);
			return copy;
		}
	}

	public partial class PointClass
	{
		public void Project(ISpatialReference newReferenceSystem)
		{
			if (newReferenceSystem == null || SpatialReference == null || ReferenceEquals(newReferenceSystem, SpatialReference)
				|| newReferenceSystem is UnknownCoordinateSystemClass || SpatialReference is UnknownCoordinateSystemClass)
				return;
			throw new NotSupportedException("Points are projected between coordinate systems inside the GIS host only.");
		}
	}
}
