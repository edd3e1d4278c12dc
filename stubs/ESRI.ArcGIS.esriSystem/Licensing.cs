// Stand-in for ESRI ArcObjects' esriSystem (outside GIS host library, not rebuilt): the array and the
// GIS host's licence query that 211's ArcGIS terrain sources name. The array keeps its elements in
// memory; the licence query, like every licence stand-in here, licenses nothing.
using System.Collections.Generic;

namespace ESRI.ArcGIS.esriSystem
{
	public enum esriProductCode { esriProductCodeArcInfo3DAnalystArc }

	public interface IESRILicenseInfo
	{
		bool IsLicensed(esriProductCode productCode);
	}

	public class ESRILicenseInfoClass : IESRILicenseInfo
	{
		public bool IsLicensed(esriProductCode productCode)
		{
			return false;
		}
	}

	public interface IArray
	{
		object get_Element(int index);
		void Add(object element);
	}

	public class ArrayClass : IArray
	{
		private readonly List<object> m_Elements = new List<object>();

		public object get_Element(int index)
		{
			return m_Elements[index];
		}

		public void Add(object element)
		{
			m_Elements.Add(element);
		}
	}
}
