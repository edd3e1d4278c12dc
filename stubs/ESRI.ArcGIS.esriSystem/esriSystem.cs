// Stand-in for ESRI ArcObjects' esriSystem (outside GIS host library, not rebuilt): the declarations
// that 177's geodatabase sources name. The property set keeps its properties in memory.
using System.Collections.Generic;
using System.Linq;

namespace ESRI.ArcGIS.esriSystem
{
	public interface IPropertySet
	{
		void SetProperty(string name, object value);
		void GetAllProperties(out object names, out object values);
	}

	public interface IName
	{
		object Open();
	}

	/// <summary>Lets a long drawing be cancelled (none is here).</summary>
	public interface ITrackCancel
	{
	}

	public class PropertySetClass : IPropertySet
	{
		private readonly Dictionary<string, object> m_Properties = new Dictionary<string, object>();

		public void SetProperty(string name, object value)
		{
			m_Properties[name] = value;
		}

		public void GetAllProperties(out object names, out object values)
		{
			names = m_Properties.Keys.ToArray();
			values = m_Properties.Values.ToArray();
		}
	}
}
